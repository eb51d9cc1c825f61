/*
 * Checks that the main window shows a printer while its process runs and clears it once unplugged.
 * Repeated connects must keep a single handler on PrinterWatcher. The filament window must show
 * either the cartridge or an empty slot. Printer instances open and close each connection, and a
 * private field is read by reflection to count handlers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SmartPrep.Controls;
using SmartPrep.Library;
using Xunit;

namespace SmartPrep.Tests
{
    public class PrinterLinkTests
    {
        [Fact]
        public void PrinterIsShownWhilePluggedInAndAgainWhenReplugged()
        {
            using (new Printer())
                Assert.Equal("ModelSmart Pro 200   Serial number: SP200-0001   Manufacturer: Stand-in   Type: 200   Control board firmware: 1.1   Power board firmware: 1.0", Printer.Info);
            // Leaving the using block stops the process, and Dispose has already waited for this
            // text.
            Assert.Equal("No printer connected", Printer.Info);
            using (new Printer("--serial SP200-0002 --name Replugged"))
                Assert.StartsWith("Replugged", Printer.Info);
            // Each connect finds the printer again, with its handlers on the watcher once.
            Delegate connected = (Delegate)typeof(PrinterWatcher).GetField("PrinterConnectedUpdate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PrinterWatcher.Instance);
            // GetInvocationList gives one entry per subscribed handler; a single entry after the
            // connects above means a reconnect adds none.
            Assert.Single(connected.GetInvocationList());
        }

        static string ShowFilamentWindow()
        {
            // The menu click and the label read run in one App.Run; the window must hold exactly
            // one label.
            return App.Run(() =>
            {
                App.Command("Printer", "Filament").PerformClick();
                return Main.main.filamentWindow.Controls.OfType<Label>().Single().Text;
            });
        }

        [Fact]
        public void FilamentWindowShowsTheCartridgeOrThatNoneIsIn()
        {
            using (Printer printer = new Printer("--color Lime"))
            {
                // The colour name is awaited because the cartridge is read only after the printer
                // shows up.
                App.WaitFor(() => Main.main.filamentWindow.cartridgeInfo.FilamentColorName == "Lime", "the cartridge");
                Assert.Equal("Brand: ZalnoVan\nMaterial: PLA\nColour: Lime\nRemaining: 211 of 301\nWeight: 500", ShowFilamentWindow());
                Assert.Equal(ColorTranslator.FromHtml("#dbe442"), App.Run(() => Main.main.filamentWindow.Controls.OfType<Panel>().Single().BackColor));
                // Replies that hold "1;" ask for the cartridge no more often than the 3 s poll.
                int asked = printer.Count("GET:CARTRIGEINFO");
                // After 3.5 s, one or two more cartridge queries fit a 3 s poll; asking on each
                // reply would push the count past two.
                Thread.Sleep(3500);
                Assert.InRange(printer.Count("GET:CARTRIGEINFO") - asked, 1, 2);
            }
            // Visible false confirms the close, and the next ShowFilamentWindow has to show the
            // window again.
            App.Run(() => Main.main.filamentWindow.Close());
            Assert.False(App.Run(() => Main.main.filamentWindow.Visible));
            using (new Printer("--no-cartridge"))
            {
                App.WaitFor(() => !Main.main.filamentWindow.cartridgeInfo.IsConnected, "the empty cartridge slot");
                Assert.Equal("No cartridge is in the printer.", ShowFilamentWindow());
            }
        }
    }
}
