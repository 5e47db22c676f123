/*
 * Static captions for the condition dialog with English defaults. The loader looks them up under
 * the class name, so the language file needs a ConditionText element, not one named after this
 * file.
 */
namespace Profiler.Language
{
    public class ConditionErrorMessages : ErrorMessagesBase
    {
        
    }

    public class ConditionText : TextBase
    {

        static public string 
            AddCondition = "Add condition",
            EditCondition = "Edit condition",
            Name = "Name",
            Side = "Side",
            Left = "Left",
            Right = "Right",
            Parameter = "Parameter",
            Point1 = "Point 1",
            Point2 = "Point 2",
            Operation = "Operation",
            Add = "Add",
            Edit = "Edit",
            Cancel = "Cancel";
        public virtual ConditionErrorMessages ConditionErrorMessages { get; set; }
    }
}
