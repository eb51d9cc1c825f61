using System.Drawing;
using System.Threading;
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
            Assert.Equal(255, App.OkColorOnPrompt.A);
            Assert.Equal("200", Configuration.PRINTERTYPE);
            Assert.Equal(200f, ps.PrintAreaWidth);
            Assert.Equal(200f, ps.PrintAreaDepth);
            Assert.True(App.Run(() => main.Visible));
        }
    }
}
