/*
 * Builds a one-row control with a label and a fixed-list combo box holding every Cura.ModelBase
 * value. Other code reads the selected item and reacts when the selection changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SmartPrep.Components
{
    /// <summary>
    /// Print settings beside the workspace: the model base.
    /// </summary>
    public class AdvanceSetting : UserControl
    {
        public ComboBoxEx cbModelBase = new ComboBoxEx();

        public AdvanceSetting()
        {
            Label lbModelBase = new Label() { Text = "Model base", ForeColor = Color.White, Location = new Point(5, 8), AutoSize = true };
            cbModelBase.Location = new Point(90, 5);
            foreach (object modelBase in Enum.GetValues(typeof(Cura.ModelBase)))
                cbModelBase.Items.Add(modelBase);
            // Index 0 is the enum's first value, so an item is selected before anything reads it,
            // such as PrintArea.PointInside.
            cbModelBase.SelectedIndex = 0;
            Controls.Add(lbModelBase);
            Controls.Add(cbModelBase);
            Height = 35;
        }
    }
}
