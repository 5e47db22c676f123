/*
 * Declares a disposable processor that takes results one by one through a single point-adding
 * call.
 */
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Services;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.PointProcessors
{
    internal interface ILineAdjustProcessor : IDisposable
    {
        void AddPoint(Result result);
    }
}
