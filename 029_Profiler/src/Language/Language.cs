/*
 * Groups the text holders of every form: static properties for the main form, main menu and point
 * form, and instance properties for each dialog's text class. The captions themselves live in
 * static fields of those classes, so the loader fills them without going through these references.
 */
using Profiler.Enums;

namespace Profiler.Language
{
    public class Language
    {
        public static MainFormText MainForm { get; set; }
        public static MainMenuText MainMenu { get; set; }
        public static PointFormText PointForm { get; set; }


        public virtual MainFormText Mainform { get; set; }
        public virtual MainMenuText MainMenuText { get; set; }
        public virtual PointFormText NewPointText { get; set; }
        public virtual LineFormText LineFormText { get; set; }
        public virtual ArcFormText ArcFormText { get; set; }
        public virtual CutAndFillFormText CutAndFillFormText { get; set; }
        public virtual ConditionText ConditionText { get; set; }
        public virtual IntersectionPointText IntersectionPointText { get; set; }
        public virtual PolylineFormText PolylineFormText { get; set; }
        public virtual AxisPointFormText AxisPointFormText { get; set; }
        public virtual SelectionFormText SelectionText { get; set; }
    }
}
