/*
 * Holds the mouse, manual and path runners and tracks which one is current, starting with the path
 * runner. Switch changes the current runner and RunCurrent starts it.
 */
using Autotrack.Runners.ManualRunners;
using Autotrack.Runners.MouseFollowRunners;

namespace Autotrack.Runners
{
    public class VehicleRunner
    {
        public MouseFollowRunner Mouse { get; }
        public ManualRunner Drive { get; }
        public PathRunner Path { get; }

        public IRunner CurrentRunner { get; private set; }
        public RunnerType CurrentRunnerType { get; private set; } = RunnerType.Path;

        public VehicleRunner(MouseFollowRunner mouse, ManualRunner drive, PathRunner path)
        {
            Mouse = mouse;
            Drive = drive;
            Path = path;
            CurrentRunner = path;
        }

        public void Switch(RunnerType t)
        {
            // Asking for the current type does nothing. A value not handled by the switch leaves
            // both properties unchanged.
            if (CurrentRunnerType == t)
                return;
            switch (t)
            {
                case RunnerType.Mouse:
                    CurrentRunnerType = RunnerType.Mouse;
                    CurrentRunner = Mouse;
                    break;
                case RunnerType.Drive:
                    CurrentRunnerType = RunnerType.Drive;
                    CurrentRunner = Drive;
                    break;
                case RunnerType.Path:
                    CurrentRunnerType = RunnerType.Path;
                    CurrentRunner = Path;
                    break;
            }
        }

        public void RunCurrent()
        {
            // The task from Start is not awaited, so this returns as soon as Start first awaits.
            CurrentRunner.Start();
        }
    }
}
