namespace SmartPrep.Controls
{
    partial class PrinterType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SmartPrep.Components.ComboBoxEx cbPrinterType;
        private System.Windows.Forms.Button btnPrinterTypeCancel;
        private System.Windows.Forms.Button btnPrinterTypeOK;
        private System.Windows.Forms.Label lbPrinterType;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbPrinterType = new SmartPrep.Components.ComboBoxEx();
            this.btnPrinterTypeCancel = new System.Windows.Forms.Button();
            this.btnPrinterTypeOK = new System.Windows.Forms.Button();
            this.lbPrinterType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbPrinterType
            // 
            this.cbPrinterType.FormattingEnabled = true;
            this.cbPrinterType.Items.AddRange(new object[] {
            "stg",
            "ghgfh"});
            this.cbPrinterType.Location = new System.Drawing.Point(119, 68);
            this.cbPrinterType.Name = "cbPrinterType";
            this.cbPrinterType.Size = new System.Drawing.Size(279, 21);
            this.cbPrinterType.TabIndex = 0;
            this.cbPrinterType.SelectedValueChanged += new System.EventHandler(this.cbPrinterType_SelectedValueChanged);
            // 
            // btnPrinterTypeCancel
            // 
            this.btnPrinterTypeCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrinterTypeCancel.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrinterTypeCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnPrinterTypeCancel.Location = new System.Drawing.Point(284, 132);
            this.btnPrinterTypeCancel.Name = "btnPrinterTypeCancel";
            this.btnPrinterTypeCancel.Size = new System.Drawing.Size(92, 28);
            this.btnPrinterTypeCancel.TabIndex = 2;
            this.btnPrinterTypeCancel.Text = "Cancel";
            this.btnPrinterTypeCancel.UseVisualStyleBackColor = false;
            this.btnPrinterTypeCancel.Click += new System.EventHandler(this.btnPrinterTypeCancel_Click);
            // 
            // btnPrinterTypeOK
            // 
            this.btnPrinterTypeOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrinterTypeOK.Enabled = false;
            this.btnPrinterTypeOK.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrinterTypeOK.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnPrinterTypeOK.Location = new System.Drawing.Point(386, 132);
            this.btnPrinterTypeOK.Name = "btnPrinterTypeOK";
            this.btnPrinterTypeOK.Size = new System.Drawing.Size(92, 28);
            this.btnPrinterTypeOK.TabIndex = 3;
            this.btnPrinterTypeOK.Text = "OK";
            this.btnPrinterTypeOK.UseVisualStyleBackColor = false;
            this.btnPrinterTypeOK.Click += new System.EventHandler(this.btnPrinterTypeOK_Click);
            // 
            // lbPrinterType
            // 
            this.lbPrinterType.AutoSize = true;
            this.lbPrinterType.Location = new System.Drawing.Point(34, 71);
            this.lbPrinterType.Name = "lbPrinterType";
            this.lbPrinterType.Size = new System.Drawing.Size(64, 13);
            this.lbPrinterType.TabIndex = 4;
            this.lbPrinterType.Text = "Printer Type";
            // 
            // PrinterType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 172);
            this.Controls.Add(this.lbPrinterType);
            this.Controls.Add(this.btnPrinterTypeOK);
            this.Controls.Add(this.btnPrinterTypeCancel);
            this.Controls.Add(this.cbPrinterType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PrinterType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PrinterType";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
