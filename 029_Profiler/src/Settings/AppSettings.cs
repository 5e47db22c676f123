/*
 * Holds global application settings in static properties: draw styles, recent-file lists, default
 * folders, level numbers, name prefixes, a polyline-name-to-level table and display formatting.
 * The static constructor runs readFromRegistry, which assigns fixed defaults, so every property
 * has a value before first use. Number parsing and formatting use the invariant culture, so
 * decimals always use a point whatever the system culture.
 */
using Format066Holder;
using Profiler.Construction;
using Profiler.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;


namespace Profiler.Settings
{
    public class AppSettings
    {
        public static Font TreeViewMonospaceFont = new Font("Courier New", 10f);
        public static Font TreeViewNormalFont = new Font("Microsoft Sans Serif", 8.25f);
        /// <summary>
        /// Lazily built table of zero strings, indexed by the number of decimal places.
        /// </summary>
        private static String[] ZerroesArrays = null;

        static AppSettings()
        {
            readFromRegistry();
        }

        public static IStyle Arc { get; set; }
        public static IStyle Line { get; set; }
        public static IStyle Point { get; set; }
        public static IStyle Polyline { get; set; }
        public static IStyle Selected { get; set; }
        public static IStyle LevelLineDraw { get; set; }
        public static PointDrawStyle PointDraw { get; set; }
        public static double PointDrawLenght { get; set; }
        public static List<string> Recent066Files { get; set; }
        public static List<string> RecentProjectDirectories { get; set; }
        public static List<string> RecentConstructionLoad { get; private set; }
        /// <summary>
        /// Keeps the list in most-recent-last order with no duplicates: an existing path is removed
        /// and appended again, so [a, b, c] plus b gives [a, c, b]. The list is created on first
        /// use and has no length cap.
        /// </summary>
        public static void AddConstructionFileLoaded(string fullFilePath)
        {
            if (RecentConstructionLoad == null)
                RecentConstructionLoad = new List<string>();
            int whichFileIndex = -1;
            for (int i = 0; i < RecentConstructionLoad.Count; i++)
            {
                if (RecentConstructionLoad[i] == fullFilePath)
                {
                    whichFileIndex = i;
                    break;
                }
            }
            if (whichFileIndex > -1)
                RecentConstructionLoad.RemoveAt(whichFileIndex);
            RecentConstructionLoad.Add(fullFilePath);
        }
        /// <summary>
        /// Same most-recent-last rule as the load list, applied to saved files.
        /// </summary>
        public static void AddConstructionFileSave(string fullFilePath)
        {
            if (RecentConstructionSave == null)
                RecentConstructionSave = new List<string>();
            int whichFileIndex = -1;
            for (int i = 0; i < RecentConstructionSave.Count; i++)
            {
                if (RecentConstructionSave[i] == fullFilePath)
                {
                    whichFileIndex = i;
                    break;
                }
            }
            if (whichFileIndex > -1)
                RecentConstructionSave.RemoveAt(whichFileIndex);
            RecentConstructionSave.Add(fullFilePath);
        }
        public static string LastCutCut { get; set; }
        public static string LastCutFill { get; set; }
        public static string LastFillCut { get; set; }
        public static string LastFillFill { get; set; }
        public static string DefaultConstructionFolder { get; set; }
        public static string DefaultProjectFolder { get; set; }
        public static string Default066Folder { get; set; }
        public static Languages SelectedLanguage { get; set; }
        public static int LenghtOfPointLines { get; set; }
        public static Levelline CrownOfTheRoadDefaultPoints { get; set; }
        public static int GroundlevelDefaultLevel { get; set; }
        public static int HumuslineDefaultLevel { get; set; }
        public static int CrownOfTheRoadDefaultLevel { get; set; }
        public static List<string> RecentConstructionSave { get; set; }
        public static List<string> ListOfStartUpCNSFiles { get; set; }
        public static Languages AvailableLanguages { get; set; }
        public static bool DrawBackGroundMMGrid { get; set; }
        public static string LeftPrefix { get; set; }
        public static string RightPrefix { get; set; }
        public static string MiddlePrefix { get; set; }
        public static bool ApplyPrefix { get; set; }
        /// <summary>
        /// Read by FormatDoubleForDisplay, which supports values 0 through 5.
        /// </summary>
        public static int NumberOfDecimalPlaces { get; set; }
        public static Dictionary<string, int> PolylineNamesAndLevellinePairs { get; set; }
        public static Size LastMainWindowSize { get; set; }
        public static int LastSplitterValue { get; set; }
        private static void readFromRegistry()
        {
            int textSize = 12;
            // Outline styles share black, width 1 and text size 12; the selection style stands out
            // in red with width 2 and text size 10.
            Point = new StyleBase(Color.Black, 1, Color.Black, textSize);
            Line = new StyleBase(Color.Black, 1, Color.Black, textSize);
            Arc = new StyleBase(Color.Black, 1, Color.Black, textSize);
            Polyline = new StyleBase(Color.Black, 1, Color.Black, textSize);
            Selected = new StyleBase(Color.Red, 2, Color.Red, 10);
            PointDraw = PointDrawStyle.X;
            Recent066Files = new List<string>();
            RecentConstructionLoad = new List<string>();
            RecentConstructionSave = new List<string>();
            RecentProjectDirectories = new List<string>();
            LastCutCut = "";
            LastCutFill = "";
            LastFillCut = "";
            LastFillFill = "";
            // Default folders are the profiler documents directory plus a subfolder and a trailing
            // backslash, ready for appending file names.
            var profilerDirectory = GlobalConfig.DirectoryManager.Instance.DocumentsProfilerDir;
            DefaultConstructionFolder = profilerDirectory+ @"\test construction\";
            DefaultProjectFolder = profilerDirectory+@"\ProFiler Projekte\";
            Default066Folder = profilerDirectory + @"\test 066\";
            SelectedLanguage = Languages.English;
            // Default crown levelline runs through the L, A and R points from DefaultValues.
            List<Point2D> pointsA = new List<Point2D> { DefaultValues.PointL, DefaultValues.PointA, DefaultValues.PointR };
            CrownOfTheRoadDefaultPoints = new Levelline(10, "Default", pointsA);
            // The polyline table below starts at 21, above these default levels 10, 20 and 30.
            CrownOfTheRoadDefaultLevel = 20;
            GroundlevelDefaultLevel = 10;
            HumuslineDefaultLevel = 30;

            RecentConstructionLoad = new List<string>();
            RecentConstructionSave = new List<string>();
            ListOfStartUpCNSFiles = new List<string>();
            LevelLineDraw = new StyleBase( Color.Black, 1, Color.Black, 10);
            PointDrawLenght = 4.0;
            // Prefixes come from BasicObjectsNames ("-", "+", "#"), characters that
            // ForbiddenCharactersAndStrings rejects in user names.
            LeftPrefix = BasicObjectsNames.LeftPrefix;
            RightPrefix = BasicObjectsNames.RightPrefix;
            MiddlePrefix = BasicObjectsNames.MiddlePrefix;
            ApplyPrefix = false;
            DrawBackGroundMMGrid = true;
            NumberOfDecimalPlaces = 2;
            LastMainWindowSize = new Size(1316, 738);
            LastSplitterValue = 471;
            PolylineNamesAndLevellinePairs = new Dictionary<string, int>();
            // Each polyline name gets the next level number, so the fourteen names take 21 through
            // 34 in listed order; Add throws on a duplicate name.
            int i = 21;
            PolylineNamesAndLevellinePairs.Add("Asphaltdecke", i++);
            PolylineNamesAndLevellinePairs.Add("Betondecke", i++);
            PolylineNamesAndLevellinePairs.Add("Pflasterdecke", i++);
            PolylineNamesAndLevellinePairs.Add("Plattenbelag", i++);
            PolylineNamesAndLevellinePairs.Add("Tragdeckschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Frostschutzschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Schottertragschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Kiestragschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Verfestigung", i++);
            PolylineNamesAndLevellinePairs.Add("Verfestigung mit hydraulischem Bindemittel", i++);
            PolylineNamesAndLevellinePairs.Add("Hydraulisch Gebunde Tragschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Betontragschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Dränbetontragschicht", i++);
            PolylineNamesAndLevellinePairs.Add("Asphaltragschicht", i++);

        }

        private static void writeToRegistry()
        {
        }


        public static void Dispose()
        {
            writeToRegistry();
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, so "1.5" succeeds while "1,5"
        /// fails; on failure value becomes 0 and false is returned.
        /// </summary>
        public static bool CheckDoubleFromString(string s,ref double value)
        {
            double result;
            bool isPoint = double.TryParse(s,NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            value = result;
            return isPoint;
        }
        /// <summary>
        /// Same parsing, but bad text throws FormatException and null throws ArgumentNullException.
        /// </summary>
        public static double GetDoubleFromString(string s)
        {
            double result = double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            return result;
        }
        /// <summary>
        /// Builds a format of "0." plus NumberOfDecimalPlaces zeros, so 2 gives "0.00" and 3.14159
        /// shows as "3.14"; the zero table allows 0 to 5 places, and other values throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static string FormatDoubleForDisplay(double d)
        {
            if(ZerroesArrays == null)
                ZerroesArrays = new string[] {"","0","00","000","0000","00000"};
            string format = "0."+ZerroesArrays[NumberOfDecimalPlaces];
            return d.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
