/*
 * Provides the polyline form's English labels as public static strings, plus a settable error
 * message object on a TextBase-derived class.
 */
using System;

namespace Profiler.Language
{
    public class PolylineErrorMessages : ErrorMessagesBase
    {
        /// <summary>
        /// NoObjects and OnlyOneObject are settable message strings, null until assigned.
        /// </summary>
        public virtual string NoObjects { get; set; }
        public virtual string OnlyOneObject { get; set; }
    }

    public class PolylineFormText : TextBase
    {
        public virtual PolylineErrorMessages PolylineErrorMessages { get; set; }

        public static string AddPolyline = "Add polyline";
        public static string EditPolyline = "Edit polyline";

        //common
        public static string Name = "Name";

        //configurations
        public static string Levelline = "Levelline";
        /// <summary>
        /// These fields are separate from PointFormText's fields of the same names, so changing one
        /// leaves the other as it was.
        /// </summary>
        public static string LabelInsert = "INSERT";

        //polyline objects
        public static string PointName = "Point name";
        public static string Side = "Side";
        public static string LineName = "Line name";
        public static string ArcName = "Arc name";
        public static string Type = "Type";


        public static string Insert = "Insert";
        public static string Add = "Add";
        public static string Edit = "Edit";
        public static string Cancel = "Cancel";

    }
}
