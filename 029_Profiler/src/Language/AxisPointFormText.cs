/*
 * Static captions for the axis point dialog, defaulting to English and replaceable by the loader;
 * its error holder adds nothing to ErrorMessagesBase.
 */
namespace Profiler.Language
{ 
    public class AxisPointErrorMessages : ErrorMessagesBase
    {
        
    }

    public class AxisPointFormText : TextBase
    {
        static public string AddPoint = "New point",
        EditPoint = "Edit point",
        Name = "Name",
        FromPoint = "From point",
        Lenght = "Lenght",
        Add = "Add",
        Cancel = "Cancel",
        Edit = "Edit",
        Angle = "Angle";

        public virtual AxisPointErrorMessages AxisPointErrorMessages { get; set; }
    }
}
