using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Components
{
    /// <summary>
    /// Picks the height at which the print pauses; the slider counts hundredths of a millimetre.
    /// </summary>
    public class PausePanel : UserControl
    {
        public TrackBar trackBar = new TrackBar();
        Label lbPauseHeight = new Label();

        public PausePanel()
        {
            trackBar.Dock = DockStyle.Top;
            trackBar.TickStyle = TickStyle.None;
            trackBar.Maximum = 0;
            trackBar.Scroll += (sender, e) => Update(false);
            lbPauseHeight.Dock = DockStyle.Top;
            lbPauseHeight.ForeColor = Color.White;
            Controls.Add(lbPauseHeight);
            Controls.Add(trackBar);
            Height = 60;
            Update(false);
        }

        /// <summary>
        /// Shows the height picked on the slider, back at the bottom when reset.
        /// </summary>
        public void Update(bool reset)
        {
            if (reset)
                trackBar.Value = trackBar.Minimum;
            lbPauseHeight.Text = trackBar.Value == 0 ? "No pause" : "Pause at " + (trackBar.Value / 100m) + "mm";
        }
    }
}
