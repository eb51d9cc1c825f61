using System;
using System.IO;

namespace SmartPrep.Library
{
    public static class Helper
    {
        /// <summary>
        /// The user's application-data folder for SmartPrep, ending with a separator.
        /// </summary>
        public static string GetAppDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SmartPrep") + Path.DirectorySeparatorChar;
        }
    }
}
