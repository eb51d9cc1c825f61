using System.Windows.Forms;
using System.Management;


namespace SmartPrep.Cura
{
    /// <summary>
    /// Filament choices offered for printing; members are compared by name and numeric order.
    /// </summary>
    public enum FilamentList
    {
        PLA,
        PETG,
        PWOOD,
        DELUXE_SILK,
        GLOW_IN_THE_DARK,
        MULTICOLOUR_PL8025     
    }

    /// <summary>
    /// Print quality levels, declared from lowest to highest.
    /// </summary>
    public enum PrintQuality
    {
        Draft,
        Normal,
        High
    }

    /// <summary>
    /// Base adhesion option; None adds nothing under the model.
    /// </summary>
    public enum ModelBase
    {
        None,
        Brim
    }
}
