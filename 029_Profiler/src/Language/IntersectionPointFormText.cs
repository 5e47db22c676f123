/*
 * Static captions for the intersection point dialog with English defaults; the language file keys
 * them under IntersectionPointText, the class name the loader reads.
 */
namespace Profiler.Language
{
    public class IntersectionPointErrorMessages : ErrorMessagesBase
    {
        
    }

    public class IntersectionPointText : TextBase
    {
        static public string AddIntersection = "Add intersection point",
        EditIntersection = "Edit intersection point",
        Name = "Name",
        Side = "Side",
        Left = "Left",
        Right = "Right",
        FirstLine = "First line",
        SecondLine = "Second line",
        Add = "Add",
        Edit = "Edit",
        Cancel = "Cancel";
        public virtual IntersectionPointErrorMessages ErrorMessages { get; set; }
    }
}
