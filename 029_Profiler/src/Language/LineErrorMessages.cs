/*
 * Line dialog error text; PointsSame is a property, so the field-based loader does not fill it.
 */
namespace Profiler.Language
{
    public class LineErrorMessages : ErrorMessagesBase
    {
        public virtual string PointsSame { get; set; }
    }
}
