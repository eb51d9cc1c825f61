using SmartPrep.Library;
using System.Windows.Forms;
using SmartPrep.Properties;

namespace SmartPrep.Components
{
    /// <summary>
    /// Names which transform a model controller edits: position, scale or rotation, in that
    /// declared order.
    /// </summary>
    public enum ModelControllerType
    {
        Position,Scale,Rotation
    }
}
