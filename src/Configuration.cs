/*
 * Holds app-wide settings as mutable public static fields, which are initialised once when the
 * class is first used. They cover runtime detection, file paths, the printer model list, the
 * serial baud rate, theme colours as HTML hex strings, per-material temperatures, and speed limits
 * with three speed presets. Other code reads these directly, for example UpdateNotificationBar
 * takes PrintButtonBackColor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SmartPrep
{
    public static class Configuration
    {
        /// <summary>
        /// Type.GetType returns null unless the Mono runtime type can be loaded, so this is true
        /// only when running on Mono.
        /// </summary>
        public static bool IsMono = (Type.GetType("Mono.Runtime") != null);

        /// <summary>
        /// The Profile folder sits next to the executing assembly and keeps a trailing backslash,
        /// so file names can be appended directly.
        /// </summary>
        public static string CURAPROFILEPATH = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Profile\";

        /// <summary>
        /// This is a string, while the PrinterTypeList keys are ints, so it must be converted
        /// before a lookup. "200" would match key 200.
        /// </summary>
        public static string PRINTERTYPE = "200";

        /// <summary>
        /// The keys are model numbers, and key 0 is a prompt entry rather than a printer.
        /// </summary>
        public static Dictionary<int, string> PrinterTypeList = new Dictionary<int, string>()
        {
            { 0, "Please select" },
            { 280, "ZalnoVan ModelSmart Pro 280" },
            { 200, "ZalnoVan ModelSmart Pro 200" }
        };

        public static int BAUDRATE = 115200;
        /// <summary>
        /// These strings go through ColorTranslator.FromHtml, which also takes the three-digit
        /// short form such as "#fff".
        /// </summary>
        public static string WindowBackColor = "#30323b";
        public static string WindowTitleColor = "#181818";
        public static string MainMenuBackColor = "#0095d5";
        public static string SecondaryMenuColor = "#259edb";
        public static string PrintButtonBackColor = "#6eb440";
        public static string SideBarBackColor = "#323232";
        public static string DailogBoxBackColor = "#4c4c4c";
        public static string TextColor = "#fff";
        public static string TabBackColor = "#515151";
        public static string SubTabBackColor = "#5d5d5d";
        public static string BtnBackColor = "#5A5A5A";
        public static string BtnTextColor = "#000";
        public static string BtnBorderColor = "#181818";
        public static string BtnDisableBackColor = "#eeeeee";
        public static FontFamily fontFamily = new FontFamily("Calibri");
        /// <summary>
        /// Each path calls GetAppDataPath again and appends a subfolder name with a trailing
        /// backslash straight onto the returned string.
        /// </summary>
        public static string AppPath = Library.Helper.GetAppDataPath();
        public static string AppPath_Files = Library.Helper.GetAppDataPath() + @"Files\";
        public static string AppPath_ModelLibrary = Library.Helper.GetAppDataPath() + @"ModelLibrary\";
        public static string AppPath_Updates = Library.Helper.GetAppDataPath() + @"Updates\"; 
        public static string _Path = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The Resources folder is appended to the application base directory.
        /// </summary>
        public static string _Path_Resources = _Path + @"Resources\";
        public static string StlFile = "temp.stl";
        public static string GCODEFileName = "temp";
        public static string GCODEFileExtension = "";
        /// <summary>
        /// The M suffix makes these decimal literals, so 0.4 and 1.75 are stored exactly.
        /// </summary>
        public static decimal NozzleDiameter = 0.4M;
        public static decimal FilamentDiameter = 1.75M;

        /// <summary>
        /// The bed temperatures pair by material with the filament temperatures below them.
        /// </summary>
        public static int BedTemperaturePLA = 70;
        public static int BedTemperaturePETG = 80;
        public static int BedTemperatureWood = 70;

        public static int FilamentTemperaturePLA = 205;
        public static int FilamentTemperaturePETG = 240;
        public static int FilamentTemperatureWood = 185;

        public static int FilamentTemperatureGLOW = 200;
        public static int FilamentTemperatureMULTI = 210;
        public static int FilamentTemperatureSILKHiRes = 215;

        public static int BedTemperatureABS  = 100;
        public static int FilamentTemperatureABS = 220;

        public static int Default_downSkinCount = 6;

        /// <summary>
        /// Each Min/Max pair bounds one speed. Every preset value below falls within its pair, for
        /// example Fast infill 64 lies within 30 to 80.
        /// </summary>
        public static int MinPrintSpeed = 20;
        public static int MaxPrintSpeed = 70;

        public static int MinInset0Speed = 20;
        public static int MaxInset0Speed = 50;

        public static int MinInfillSpeed = 30;
        public static int MaxInfillSpeed = 80;

        public static int MinInsetXSpeed = 20;
        public static int MaxInsetXSpeed = 60;

        /// <summary>
        /// The Fast, Normal and High presets differ only in PrintSpeed, at 60, 50 and 40. Their
        /// Inset0, Infill and InsetX values are the same in all three.
        /// </summary>
        public static int FastDefault_PrintSpeed = 60;
        public static int FastDefault_Inset0Speed = 32;
        public static int FastDefault_InfillSpeed = 64;
        public static int FastDefault_InsetXSpeed = 40;

        public static int NormalDefault_PrintSpeed = 50;
        public static int NormalDefault_Inset0Speed = 32;
        public static int NormalDefault_InfillSpeed = 64;
        public static int NormalDefault_InsetXSpeed = 40;

        public static int HighDefault_PrintSpeed = 40;
        public static int HighDefault_Inset0Speed = 32;
        public static int HighDefault_InfillSpeed = 64;
        public static int HighDefault_InsetXSpeed = 40;

        public static int HighUpSkinCount = 15;
        public static int MoveSpeed = 50;
        public static int UpSkinCount = 10;

    }
}
