/*
 * Checks the printer-type prompt shown before the main window: its OK button state and colour, the
 * 280 type and bed it sets, and that Cancel ends a separately started copy of the program with
 * exit code 0.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using SmartPrep.Controls;
using Xunit;

namespace SmartPrep.Tests
{
    public class StartTests
    {
        [Fact]
        public void PrinterTypeDialogGatesTheMainWindowAndSetsTheBed()
        {
            Main main = App.Main;
            Assert.False(App.OkEnabledOnPrompt);
            Assert.Equal(ColorTranslator.FromHtml("#eeeeee"), App.OkColorOnPrompt);
            // The OK colour must also be fully opaque.
            Assert.Equal(255, App.OkColorOnPrompt.A);
            Assert.Equal("280", Configuration.PRINTERTYPE);
            Assert.Equal(280f, PrintArea.PrintAreaWidth);
            Assert.Equal(280f, PrintArea.PrintAreaDepth);
            Assert.True(App.Run(() => main.Visible));
        }
    
        [Fact]
        public void CancelOnThePrinterTypeDialogEndsTheProgram()
        {
            App.Run(() => { });
            // A second program instance runs under mono, apart from the one the other tests use.
            Process program = App.Spawn("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartPrep.exe"));
            // xdotool waits for a visible window named exactly Cancel and clicks 10 px inside its
            // corner.
            App.Xdotool("search --sync --onlyvisible --name ^Cancel$ mousemove --window %1 10 10 click 1");
            // The program gets 20 s to exit.
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);
        }
    }
}
