/*
 * The application's main form is reachable from anywhere through the static main field.
 * Construction shows the printer-type dialog, builds the menus, tool bar, workspace and status
 * labels, then subscribes to the SerialPortHandler singleton's print and firmware events. On Load
 * it starts the printer search and the update check, and closing the form closes the port. File
 * commands send STL files to the workspace and remember any other file as the G-code the Print
 * button sends.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SmartPrep.Components;
using SmartPrep.Controls;
using SmartPrep.Library;

namespace SmartPrep
{
    /// <summary>
    /// The main window: menus and tool bar, the model workspace, the model library, update
    /// notices, the printer's state and the messages to the user.
    /// </summary>
    public class Main : Form
    {
        public static Main main;
        public Panel ThreeDPanel = new Panel();
        public ThreeDControl threeDControl;
        public ToolStrip toolStripMain = new ToolStrip();
        public ToolStripButton toolStripPrint = new ToolStripButton("Print");
        public ToolStripMenuItem autoArrangeToolStripMenuItem = new ToolStripMenuItem("Auto arrange");
        public AdvanceSetting advanceSetting = new AdvanceSetting();
        public Label lbUserMessage = new Label();
        public FilamentWindow filamentWindow = new FilamentWindow();
        UpdateNotificationBar updateNotificationBar = new UpdateNotificationBar();
        Label lbPrinterInfo = new Label();
        string gcodeFile;

        public Main()
        {
            // This is set first so that code reached during and after construction, such as
            // ThreeDControl.UpdateModelStates and PrintArea.PointInside, can find this form
            // through Main.main.
            main = this;
            // The printer type sets the bed, so it is asked before the window is built; its
            // Cancel ends the program.
            new PrinterType().ShowDialog();
            InitializeComponent();
            // The handlers pass their text to ShowMessage, which posts it with BeginInvoke, so
            // these events can be raised from any thread.
            SerialPortHandler.Instance.OnPrintStatus += Instance_OnPrintStatus;
            SerialPortHandler.Instance.OnFirmwareUpdateStatus += Instance_OnFirmwareUpdateStatus;
            Load += (sender, e) =>
            {
                // These calls start in Load, once the window handle exists, because BeginInvoke in
                // UpdateUI and ShowMessage throws when no handle has been created.
                SerialPortHandler.Instance.FindPrinter();
                updateNotificationBar.CheckForUpdate();
            };
            FormClosed += (sender, e) => SerialPortHandler.Instance.Close();
        }

        void InitializeComponent()
        {
            Text = "SmartPrep";
            ClientSize = new Size(1100, 720);
            BackColor = ColorTranslator.FromHtml(Configuration.WindowBackColor);

            MenuStrip menu = new MenuStrip() { BackColor = ColorTranslator.FromHtml(Configuration.MainMenuBackColor) };
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Open", null, Open_Click);
            file.DropDownItems.Add("Open scene", null, OpenScene_Click);
            file.DropDownItems.Add("Exit", null, (sender, e) => Close());
            ToolStripMenuItem edit = new ToolStripMenuItem("Edit");
            autoArrangeToolStripMenuItem.CheckOnClick = true;
            edit.DropDownItems.Add(autoArrangeToolStripMenuItem);
            ToolStripMenuItem printer = new ToolStripMenuItem("Printer");
            printer.DropDownItems.Add("Filament", null, (sender, e) => filamentWindow.Show(this));
            printer.DropDownItems.Add("Stop print", null, StopPrint_Click);
            printer.DropDownItems.Add("Update firmware", null, UpdateFirmware_Click);
            menu.Items.AddRange(new ToolStripItem[] { file, edit, printer });
            MainMenuStrip = menu;

            toolStripMain.Items.Add("Open", null, Open_Click);
            toolStripPrint.Click += toolStripPrint_Click;
            toolStripMain.Items.Add(toolStripPrint);

            threeDControl = new ThreeDControl() { Dock = DockStyle.Fill };
            TabPage tabLibrary = new TabPage("Model Library");
            tabLibrary.Controls.Add(new ModelLibrary() { Dock = DockStyle.Fill });
            threeDControl.tabControl.TabPages.Add(tabLibrary);
            ThreeDPanel.Dock = DockStyle.Fill;
            ThreeDPanel.Controls.Add(threeDControl);

            advanceSetting.Dock = DockStyle.Top;
            advanceSetting.cbModelBase.SelectedIndexChanged += (sender, e) => threeDControl.UpdateModelStates();
            updateNotificationBar.Dock = DockStyle.Top;
            foreach (Label label in new Label[] { lbUserMessage, lbPrinterInfo })
            {
                label.Dock = DockStyle.Bottom;
                label.ForeColor = ColorTranslator.FromHtml(Configuration.TextColor);
                label.Height = 22;
            }
            lbPrinterInfo.Name = "lbPrinterInfo";
            lbPrinterInfo.Text = "No printer connected";

            Controls.Add(ThreeDPanel);
            Controls.Add(advanceSetting);
            Controls.Add(updateNotificationBar);
            Controls.Add(toolStripMain);
            Controls.Add(lbPrinterInfo);
            Controls.Add(lbUserMessage);
            Controls.Add(menu);
        }

        /// <summary>
        /// Opens the printer's port once its device is found, and shows the printer or that none
        /// is connected. The printer link calls it from its own threads.
        /// </summary>
        public void UpdateUI()
        {
            // A call from another thread re-posts the whole method to the UI thread and returns at
            // once, so the port work and label update below always run on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)UpdateUI);
                return;
            }
            SerialPortHandler handler = SerialPortHandler.Instance;
            string port;
            // The port lookup inside the condition runs only while no port is open, so calls made
            // after connecting just refresh the label.
            if (!handler.IsOpen && !string.IsNullOrEmpty(port = handler.FindPort()))
                handler.OpenPort(port, Configuration.BAUDRATE);
            PrinterInfo info = handler.printerInfo;
            // A null printerInfo shows the same no-printer text that the label starts with.
            lbPrinterInfo.Text = info == null ? "No printer connected" : string.Format(
                "{0}   Serial number: {1}   Manufacturer: {2}   Type: {3}   Control board firmware: {4}   Power board firmware: {5}",
                info.PrinterName, info.SerialNumber, info.Manufacturer, info.Type, info.ControlBoardVersion, info.PowerBoardVersion);
        }

        /// <summary>
        /// An STL is added to the workspace; any other file is G-code, kept for the print button.
        /// </summary>
        public void LoadGCodeOrSTL(string file)
        {
            // The extension test ignores case, so .STL and .stl both go to the workspace. Files
            // ending in .gcode, .g or any unknown extension become the print file and replace the
            // previous one.
            if (Path.GetExtension(file).Equals(".stl", StringComparison.OrdinalIgnoreCase))
            {
                threeDControl.stl.openAndAddObject(file);
            }
            else
            {
                gcodeFile = file;
                lbUserMessage.Text = "G-code to print: " + Path.GetFileName(file);
            }
        }

        string PickFile(string filter)
        {
            // The dialog is disposed when the block is left, and a null result means the user
            // cancelled.
            using (OpenFileDialog dialog = new OpenFileDialog() { Filter = filter })
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
        }

        void Open_Click(object sender, EventArgs e)
        {
            string file = PickFile("Models and G-code|*.stl;*.gcode;*.gco;*.g|All files|*.*");
            if (file != null)
                LoadGCodeOrSTL(file);
        }

        void OpenScene_Click(object sender, EventArgs e)
        {
            string file = PickFile("All files|*.*");
            if (file != null)
            {
                threeDControl.stl.openScene(file);
                // This reruns the fit checks on all listed models and redraws the view after the
                // scene is added.
                threeDControl.UpdateModelStates();
            }
        }

        void toolStripPrint_Click(object sender, EventArgs e)
        {
            // Print sends only the remembered G-code file; opening an STL never sets it, so with
            // only models loaded the message appears instead.
            if (string.IsNullOrEmpty(gcodeFile))
                lbUserMessage.Text = "No G-code file is open to print.";
            else
                SerialPortHandler.Instance.TransferAndPrint(gcodeFile, Configuration.GCODEFileName);
        }

        void StopPrint_Click(object sender, EventArgs e)
        {
            SerialPortHandler.Instance.StopPrint();
            // The message appears at once, without waiting for any reply from the printer.
            lbUserMessage.Text = "Print stopped.";
        }

        void UpdateFirmware_Click(object sender, EventArgs e)
        {
            string file = PickFile("All files|*.*");
            if (file != null)
                SerialPortHandler.Instance.UpdateCBFirmware(file);
        }

        void ShowMessage(string message)
        {
            // BeginInvoke posts the update and returns, so a handler running on another thread
            // never waits for the UI thread.
            BeginInvoke((MethodInvoker)(() => lbUserMessage.Text = message));
        }

        void Instance_OnPrintStatus(object sender, SerialPortHandler.PrintStatusEventArgs e)
        {
            switch (e.Type)
            {
                case SerialPortHandler.PrinterStatusType.PrinterNotConnected: ShowMessage("No printer is connected."); break;
                case SerialPortHandler.PrinterStatusType.DoorOpen: ShowMessage("The printer's door is open: close it and print again."); break;
                case SerialPortHandler.PrinterStatusType.NoSD: ShowMessage("There is no SD card in the printer."); break;
                case SerialPortHandler.PrinterStatusType.NoSpace: ShowMessage("There is not enough space on the printer's SD card."); break;
                case SerialPortHandler.PrinterStatusType.TransferProgress: ShowMessage("Sending to the printer: " + e.Value + "%"); break;
                case SerialPortHandler.PrinterStatusType.InitFile: ShowMessage("The file is ready on the printer."); break;
                case SerialPortHandler.PrinterStatusType.InitPrint: ShowMessage("The print is starting."); break;
                case SerialPortHandler.PrinterStatusType.PrintStarted: ShowMessage("The print has started."); break;
                case SerialPortHandler.PrinterStatusType.PrintingProgress: ShowMessage("Printing: " + e.Value + "%"); break;
                case SerialPortHandler.PrinterStatusType.PrintPaused: ShowMessage("The print is paused."); break;
                case SerialPortHandler.PrinterStatusType.PrintCompleted: ShowMessage("The print is completed."); break;
                // Any status not listed above is shown by its enum name.
                default: ShowMessage(e.Type.ToString()); break;
            }
        }

        /// <summary>
        /// After a completed copy the printer is restarted to run its new firmware.
        /// </summary>
        void Instance_OnFirmwareUpdateStatus(object sender, SerialPortHandler.FirmwareStatusEventArgs e)
        {
            // Only these four statuses are handled, and any other value leaves the message line as
            // it was.
            switch (e.Type)
            {
                case SerialPortHandler.FirmwareUpdateStatusType.UpdateProgress: ShowMessage("Updating the firmware: " + e.Value + "%"); break;
                case SerialPortHandler.FirmwareUpdateStatusType.UpdateCompleted:
                    SerialPortHandler.Instance.StopCBFirmwareUpdate(true);
                    ShowMessage("The firmware update is completed; the printer restarts.");
                    break;
                case SerialPortHandler.FirmwareUpdateStatusType.UpdateAborted: ShowMessage("The firmware update was aborted."); break;
                case SerialPortHandler.FirmwareUpdateStatusType.PrinterPrinting: ShowMessage("The printer is printing: update the firmware when it is done."); break;
            }
        }
    }
}
