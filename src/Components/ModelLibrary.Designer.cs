using System;
using System.Linq;
using System.Windows.Forms;

namespace SmartPrep.Components
{
    public class ModelLibrary : UserControl
    {
        SmartPrep.Controls.Loading loadingWindow;
        System.Net.WebClient client;

        public ModelLibrary()
        {
            InitializeComponent();
        }

        void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith(".stl"))
            {
                e.Cancel = true;

                if (client != null && client.IsBusy)
                    return;

                string downloadName = System.IO.Path.GetFileName(e.Url.Segments.Last());
                if (string.IsNullOrEmpty(downloadName) || !IsInsideModelLibrary(Configuration.AppPath_ModelLibrary + downloadName))
                    return;

                client = new System.Net.WebClient();
                client.DownloadDataCompleted += new System.Net.DownloadDataCompletedEventHandler(client_DownloadDataCompleted);
                client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
                loadingWindow = new Controls.Loading("DOWNLOADING MODEL");
                loadingWindow.Visible = false;
                loadingWindow.Show(Main.main);
                if (!System.IO.Directory.Exists(Configuration.AppPath_ModelLibrary))
                    System.IO.Directory.CreateDirectory(Configuration.AppPath_ModelLibrary);
                fileName = downloadName;
                client.DownloadFileAsync(e.Url, Configuration.AppPath_ModelLibrary + fileName);
            }
        }

        private static bool IsInsideModelLibrary(string path)
        {
            string baseDir = System.IO.Path.GetFullPath(string.IsNullOrEmpty(Configuration.AppPath_ModelLibrary) ? "." : Configuration.AppPath_ModelLibrary);
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                baseDir += System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(path);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        string fileName = string.Empty;

        void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            loadingWindow.Close();
            if (!e.Cancelled && e.Error == null)
            {
                Main.main.LoadGCodeOrSTL(Configuration.AppPath_ModelLibrary + fileName);
            }
            fileName = string.Empty;
        }

        void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            if (loadingWindow.ipp.IsKilled)
            {
                client.CancelAsync();
                return;
            }
            if (loadingWindow != null)
                loadingWindow.ipp.Progress = e.ProgressPercentage;
        }

        private void client_DownloadDataCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
        {

        }

        private void webBrowser1_FileDownload(object sender, EventArgs e)
        {
            
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(674, 462);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Url = new System.Uri("http://models.example/software_model/software_library", System.UriKind.Absolute);
            this.webBrowser1.FileDownload += new System.EventHandler(this.webBrowser1_FileDownload);
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            // 
            // ModelLibrary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "ModelLibrary";
            this.Size = new System.Drawing.Size(674, 462);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.WebBrowser webBrowser1;
    }
}
