namespace SmartPrep.Components
{
    partial class UpdateNotificationBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.LinkLabel linkLabelSoftwareNotification;
        private System.Windows.Forms.PictureBox pbSoftwareIcon;
        private System.Windows.Forms.PictureBox pbFirmwareIcon;
        private System.Windows.Forms.LinkLabel linkLabelFirmwareNotification;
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pbFirmwareIcon = new System.Windows.Forms.PictureBox();
            this.linkLabelFirmwareNotification = new System.Windows.Forms.LinkLabel();
            this.linkLabelSoftwareNotification = new System.Windows.Forms.LinkLabel();
            this.pbSoftwareIcon = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirmwareIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSoftwareIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.pbFirmwareIcon, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.linkLabelFirmwareNotification, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.linkLabelSoftwareNotification, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pbSoftwareIcon, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(363, 50);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pbFirmwareIcon
            // 
            this.pbFirmwareIcon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbFirmwareIcon.BackgroundImage = global::SmartPrep.Properties.Resources.alert;
            this.pbFirmwareIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbFirmwareIcon.Location = new System.Drawing.Point(10, 25);
            this.pbFirmwareIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.pbFirmwareIcon.Name = "pbFirmwareIcon";
            this.pbFirmwareIcon.Size = new System.Drawing.Size(14, 20);
            this.pbFirmwareIcon.TabIndex = 3;
            this.pbFirmwareIcon.TabStop = false;
            this.pbFirmwareIcon.Visible = false;
            // 
            // linkLabelFirmwareNotification
            // 
            this.linkLabelFirmwareNotification.AutoSize = true;
            this.linkLabelFirmwareNotification.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabelFirmwareNotification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelFirmwareNotification.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelFirmwareNotification.LinkColor = System.Drawing.Color.White;
            this.linkLabelFirmwareNotification.Location = new System.Drawing.Point(24, 25);
            this.linkLabelFirmwareNotification.Margin = new System.Windows.Forms.Padding(0);
            this.linkLabelFirmwareNotification.Name = "linkLabelFirmwareNotification";
            this.linkLabelFirmwareNotification.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.linkLabelFirmwareNotification.Size = new System.Drawing.Size(339, 25);
            this.linkLabelFirmwareNotification.TabIndex = 2;
            this.linkLabelFirmwareNotification.TabStop = true;
            this.linkLabelFirmwareNotification.Text = "Firmware update version {0} is available";
            this.linkLabelFirmwareNotification.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelFirmwareNotification.Visible = false;
            this.linkLabelFirmwareNotification.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFirmwareNotification_LinkClicked);
            // 
            // linkLabelSoftwareNotification
            // 
            this.linkLabelSoftwareNotification.AutoSize = true;
            this.linkLabelSoftwareNotification.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabelSoftwareNotification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelSoftwareNotification.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabelSoftwareNotification.LinkColor = System.Drawing.Color.White;
            this.linkLabelSoftwareNotification.Location = new System.Drawing.Point(24, 0);
            this.linkLabelSoftwareNotification.Margin = new System.Windows.Forms.Padding(0);
            this.linkLabelSoftwareNotification.Name = "linkLabelSoftwareNotification";
            this.linkLabelSoftwareNotification.Size = new System.Drawing.Size(339, 25);
            this.linkLabelSoftwareNotification.TabIndex = 0;
            this.linkLabelSoftwareNotification.TabStop = true;
            this.linkLabelSoftwareNotification.Text = "A new SmartPrep software version {0} is available";
            this.linkLabelSoftwareNotification.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelSoftwareNotification.Visible = false;
            this.linkLabelSoftwareNotification.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSoftwareNotification_LinkClicked);
            // 
            // pbSoftwareIcon
            // 
            this.pbSoftwareIcon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSoftwareIcon.BackgroundImage = global::SmartPrep.Properties.Resources.alert;
            this.pbSoftwareIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbSoftwareIcon.Location = new System.Drawing.Point(10, 0);
            this.pbSoftwareIcon.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pbSoftwareIcon.Name = "pbSoftwareIcon";
            this.pbSoftwareIcon.Size = new System.Drawing.Size(14, 25);
            this.pbSoftwareIcon.TabIndex = 1;
            this.pbSoftwareIcon.TabStop = false;
            this.pbSoftwareIcon.Visible = false;
            // 
            // UpdateNotificationBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UpdateNotificationBar";
            this.Size = new System.Drawing.Size(363, 50);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbFirmwareIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSoftwareIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
