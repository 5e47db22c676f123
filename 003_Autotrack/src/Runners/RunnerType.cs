/*
 * The three kinds of runner: mouse, drive and path.
 */
using Autotrack.Models.Standards;

namespace Autotrack.Runners;

public enum RunnerType
{
    Mouse,
    Drive,
    Path
}
