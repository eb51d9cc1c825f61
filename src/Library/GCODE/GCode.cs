using System.Globalization;

namespace SmartPrep.Library.GCODE
{
    public class GCode
    {
        /// <summary>
        /// Numbers in G-code and in model files use a point for decimals, whatever the culture.
        /// </summary>
        public static NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;
    }
}
