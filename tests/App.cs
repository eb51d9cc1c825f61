using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using SmartPrep.Controls;
using SmartPrep.Library;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SmartPrep.Tests
{
    /// <summary>
    /// The program as a user starts it, through its own entry point on a thread of its own, with
    /// the update server's stand-in behind http_proxy and the device list the printer's stand-in
    /// plugs into. The printer-type dialog is answered with 280, which is not the default type.
    /// </summary>
    static class App
    {
        public static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "smartprep-tests-" + Process.GetCurrentProcess().Id)).FullName;
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public static readonly string Devices = Path.Combine(Folder, "devices");
        public static readonly string Feed = Path.Combine(Folder, "feed.xml");
        public static bool OkEnabledOnPrompt;
        public static System.Drawing.Color OkColorOnPrompt;
        static Main main;
        static readonly List<Process> processes = new List<Process>();

        public static Main Main
        {
            get
            {
                lock (processes)
                {
                    if (main == null)
                        Start();
                }
                return main;
            }
        }

        static void Start()
        {
            // Each spawned process's output is read by blocked pool threads; the program's timers
            // need pool threads of their own.
            ThreadPool.SetMinThreads(32, 32);
            WriteFeed("0.1", "0");
            int port = FreePort();
            Spawn("python3", Path.Combine(Root, "stubs/update-server/server.py") + " " + Feed + " --port " + port + " --certs " + Folder);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            // Mono trusts the stand-in's certificate from a store in the tests' own folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            Assert(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }, "the update server");
            Process.Start(new ProcessStartInfo("cert-sync", "--quiet --user " + Path.Combine(Folder, "server.pem")) { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("WMI_DEVICE_LIST", Devices);
            // xunit's test domain names its base folder without the final separator that a
            // program's own domain has, and the resources path is joined on that.
            Configuration._Path_Resources = Configuration._Path + Path.DirectorySeparatorChar + @"Resources\";
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => processes.ForEach(Stop);
            Thread ui = new Thread(() => typeof(Main).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            PrinterType dialog = null;
            Assert(() => (dialog = Application.OpenForms.OfType<PrinterType>().FirstOrDefault(f => f.Visible)) != null, "the printer-type dialog");
            dialog.Invoke((Action)(() =>
            {
                Button ok = (Button)dialog.Controls["btnPrinterTypeOK"];
                OkEnabledOnPrompt = ok.Enabled;
                OkColorOnPrompt = ok.BackColor;
                ((ComboBox)dialog.Controls["cbPrinterType"]).SelectedValue = 280;
                ok.PerformClick();
            }));
            Assert(() => SmartPrep.Main.main != null && SmartPrep.Main.main.IsHandleCreated && SmartPrep.Main.main.Visible, "the main window");
            main = SmartPrep.Main.main;
            Thread.Sleep(500);
        }

        public static void WriteFeed(string softwareVersion, string pbVersion)
        {
            File.WriteAllText(Feed, "<Updates><Software><Windows><Data><version>" + softwareVersion +
                "</version><url>http://downloads.example/SmartPrep.zip</url></Data></Windows></Software><Firmware><PB><Data><version>" +
                pbVersion + "</version><url>http://shop.example/filaments</url></Data></PB><CB><Data><version>1.0</version><url>http://downloads.example/cb.bin</url></Data></CB></Firmware></Updates>");
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts a process in the program's working folder, its output kept in the log.
        /// </summary>
        public static Process Spawn(string file, string arguments, List<string> log = null)
        {
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            process.StartInfo.EnvironmentVariables["WMI_DEVICE_LIST"] = Devices;
            process.OutputDataReceived += (sender, e) => { if (e.Data != null && log != null) lock (log) log.Add(e.Data); };
            process.ErrorDataReceived += (sender, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            lock (processes)
                processes.Add(process);
            return process;
        }

        public static void Stop(Process process)
        {
            try
            {
                if (!process.HasExited)
                {
                    Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                    process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        public static void Run(Action action)
        {
            Main.Invoke(action);
        }

        public static T Run<T>(Func<T> function)
        {
            return (T)Main.Invoke(function);
        }

        /// <summary>
        /// Waits until the condition, read on the window's thread, holds; fails after the time.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            Assert(() => Run(condition), what, seconds);
        }

        static void Assert(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                try
                {
                    if (condition())
                        return;
                }
                catch (InvalidOperationException)
                {
                }
                if (DateTime.Now > end)
                    throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Types or clicks on the display, as a user would.
        /// </summary>
        public static void Xdotool(string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false });
            process.WaitForExit(30000);
            Thread.Sleep(300);
        }

        public static ToolStripItem Command(string menu, string name)
        {
            return Run(() => ((ToolStripMenuItem)main.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == menu))
                .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == name));
        }

        /// <summary>
        /// Runs a command that asks for a file, and types the file's name into its dialog.
        /// </summary>
        public static void OpenWith(ToolStripItem command, string file)
        {
            main.BeginInvoke((Action)command.PerformClick);
            WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Text == "Open"), "the file dialog");
            Xdotool("type --delay 10 " + file);
            Xdotool("key Return");
            WaitFor(() => !Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Text == "Open"), "the file dialog's end");
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Takes every model off the workspace, the ruler aside, and sets the model base to None.
        /// </summary>
        public static void ClearWorkspace()
        {
            Run(() =>
            {
                ThreeDControl workspace = ThreeDControl.threeDControl;
                foreach (ListViewItem item in workspace.ModelList.Items)
                    workspace.view.models.Remove((ThreeDModel)item.Tag);
                workspace.ModelList.Items.Clear();
                workspace.tabControl.SelectedTab = workspace.tabGL;
                main.advanceSetting.cbModelBase.SelectedIndex = 0;
                main.autoArrangeToolStripMenuItem.Checked = false;
            });
        }

        public static List<PrintModel> Models()
        {
            return Run(() => ThreeDControl.threeDControl.stl.ListObjects(false).ToList());
        }

        /// <summary>
        /// Opens a file as the program's Open command does once its dialog has named the file.
        /// </summary>
        public static void Open(string file)
        {
            Run(() => main.LoadGCodeOrSTL(file));
        }
    }
}
