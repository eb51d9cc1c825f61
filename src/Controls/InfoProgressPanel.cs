/*
 * A small panel pairs an action label with a progress bar. Instances come only from Create, which
 * sets the title and whether the bar is shown. The public killed flag is read back through
 * IsKilled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    /// <summary>
    /// The action under way and a progress bar; killed is set when the user cancels.
    /// </summary>
    public class InfoProgressPanel : UserControl
    {
        Label lbAction = new Label();
        ProgressBar progressBar = new ProgressBar();
        public bool killed;

        public static InfoProgressPanel Create(string title, bool showProgress)
        {
            InfoProgressPanel panel = new InfoProgressPanel();
            panel.Action = title;
            panel.progressBar.Visible = showProgress;
            return panel;
        }

        InfoProgressPanel()
        {
            lbAction.ForeColor = Color.White;
            lbAction.AutoSize = true;
            lbAction.Location = new Point(5, 0);
            progressBar.Location = new Point(5, 16);
            progressBar.Size = new Size(490, 14);
            Controls.AddRange(new Control[] { lbAction, progressBar });
        }

        public string Action
        {
            get { return lbAction.Text; }
            set { lbAction.Text = value; }
        }

        public int Progress
        {
            get { return progressBar.Value; }
            // Out-of-range values are clamped instead of throwing, so 130 shows as 100 and -5
            // shows as 0. This relies on the bar keeping its default range of 0 to 100.
            set { progressBar.Value = System.Math.Max(0, System.Math.Min(100, value)); }
        }

        public bool IsKilled
        {
            get { return killed; }
        }
    }
}
