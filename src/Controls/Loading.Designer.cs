using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Controls
{
    partial class Loading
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
            this.lbTitle = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btnCancel = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.BackColor = Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.lbTitle, 2);
            this.lbTitle.Font = new Font("Calibri", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lbTitle.ForeColor = Color.White;
            this.lbTitle.Location = new Point(5, 8);
            this.lbTitle.Margin = new Padding(5, 8, 3, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(126, 18);
            this.lbTitle.TabIndex = 0;
            this.lbTitle.Text = "LOADING MODEL...";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 81.53242F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18.46758F));
            this.tableLayoutPanel1.Controls.Add(this.lbTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 5);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 58F));
            this.tableLayoutPanel1.Size = new Size(515, 150);
            this.tableLayoutPanel1.TabIndex = 1;
            this.tableLayoutPanel1.CellPaint += new TableLayoutCellPaintEventHandler(this.tableLayoutPanel1_CellPaint);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = Color.Black;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(429, 102);
            this.btnCancel.Margin = new Padding(10, 10, 0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(73, 37);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Loading
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(515, 152);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Loading";
            this.Padding = new Padding(0, 0, 0, 2);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Loading";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Label lbTitle;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnCancel;
    }
}
