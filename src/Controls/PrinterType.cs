/*
 * Shows a borderless dialog that asks the user to pick a printer type from
 * Configuration.PrinterTypeList. The constructor applies the configured colours and fonts, then
 * binds the combo box so each entry's Value is displayed and its Key becomes the selected value.
 * Choosing an entry enables OK only when its key is nonzero. OK stores that key in
 * Configuration.PRINTERTYPE and hides the form, while Cancel ends the process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace SmartPrep.Controls
{
    public partial class PrinterType : Form
    {
        public PrinterType()
        {
            InitializeComponent();
            this.BackColor = ColorTranslator.FromHtml("#444444");
            btnPrinterTypeCancel.Cursor = Cursors.Hand;
            btnPrinterTypeCancel.ForeColor = ColorTranslator.FromHtml(Configuration.BtnTextColor);
            btnPrinterTypeCancel.BackColor = ColorTranslator.FromHtml(Configuration.BtnBackColor);
            btnPrinterTypeCancel.FlatStyle = FlatStyle.Flat;
            btnPrinterTypeCancel.FlatAppearance.BorderColor = ColorTranslator.FromHtml(Configuration.BtnBorderColor);
            btnPrinterTypeCancel.Font = new Font(Configuration.fontFamily, 14, FontStyle.Bold, GraphicsUnit.Pixel);
            btnPrinterTypeOK.Cursor = Cursors.Hand;
            btnPrinterTypeOK.ForeColor = ColorTranslator.FromHtml(Configuration.BtnTextColor);
            btnPrinterTypeOK.BackColor = ColorTranslator.FromHtml(Configuration.BtnBackColor);
            btnPrinterTypeOK.FlatStyle = FlatStyle.Flat;
            btnPrinterTypeOK.FlatAppearance.BorderColor = ColorTranslator.FromHtml(Configuration.BtnBorderColor);
            btnPrinterTypeOK.Font = new Font(Configuration.fontFamily, 14, FontStyle.Bold, GraphicsUnit.Pixel);
            cbPrinterType.DataSource = new BindingSource(Configuration.PrinterTypeList, null);
            cbPrinterType.DisplayMember = "Value";
            cbPrinterType.ValueMember = "Key";
            lbPrinterType.ForeColor = ColorTranslator.FromHtml(Configuration.TextColor);
        }

        private void btnPrinterTypeCancel_Click(object sender, EventArgs e)
        {
            // Terminates the entire process with exit code 0, not just this dialog.
            Environment.Exit(0);
        }

        private void btnPrinterTypeOK_Click(object sender, EventArgs e)
        {
            // Key 0 is not accepted as a choice, so OK does nothing then even if the button were
            // enabled; a key of 3 would be stored as "3".
            if (Convert.ToInt32(cbPrinterType.SelectedValue) != 0)
            {
                Configuration.PRINTERTYPE = cbPrinterType.SelectedValue.ToString();
                // Hides rather than closes, so the form object stays alive for whoever showed it.
                this.Hide();
            }
        }

        private void cbPrinterType_SelectedValueChanged(object sender, EventArgs e)
        {
            // Relies on every bound item being a KeyValuePair<int, string>; key 0 disables OK and
            // gives it the disabled back colour.
            int printerType = ((KeyValuePair<int, string>)cbPrinterType.SelectedItem).Key;
            if (printerType != 0)
            {
                btnPrinterTypeOK.ForeColor = ColorTranslator.FromHtml(Configuration.BtnTextColor);
                btnPrinterTypeOK.BackColor = ColorTranslator.FromHtml(Configuration.BtnBackColor);
                btnPrinterTypeOK.Enabled = true;
            }
            else
            {
                btnPrinterTypeOK.ForeColor = ColorTranslator.FromHtml(Configuration.BtnTextColor);
                btnPrinterTypeOK.BackColor = ColorTranslator.FromHtml(Configuration.BtnDisableBackColor);
                btnPrinterTypeOK.Enabled = false;
            }

        }
    }
}
