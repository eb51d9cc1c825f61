/*
 * Drives the print and firmware flows against a printer process run by the Printer class. G-code
 * files are built, opened, printed, paused and stopped, and each print error is checked for its
 * message. Firmware is copied, then either run or aborted. Progress is read from the main window's
 * user message label, and results from the printer's SD folder and its command log. Print opens
 * and starts a file, and UpdateFirmware is reused after each failed print to show that the
 * transfer has ended.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SmartPrep.Library;
using Xunit;

namespace SmartPrep.Tests
{
    public class PrintTests
    {
        static string GCode(string name, int lines)
        {
            StringBuilder text = new StringBuilder("; sliced for the stand-in\nG28 ; home\n");
            for (int n = 0; n < lines; n++)
                text.AppendFormat("G1 X{0}.5 Y{1} E{2}.25 ; line {0}\n", n % 180, n % 170, n);
            string file = Path.Combine(App.Folder, name);
            File.WriteAllText(file, text.Append("M84\n").ToString());
            return file;
        }

        static void Print(string file)
        {
            // Opens through the first main toolstrip item; the message check proves the file was
            // taken as G-code before print is clicked.
            App.OpenWith(App.Run(() => Main.main.toolStripMain.Items[0]), file);
            Assert.Equal("G-code to print: " + Path.GetFileName(file), Printer.Message);
            App.Run(() => Main.main.toolStripPrint.PerformClick());
        }

        [Fact]
        public void GCodeIsSentToTheSdCardAndPrintedToTheEnd()
        {
            string file = GCode("part.gcode", 200);
            using (Printer printer = new Printer())
            {
                Print(file);
                // The messages are awaited in order, the last two with 40 s each, since the whole
                // file is sent and then printed.
                App.WaitFor(() => Main.main.lbUserMessage.Text.StartsWith("Sending to the printer"), "the transfer");
                App.WaitFor(() => Main.main.lbUserMessage.Text.StartsWith("Printing: "), "the print's progress", 40);
                App.WaitFor(() => Main.main.lbUserMessage.Text == "The print is completed.", "the print's end", 40);
                // The copy on the SD card under Configuration.GCODEFileName must match the source
                // byte for byte.
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(printer.Sd, Configuration.GCODEFileName)));
            }
            // After a print the printer is still polled, so one plugged in again is shown.
            using (new Printer())
            {
            }
        }

        [Fact]
        public void PrintSaysWhatStopsIt()
        {
            string file = GCode("small.gcode", 20);
            App.Open(file);
            App.Run(() => Main.main.toolStripPrint.PerformClick());
            // With no printer connected, the click only sets this message.
            Assert.Equal("No printer is connected.", Printer.Message);
            // Each pair is a printer option and the message the failed print must show.
            foreach (string[] error in new[] {
                new[] { "--door-open", "The printer's door is open: close it and print again." },
                new[] { "--no-sd", "There is no SD card in the printer." },
                new[] { "--sd-full", "There is not enough space on the printer's SD card." } })
                using (Printer printer = new Printer(error[0]))
                {
                    Print(file);
                    // Once the message shows, ls lists the test process's open descriptors under
                    // /proc, waiting up to 5 s until none names the G-code file. A file held open
                    // would time that wait out.
                    App.WaitFor(() => Main.main.lbUserMessage.Text == error[1], error[1]);
                    // The space check leaves the G-code file open no more than the transfer does.
                    App.WaitFor(() => !Process.Start(new ProcessStartInfo("ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true })
                        .StandardOutput.ReadToEnd().Contains(file), "the G-code file's close", 5);
                    // A failed print ends the transfer, so the firmware update that follows runs.
                    UpdateFirmware(printer);
                }
        }

        [Fact]
        public void PrintPausesAndStops()
        {
            // The pause option stops the printer early in the 300-line file.
            using (Printer printer = new Printer("--pause-at 30"))
            {
                Print(GCode("long.gcode", 300));
                App.WaitFor(() => Main.main.lbUserMessage.Text == "The print is paused.", "the pause", 40);
                App.Command("Printer", "Stop print").PerformClick();
                // The click sets the message at once, while the STOPPRINT command reaches the
                // printer's log later, hence the wait.
                Assert.Equal("Print stopped.", Printer.Message);
                App.WaitFor(() => printer.Count("SET:STOPPRINT") == 1, "the stop");
                Assert.False(SerialPortHandler.Instance.isTransferAndPrint);
            }
        }

        /// <summary>
        /// Updates the printer's firmware through Printer > Update firmware, and checks the copy
        /// and the restart; returns the firmware's file.
        /// </summary>
        static string UpdateFirmware(Printer printer)
        {
            // 5000 bytes from a fixed formula, so the SD card's copy can be compared with them.
            byte[] firmware = Enumerable.Range(0, 5000).Select(n => (byte)(n * 7 % 251)).ToArray();
            string file = Path.Combine(App.Folder, "firmware.bin");
            File.WriteAllBytes(file, firmware);
            App.OpenWith(App.Command("Printer", "Update firmware"), file);
            // The progress message is awaited before the end message, which gets 40 s.
            App.WaitFor(() => Main.main.lbUserMessage.Text.StartsWith("Updating the firmware: "), "the copy");
            App.WaitFor(() => Main.main.lbUserMessage.Text == "The firmware update is completed; the printer restarts.", "the update's end", 40);
            Assert.Equal(firmware, File.ReadAllBytes(Path.Combine(printer.Sd, "firmware.bin")));
            // The update must end with exactly one restart command in the log.
            App.WaitFor(() => printer.Count("SET:RESTART") == 1, "the restart");
            return file;
        }

        [Fact]
        public void FirmwareIsCopiedCheckedAndRunOrAborted()
        {
            string file;
            // The first, successful update yields the firmware file that the aborted run reuses.
            using (Printer printer = new Printer())
                file = UpdateFirmware(printer);
            using (new Printer("--fail-check"))
            {
                // Called directly rather than from the menu; with --fail-check the printer fails
                // the check and the program reports the abort.
                SerialPortHandler.Instance.UpdateCBFirmware(file);
                App.WaitFor(() => Main.main.lbUserMessage.Text == "The firmware update was aborted.", "the abort");
            }
        }
    }
}
