/*
 * Runs a python3 printer script with its own SD folder and a command log, and ties the script's
 * life to a using block. It also reads the main window's printer info and user message labels. The
 * constructor and Dispose both block until the info label leaves or returns to "No printer
 * connected", so a test's next step already sees the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SmartPrep.Tests
{
    /// <summary>
    /// The printer's stand-in, plugged in beside the program until disposed; both wait until the
    /// main window shows the change.
    /// </summary>
    sealed class Printer : IDisposable
    {
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Each instance gets a new folder named with a Guid, so two printers' SD contents never
        /// mix.
        /// </summary>
        public readonly string Sd = Directory.CreateDirectory(Path.Combine(App.Folder, "sd-" + Guid.NewGuid())).FullName;
        readonly Process process;

        public Printer(string options = "")
        {
            App.Run(() => { });
            // Log is handed to App.Spawn along with the script and options; Count later reads it.
            process = App.Spawn("python3", Path.Combine(App.Root, "stubs/printer/printer.py") + " --sd " + Sd + " " + options, Log);
            App.WaitFor(() => Info != "No printer connected", "the printer's info");
        }

        public static string Info
        {
            get { return App.Run(() => App.Find<Label>(Main.main, "lbPrinterInfo").Text); }
        }

        public static string Message
        {
            get { return App.Run(() => Main.main.lbUserMessage.Text); }
        }

        public int Count(string command)
        {
            // The lock keeps the count from racing with any writer that takes the same lock on
            // Log.
            lock (Log)
                return Log.Count(line => line == command);
        }

        public void Dispose()
        {
            App.Stop(process);
            App.WaitFor(() => Info == "No printer connected", "the printer's unplugging");
        }
    }
}
