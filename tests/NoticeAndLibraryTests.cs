/*
 * Covers the update notification bar and the model library page. The bar's two links are checked
 * against feeds written with App.WriteFeed. Switching between the library page and the 3D view is
 * checked against the print button's state. A link clicked in the library's browser must be
 * downloaded and opened, while a download cut off by a local socket server must open nothing.
 * Every read or change of a control goes through App.Run, and work the program finishes later is
 * awaited with App.WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SmartPrep.Components;
using Xunit;

namespace SmartPrep.Tests
{
    public class NoticeAndLibraryTests
    {
        [Fact]
        public void UpdateBarShowsANewerVersionAndTheFilamentNotice()
        {
            // Single throws unless exactly one UpdateNotificationBar sits on the main window.
            UpdateNotificationBar bar = App.Run(() => Main.main.Controls.OfType<UpdateNotificationBar>().Single());
            // At its start the program read a feed with an older version and no notice.
            App.WaitFor(() => bar.updates != null, "the feed read at start");
            Assert.False(App.Run(() => bar.Visible));
            LinkLabel software = App.Find<LinkLabel>(bar, "linkLabelSoftwareNotification"), filaments = App.Find<LinkLabel>(bar, "linkLabelFirmwareNotification");
            // A version that is not dotted numbers shows no software notice, and the filament
            // notice still shows.
            App.WriteFeed("99.2-beta", "1");
            App.Run(() => bar.CheckForUpdate());
            // The filament notice is awaited first, so by the time the software link is checked,
            // this feed's check has surely run and the hidden link is its result.
            App.WaitFor(() => filaments.Visible, "the filament notice");
            Assert.False(App.Run(() => software.Visible));

            // This version is dotted numbers and, as the asserts expect, newer than the running
            // one, so the bar and both links show.
            App.WriteFeed("99.1.0", "1");
            App.Run(() => bar.CheckForUpdate());
            App.WaitFor(() => bar.Visible && software.Visible && filaments.Visible, "the update bar");
            App.Run(() =>
            {
                Assert.Equal("A new SmartPrep software version 99.1.0 is available", software.Text);
                // Each link label holds exactly one link, whose LinkData is the address taken from
                // the feed.
                Assert.Equal("http://downloads.example/SmartPrep.zip", software.Links.Cast<LinkLabel.Link>().Single().LinkData);
                Assert.Equal("NEW FILAMENTS AVAILABLE! - Click Here", filaments.Text);
                Assert.Equal("http://shop.example/filaments", filaments.Links.Cast<LinkLabel.Link>().Single().LinkData);
            });
        }

        static ModelLibrary Library()
        {
            // The library is the only ModelLibrary on tab page index 1 of the workspace's tab
            // control.
            return App.Run(() => ThreeDControl.threeDControl.tabControl.TabPages[1].Controls.OfType<ModelLibrary>().Single());
        }

        [Fact]
        public void ModelLibraryPageSitsBesideTheViewAndThePrintButtonFollowsEachPage()
        {
            App.ClearWorkspace();
            ThreeDControl workspace = ThreeDControl.threeDControl;
            Func<bool> printable = () => App.Run(() => Main.main.toolStripPrint.Enabled);
            // The library's Parent is its TabPage, so this shows the library page; with an empty
            // workspace print is off there and on again on tabGL.
            App.Run(() => workspace.tabControl.SelectedTab = (TabPage)Library().Parent);
            Assert.False(printable());
            App.Run(() => workspace.tabControl.SelectedTab = workspace.tabGL);
            Assert.True(printable());
            App.Open(Stl.Binary("page.stl", Stl.Box(10, 10, 10)));
            // With a model open, the library page selected by index leaves print enabled.
            App.Run(() => workspace.tabControl.SelectedIndex = 1);
            Assert.True(printable());
        }

        [Fact]
        public void StlLinkInTheLibraryIsDownloadedAndOpened()
        {
            App.ClearWorkspace();
            string source = Stl.Binary("library-part.stl", Stl.Box(15, 15, 15));
            string download = Configuration.AppPath_ModelLibrary + "library-part.stl";
            // Deleting first makes the byte comparison below prove a new download; File.Delete
            // does nothing when the file is absent.
            File.Delete(download);
            MethodInfo navigating = typeof(ModelLibrary).GetMethod("webBrowser1_Navigating", BindingFlags.NonPublic | BindingFlags.Instance);
            WebBrowserNavigatingEventArgs link = new WebBrowserNavigatingEventArgs(new Uri(source), "");
            // The private navigation handler is called by reflection with a null sender and a file
            // URI of the local STL as the clicked link.
            App.Run(() => navigating.Invoke(Library(), new object[] { null, link }));
            // Cancel set to true means the handler takes the navigation over instead of letting
            // the browser follow the link.
            Assert.True(link.Cancel);
            App.WaitFor(() => App.Models().Count == 1, "the downloaded model");
            Assert.Equal("library-part.stl", App.Models()[0].name);
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(download));

            // A download that the server cuts short opens nothing.
            string text = File.ReadAllText(Stl.Ascii("cut.stl", Stl.Box(15, 15, 15)));
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint to
            // build the URL.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(() =>
            {
                using (Socket client = server.AcceptSocket())
                {
                    // One Receive of up to 4096 bytes takes the request, whose content is not
                    // checked.
                    client.Receive(new byte[4096]);
                    string part = text.Substring(0, text.Length / 2);
                    // The reply announces a chunked body and sends one chunk holding half the
                    // ASCII STL, its length in hex (700 characters give "2bc"). It then closes
                    // without the zero-length last chunk, so the body ends early.
                    client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n" + part.Length.ToString("x") + "\r\n" + part + "\r\n"));
                }
                server.Stop();
            }).Start();
            link = new WebBrowserNavigatingEventArgs(new Uri("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/cut.stl"), "");
            App.Run(() => navigating.Invoke(Library(), new object[] { null, link }));
            // The download counts as ended once no Loading form is open.
            App.WaitFor(() => !Application.OpenForms.OfType<SmartPrep.Controls.Loading>().Any(), "the download's end");
            // Only the model from the first download remains.
            Assert.Single(App.Models());
        }
    }
}
