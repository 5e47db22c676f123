/*
 * Move limiter contract: StartMove begins a move, and each PerformStep returns a boolean result.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
#nullable enable

namespace Autotrack.Runners.MouseFollowRunners;

public interface ITemporaryMoveLimiter
{
    void StartMove();

    bool PerformStep(double step);
}
