/*
 * Clears the selected station and records the action with a null ID.
 */
using Profiler.Construction;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionClearStation : Action
    {
        public override void Execute()
        {
            Selection.SelectedStation.Clear();
            Project.Instance.AddAction(this, null);
        }
    }
}
