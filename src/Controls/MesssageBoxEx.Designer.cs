using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    partial class MesssageBoxEx
    {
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
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btnClose = new Button();
            this.TitleBar = new Panel();
            this.lbtitle = new Label();
            this.lbText = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.TitleBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.87309F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.1269F));
            this.tableLayoutPanel1.Controls.Add(this.lbText, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.TitleBar, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 1, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 51F));
            this.tableLayoutPanel1.Size = new Size(448, 143);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.FlatAppearance.BorderColor = Color.Black;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(345, 102);
            this.btnClose.Margin = new Padding(10, 10, 0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(73, 37);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // TitleBar
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.TitleBar, 8);
            this.TitleBar.Controls.Add(this.lbtitle);
            this.TitleBar.Dock = DockStyle.Fill;
            this.TitleBar.Location = new Point(0, 0);
            this.TitleBar.Margin = new Padding(0);
            this.TitleBar.Name = "TitleBar";
            this.TitleBar.Size = new Size(448, 30);
            this.TitleBar.TabIndex = 15;
            this.TitleBar.MouseDown += new MouseEventHandler(this.TitleBar_MouseDown);
            this.TitleBar.MouseMove += new MouseEventHandler(this.TitleBar_MouseMove);
            this.TitleBar.MouseUp += new MouseEventHandler(this.TitleBar_MouseUp);
            // 
            // lbtitle
            // 
            this.lbtitle.AutoSize = true;
            this.lbtitle.BackColor = Color.Transparent;
            this.lbtitle.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbtitle.ForeColor = Color.White;
            this.lbtitle.Location = new Point(7, 10);
            this.lbtitle.Margin = new Padding(10, 0, 0, 0);
            this.lbtitle.Name = "lbtitle";
            this.lbtitle.Size = new Size(0, 15);
            this.lbtitle.TabIndex = 0;
            // 
            // lbText
            // 
            this.lbText.AutoSize = true;
            this.lbText.Font = new Font("Calibri", 11F);
            this.lbText.ForeColor = Color.White;
            this.lbText.Location = new Point(10, 40);
            this.lbText.Margin = new Padding(10, 10, 0, 0);
            this.lbText.Name = "lbText";
            this.lbText.Size = new Size(0, 18);
            this.lbText.TabIndex = 16;
            // 
            // MesssageBoxEx
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(467, 145);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MesssageBoxEx";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MesssageBoxEx";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.TitleBar.ResumeLayout(false);
            this.TitleBar.PerformLayout();
            this.ResumeLayout(false);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private Button btnClose;
        private Panel TitleBar;
        private Label lbtitle;
        private Label lbText;
    }
}
