/*
 * Checks an update feed on a background thread and, if something is found, shows a bar with
 * clickable notices for a newer software version and for new filaments. CheckForUpdate starts a
 * BackgroundWorker, whose DoWork handler fetches and deserializes the XML into the shared updates
 * field; the completion handler then reads that field and sets the labels, icons and links.
 * Clicking a label opens the URL stored in its link. The classes at the end describe the feed's
 * XML layout for XmlSerializer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

namespace SmartPrep.Components
{
    public partial class UpdateNotificationBar : UserControl
    {
        /// <summary>
        /// Replaced on every CheckForUpdate call; the handlers hand data over through the updates
        /// field, not through the event arguments.
        /// </summary>
        BackgroundWorker bw;
        public Updates updates;

        public UpdateNotificationBar()
        {
            InitializeComponent();
            // The colour is an HTML hex string, so "#6eb440" becomes an RGB Color. The bar stays
            // hidden until the completion handler finds something to show.
            BackColor = System.Drawing.ColorTranslator.FromHtml(Configuration.PrintButtonBackColor);
            Visible = false;
        }

        public void CheckForUpdate()
        {
            // DoWork runs on a pool thread and RunWorkerCompleted fires after it returns, so
            // updates is already set, or still unset, when it is read.
            bw = new BackgroundWorker();
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (XmlTextReader xTextReader = new XmlTextReader("https://api.updates.example/serial/update/" + "SmartPrepUpdateCheck"))
                {
                    // With DTDs prohibited, a feed that contains one throws here. Like a network
                    // or parse error, this is caught below and leaves updates unchanged, so
                    // nothing is shown.
                    xTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    xTextReader.XmlResolver = null;
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Updates));
                    updates = (Updates)xmlSerializer.Deserialize(xTextReader);
                }
            }
            catch (Exception)
            {
            }
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (updates != null && updates.Software != null)
            {
                // A feed missing Windows or Data, or a version that is not dotted numbers, such as
                // "1.2-beta", leaves the server's version null, which every version is above.
                Version AppCurrentVersion = new Version(Application.ProductVersion);
                Version serverSoftwareVersion;
                Version.TryParse(updates.Software.Windows != null && updates.Software.Windows.Data != null ? updates.Software.Windows.Data.Version : null, out serverSoftwareVersion);
                int versionComparison = AppCurrentVersion.CompareTo(serverSoftwareVersion);
                
                Debug.WriteLine(versionComparison);

                if (versionComparison <= 0)
                {
                    if (versionComparison < 0)
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            Visible = true;

                            // The designer text has a {0} placeholder, which is filled with the
                            // server version, for example giving "...version 2.1.0 is available".
                            this.linkLabelSoftwareNotification.Text = string.Format(this.linkLabelSoftwareNotification.Text, serverSoftwareVersion);
                            this.linkLabelSoftwareNotification.Visible = true;
                            this.pbSoftwareIcon.Visible = true;
                            // The old links are cleared so that the only link on the label is the
                            // one that carries the URL in LinkData, which the click handler reads.
                            this.linkLabelSoftwareNotification.Links.Clear();

                            LinkLabel.Link link = new LinkLabel.Link();
                            link.LinkData = updates.Software.Windows.Data.Url;
                            this.linkLabelSoftwareNotification.Links.Add(link);
                        }));
                    }
                }


                // This notice depends only on the PB entry, and only when its version string is
                // exactly "1". Here CB plays no part.
                if (updates.Firmware != null && updates.Firmware.PB != null && updates.Firmware.PB.Data != null && updates.Firmware.PB.Data.Version == "1")
                {
                    this.Invoke((MethodInvoker)(() => {
                        Visible = true;

                        this.linkLabelFirmwareNotification.Text = string.Format("NEW FILAMENTS AVAILABLE! - Click Here");
                        this.linkLabelFirmwareNotification.Visible = true;
                        this.pbFirmwareIcon.Visible = true; this.linkLabelFirmwareNotification.Links.Clear();

                        LinkLabel.Link link = new LinkLabel.Link();
                        link.LinkData = updates.Firmware.PB.Data.Url;
                        this.linkLabelFirmwareNotification.Links.Add(link);
                    }));
                }
            }
        }

        private void linkLabelSoftwareNotification_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenWebLink(e.Link.LinkData as string);
        }

        private void linkLabelFirmwareNotification_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenWebLink(e.Link.LinkData as string);
        }

        /// <summary>
        /// Only an absolute http or https URL is passed to the shell. A null, relative or
        /// other-scheme value does nothing.
        /// </summary>
        private static void OpenWebLink(string url)
        {
            Uri uri;
            if (url != null
                && Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }
    }

    /// <summary>
    /// The element names are lowercase "version" and "url", and they must match the feed exactly
    /// for XmlSerializer to fill these properties.
    /// </summary>
    [Serializable]
    public class Data
    {
        [XmlElement(ElementName = "version")]
        public string Version { get; set; }
        [XmlElement(ElementName = "url")]
        public string Url { get; set; }
    }

    [Serializable]
    public class Windows
    {
        [XmlElement(ElementName = "Data")]
        public Data Data { get; set; }
    }

    [Serializable]
    public class Software
    {
        [XmlElement(ElementName = "Windows")]
        public Windows Windows { get; set; }
    }

    [Serializable]
    public class PB
    {
        [XmlElement(ElementName = "Data")]
        public Data Data { get; set; }
    }


    [Serializable]
    public class CB
    {
        [XmlElement(ElementName = "Data")]
        public Data Data { get; set; }
    }

    [Serializable]
    public class Firmware
    {
        [XmlElement(ElementName = "PB")]
        public PB PB { get; set; }
        [XmlElement(ElementName = "CB")]
        public CB CB { get; set; }
    }

    /// <summary>
    /// The expected shape is Updates/Software/Windows/Data and Updates/Firmware/PB or CB/Data,
    /// where each Data holds version and url. Missing elements deserialize as null, which is why
    /// the completion handler checks each level.
    /// </summary>
    [Serializable, XmlRoot("Updates")]
    public class Updates
    {
        [XmlElement(ElementName = "Software")]
        public Software Software { get; set; }
        [XmlElement(ElementName = "Firmware")]
        public Firmware Firmware { get; set; }
    }
}
