/*
 * Shows a borderless dialog with a title and message, colored from Configuration and closed by its
 * button; the title bar drags it, with mouse-down recording the grab point and mouse-up ending the
 * drag.
 */
using SmartPrep.Library;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    public partial class MesssageBoxEx : Form
    {
        public MesssageBoxEx(string title, string text)
        {
            InitializeComponent();
            lbtitle.Text = title;
            lbText.Text = text;
            this.BackColor = ColorTranslator.FromHtml(Configuration.DailogBoxBackColor);
            btnClose.BackColor = ColorTranslator.FromHtml(Configuration.BtnBackColor);
            TitleBar.BackColor = ColorTranslator.FromHtml(Configuration.MainMenuBackColor);

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private bool drag = false;
        private Point startPoint = new Point(0, 0);

        private void TitleBar_MouseDown(object sender, MouseEventArgs e)
        {
            startPoint = e.Location;
            drag = true;
        }

        private void TitleBar_MouseUp(object sender, MouseEventArgs e)
        {
            drag = false;
        }

        private void TitleBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (drag)
            {
                Point temp = new Point(e.X, e.Y);
                Point actualPoint = PointToScreen(temp);
                // The grab point is relative to TitleBar, which sits at the form's client origin,
                // so cursor screen position minus it keeps the grabbed spot under the cursor:
                // grabbed at (40, 10) with the cursor at screen (500, 300) puts the form at (460,
                // 290).
                Point start = new Point(actualPoint.X - startPoint.X, actualPoint.Y - startPoint.Y);
                this.Location = start;
            }
        }
    }
}
