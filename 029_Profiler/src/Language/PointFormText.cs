/*
 * Supplies the point form's English labels as public static strings and carries point error
 * messages as settable properties. The error class extends the shared error message base.
 */
namespace Profiler.Language
{
    public class PointErrorMessages : ErrorMessagesBase
    {
        /// <summary>
        /// LenghtValue, SlopeSamePoints and LenghtAndDeltaLessThanZero are settable message strings
        /// and stay null until assigned.
        /// </summary>
        public virtual string LenghtValue { get; set; }
        public virtual string SlopeSamePoints { get; set; }
        public virtual string LenghtAndDeltaLessThanZero { get; set; }
    }

    public class PointFormText
    {
        /// <summary>
        /// Holds the point form's error messages; null until assigned.
        /// </summary>
        public virtual PointErrorMessages NewPoint { get; set; }

        public virtual Language Language { get; set; }


        /// <summary>
        /// The static fields are public and not readonly: assigning one changes the label for every
        /// reader in the process, independent of the Language property.
        /// </summary>
        public static string AddPoint = "New Point";
        public static string EditPoint = "Edit Point";
        public static string EditMiddlePoint = "Edit middle Point";

        public static string Point = "Point";
        public static string Name = "Name";
        public static string Side = "Side";
        public static string Left = "Left";
        public static string Right = "Right";
        public static string Prefix = "Prefix";
        public static string FromPoint = "From Point";
        public static string Parameters = "Construction Parameters";
        /// <summary>
        /// OneN and NOne hold ratio labels, and Degrees and Percent hold unit symbols, each shown
        /// exactly as written.
        /// </summary>
        public static string OneN = "1:N";
        public static string NOne = "N:1";
        public static string Degrees = "°";
        public static string Percent = "%";
        public static string Value = "Value";
        public static string Lenght = "Lenght";

        public static string SlopePoints = "Slope Points";
        public static string SlopeLine = "Slope Line";
        public static string From = "From ";
        public static string To = "To";
        public static string Delta = "Delta";
        public static string UseDeltaHorizontal = "Use delta horizontaly";
        public static string SlopeLenght = "Slope Lenght";

        public static string Condition = "Conditions Parameters";
        public static string ConditionName = "Condition";

        public static string Apply = "Apply";
        /// <summary>
        /// Add shows "OK" rather than "Add".
        /// </summary>
        public static string Add = "OK";
        public static string Edit = "Edit";
        public static string Cancel = "Cancel";


    }
}
