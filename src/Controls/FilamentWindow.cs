/*
 * Shows the printer's last reported cartridge in a small dialog. CartridgeInfo holds the fields,
 * and other code writes them into cartridgeInfo. While the window is visible, a half-second timer
 * redraws the label and colour swatch from those fields. When the user closes the window it is
 * hidden rather than disposed, so the same instance and its cartridgeInfo remain for the next
 * Show.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    /// <summary>
    /// The printer's cartridge as the printer last reported it.
    /// </summary>
    public class CartridgeInfo
    {
        public bool IsConnected;
        public string FilamentBrand;
        public string FilamentMaterial;
        public string FilamentColorName;
        /// <summary>
        /// White until a colour is reported, and the swatch shows it only while IsConnected is
        /// true.
        /// </summary>
        public Color FilamentColor = Color.White;
        public int FilamentRemainingQuantity;
        public int FilamentTotalQuantity;
        public int FilamentTotalWeight;
    }

    /// <summary>
    /// Shows the cartridge in the printer; closing it only hides it, since the printer link keeps
    /// filling its cartridgeInfo.
    /// </summary>
    public class FilamentWindow : Form
    {
        public CartridgeInfo cartridgeInfo = new CartridgeInfo();
        Label lbCartridge = new Label();
        Panel pnColor = new Panel();
        Timer refreshTimer = new Timer();

        public FilamentWindow()
        {
            Text = "Filament";
            BackColor = ColorTranslator.FromHtml(Configuration.DailogBoxBackColor);
            ClientSize = new Size(320, 140);
            StartPosition = FormStartPosition.CenterParent;
            lbCartridge.ForeColor = Color.White;
            lbCartridge.SetBounds(10, 10, 260, 120);
            pnColor.SetBounds(280, 10, 30, 30);
            Controls.Add(lbCartridge);
            Controls.Add(pnColor);
            refreshTimer.Interval = 500;
            refreshTimer.Tick += (sender, e) => ShowCartridge();
            // The timer runs only while the window is shown, and each show or hide also redraws at
            // once, so the text is current without waiting 500 ms for the first tick.
            VisibleChanged += (sender, e) => { refreshTimer.Enabled = Visible; ShowCartridge(); };
        }

        void ShowCartridge()
        {
            pnColor.Visible = cartridgeInfo.IsConnected;
            pnColor.BackColor = cartridgeInfo.FilamentColor;
            lbCartridge.Text = !cartridgeInfo.IsConnected ? "No cartridge is in the printer." : string.Format(
                "Brand: {0}\nMaterial: {1}\nColour: {2}\nRemaining: {3} of {4}\nWeight: {5}",
                cartridgeInfo.FilamentBrand, cartridgeInfo.FilamentMaterial, cartridgeInfo.FilamentColorName,
                cartridgeInfo.FilamentRemainingQuantity, cartridgeInfo.FilamentTotalQuantity, cartridgeInfo.FilamentTotalWeight);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close started by the user becomes a hide; closes for other reasons, such as
            // the owner form closing, go through and dispose the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
