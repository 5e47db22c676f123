/*
 * Holds every caption of the main window as a static string with an English default, grouped by
 * the tab or control area it belongs to. LanguageLoader.LoadLanguageFile overwrites each one from
 * the element named after the field under MainFormText. Renaming a field therefore detaches it
 * from its translation, and the English default shows instead. Several fields share a default
 * text, such as Draw or Name, yet each is its own key and can be translated differently.
 */
using System;

namespace Profiler.Language
{
    public class MainFormText
    {




        /// <summary>
        /// The shown loader reads none of these instance references; it works only on the static
        /// strings below.
        /// </summary>
        public virtual MainFormInfoMessages MainFormInfoMessages { get; set; }

        public virtual MainFormErrorMessages MainFormErrorMessages { get; set; }

        public virtual Language Language { get; set; }


        /// <summary>
        /// The program title is translated like any other caption when the file has a ProgramName
        /// entry.
        /// </summary>
        public static string ProgramName = "Profiler";

        public static string RBSelectionStation = "Selection";
        public static string RBSingleStation = "Single - Station";
        public static string RBMasterStation = "Master - Station";



        public static string LSelectionName = "Name";
        public static string BNewSelection = "New";

        public static string DGVFromStation = "From";
        public static string DGVToStation = "To";


        /// <summary>
        /// Captions for the Levellines tab, including its grid columns and the import and export
        /// controls.
        /// </summary>
        public static string TabLevellines = "Levellines";
        public static string DGVLevellineName = "Name";
        public static string DGVLevellineLevel = "Level";
        public static string DGVLevellineNumber = "No";
        public static string DGVLevellinePoint1 = "Point 1";
        public static string DGVLevellinePoint2 = "Point 2";
        public static string DGVLevellinePoint3 = "Point 3";
        public static string DGVLevellinePoint4 = "Point 4";
        public static string GBGroundlevel = "Groundlevel";
        public static string GBCrownOfTheRoad = "Crown of the road";
        public static string GBHumusLine = "Humusline";
        public static string CBDraw = "Draw";
        public static string BLoad66File = "Import";
        public static string BExport66File = "Export";
        public static string RBExportLevels66 = "By Levels";
        public static string RBExportStations66 = "By Stations";
        public static string GB66Export = "066";
        public static string LExport = "Export Levelline";
        public static string LDrawLevelline = "Draw Levelline";
        public static string CBNothingSelected = "None";
        public static string LOffset = "Offset:";
        public static string BCreateHumus = "Humus";


        /// <summary>
        /// Tab header; each tab below starts with its Tab field, followed by its own grid and
        /// button captions.
        /// </summary>
        public static string TabConstruction = "Construction";


        public static string TabPoints = "Points";
        public static string DGVNumber = "No";
        public static string DGVPrefix = "Prefix";
        public static string DGVName = "Name";
        public static string DGVAxisName = "Axis";
        public static string DGVFromPoint = "From";
        public static string DGVSide = "Side";
        /// <summary>
        /// Keys are matched to the language file by exact name, so DGVLenghtTF must appear there
        /// spelled as here.
        /// </summary>
        public static string DGVLenghtTF = "Lenght F/T";
        public static string DGVParameter = "Parameter";
        public static string DGVValueTF = "Value F/T";
        public static string DGVParameterType = "Parameter type";
        public static string DGVCondition = "Condition";
        public static string DGVDraw = "Draw";
        public static string DGVLabel = "Label";
        public static string BAdd = "Add";
        public static string BEdit = "Edit";
        public static string BDelete = "Delete";
        public static string BAddMiddlePoint = "Add center point";
        public static string BDeleteAll = "Delete all";


        public static string TabLines = "Lines";
        public static string DGVToPoint = "To";
        public static string DGVLenght = "Lenght";
        public static string DGVAngle = "Angle";


        public static string TabArcs = "Arcs";
        public static string DGVNumberOfPoints = "Points Nr";
        public static string BDuplicateArc = "Duplicate";


        public static string TabPolylines = "Polylines";
        public static string DGVTerrainLevel = "Level";
        public static string DGVPolylineObjects = "Objects in polyline";
        public static string BApplyPolyline = "Apply selected";
        public static string BApplyAllPolylines = "Apply all";


        public static string TabConditions = "Conditions";
        public static string DGVOperation = "Operation";
        public static string BStationsWithCondition = "Select stations with condition";
        /// <summary>
        /// XML element names are case-sensitive, so the language file must use
        /// BstationsConditionTrue with exactly this casing.
        /// </summary>
        public static string BstationsConditionTrue = "Stations TRUE";
        public static string BStationsConditionFalse = "Stations FALSE";


        public static string TabIntersection = "Intersection";
        public static string DGVFirstLine = "First line";
        public static string DGVSecondLine = "Second line";
        public static string GBSelection = "Selection";
        public static string BStationsWithNoIntersectionPoint = "No Intersection Point";
        public static string BStationsWithAlternativePoint = "Alternative Point";
        public static string BIntersectionPointApply = "Apply selected";
        public static string BIntersectionPointsAllApply = "Apply all";


        /// <summary>
        /// Buttons for saving and loading constructions and for cut and fill, followed by the menu
        /// captions.
        /// </summary>
        public static string BSaveConstruction = "Save construction";
        public static string BLoadConstruction = "Load construction";
        public static string BLoadedCnsFiles = "Loaded cns files";
        public static string BCutAndFill = "Cut and fill";
        public static string MenuItem0 = "File";
        public static string MenuItem1 = "Settings";
        public static string MenuItem2 = "Help";
        public static string MenuItem20 = "About";
        public static string MenuItem21 = "Contact";

        public static string LShow = "Show";
        public static string RBBothSide = "Both sides";
        public static string RBLeftSide = "Left side";
        public static string RBRightSide = "Right side";
        public static string LLabels = "Labels";
        public static string CBAll = "All";
        public static string CBPoints = "Points";
        public static string CBLines = "Lines";
        public static string CBArcs = "Arcs";
        public static string CBPolylines = "Polylines";
        public static string LDraw = "Draw";
    }
}
