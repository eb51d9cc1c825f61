using System.Windows.Forms;

namespace SmartPrep.Components
{
    /// <summary>
    /// A combo box that offers its items as a fixed list.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        public ComboBoxEx()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
