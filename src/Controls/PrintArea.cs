namespace SmartPrep.Controls
{
    /// <summary>
    /// The print volume of the chosen printer type: as wide, as deep and as high as its model
    /// number in millimetres.
    /// </summary>
    public static class PrintArea
    {
        public static float PrintAreaWidth
        {
            get { return float.Parse(Configuration.PRINTERTYPE); }
        }

        public static float PrintAreaDepth
        {
            get { return float.Parse(Configuration.PRINTERTYPE); }
        }

        public static float PrintAreaHeight
        {
            get { return float.Parse(Configuration.PRINTERTYPE); }
        }

        /// <summary>
        /// True inside the print volume; with a brim the point must also stay margin mm clear of
        /// the bed's edges.
        /// </summary>
        public static bool PointInside(float x, float y, float z, float margin)
        {
            if (Main.main.advanceSetting.cbModelBase.SelectedItem.ToString() != "Brim")
                margin = 0;
            return x >= margin && x <= PrintAreaWidth - margin &&
                   y >= margin && y <= PrintAreaDepth - margin &&
                   z >= -0.001f && z <= PrintAreaHeight;
        }
    }
}
