/*
 * Holds the arc dialog's captions as static string fields with English defaults.
 * LanguageLoader.LoadLanguageFile replaces them from the language file, under elements named after
 * the class and each field. LenghtPage and Lenght start out equal but are separate keys.
 */
namespace Profiler.Language
{
    /// <summary>
    /// These are instance fields, so the loader, which writes only static public strings, leaves
    /// them untouched.
    /// </summary>
    public class ArcErrorMessages : ErrorMessagesBase
    {
        public string NumberOfPoints;
        public string Radius;
        public string Angle;
        public string LenghtDepth;
    }

    public class ArcFormText : TextBase
    {
        static public string
            AddArc = "Add Arc",
            EditArc = "Edit Arc",

            Name = "Name",
            Prefix = "Prefix",
            FromPoint = "From point",
            NumberOfPoints = "Number of Points",
            Side = "Side",
            Left = "Left",
            Right = "Right",

            LenghtPage = "Lenght",
            Lenght = "Lenght",
            Depth = "Depth",

            AnglePage = "Angle",
            Radius = "Radius",
            StartAngle = "Start angle",
            EndAngle = "End angle",
            Add = "Add",
            Edit = "Edit",
            Cancel = "Cancel",
            IsAngleInverted = "Inverted";

        public ArcErrorMessages ArcErrorMessages;
        public Language Language;
    }
}
