/*
 * Static English captions for the line dialog, replaceable by the loader under LineFormText; error
 * texts hang off LineErrorMessages.
 */
namespace Profiler.Language
{
    public class LineFormText : TextBase
    {
        static public string
            AddLine = "Add line",
            Name = "Name",
            Side = "Side",
            Left = "Left",
            Right = "Right",
            StartPoint = "Start point",
            EndPoint = "EndPoint",
            Add = "Add",
            Cancel = "Cancel";

        public virtual LineErrorMessages LineErrorMessages { get; set; }
    }
}
