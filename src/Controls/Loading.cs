/*
 * Shows a borderless progress form: the constructor builds an InfoProgressPanel and, once the
 * designer layout exists, places it in row 1 across both columns; 1-pixel rows 3 and 4 are painted
 * as a two-tone divider, and Cancel marks the panel killed before closing.
 */
using SmartPrep.Library;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    public partial class Loading : Form
    {
        public Loading(string title)
        {
            this.DoubleBuffered = true;
            this.SuspendLayout();
            this.Visible = false;
            this.BackColor = ColorTranslator.FromHtml(Configuration.SideBarBackColor);
            // The panel is built first but can only be added after InitializeComponent, which is
            // what creates tableLayoutPanel1.
            ipp = InfoProgressPanel.Create($"FileName ;)", true);
            ipp.Action = "Loading...";
            ipp.Dock = DockStyle.Fill;
            ipp.Margin = new Padding(0, 0, 0, 0);
            InitializeComponent();
            this.lbTitle.Text = title;
            tableLayoutPanel1.SetColumnSpan(ipp, 2);
            tableLayoutPanel1.Controls.Add(ipp, 0, 1);
            this.Visible = true;
            this.ResumeLayout();
            // Refresh forces an immediate repaint instead of waiting for the message loop.
            this.Refresh();
        }
        public InfoProgressPanel ipp;
        private void tableLayoutPanel1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            SolidBrush brush = null;
            // Other rows leave brush null and get no fill.
            if (e.Row == 3)
            {
                brush = new SolidBrush(ColorTranslator.FromHtml("#000"));
            }
            else if (e.Row == 4)
            {
                brush = new SolidBrush(ColorTranslator.FromHtml("#454545"));
            }
            if (brush != null)
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);
                brush.Dispose();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ipp.killed = true;
            this.Close();
        }
    }
}
