/*
 * An action whose Execute always throws NotSupportedException.
 */
namespace Profiler.Actions
{
    public class ActionCutAndFill : Action
    {
        public override void Execute()
        {
            throw new NotSupportedException();
        }
    }
}
