using System.Windows.Forms;
namespace SmartPrep.Library
{
    //object Manipulation Events;
    public delegate void onObjectSelected(ThreeDModel selModel);
    /// <summary>
    /// Raised when a model is moved, carrying the offset along each axis.
    /// </summary>
    public delegate void onObjectMoved(float dx, float dy);
}
