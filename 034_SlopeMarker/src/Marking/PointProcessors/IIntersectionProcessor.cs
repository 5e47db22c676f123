/*
 * Declares a disposable processor that is set up with a slope section and then receives results
 * one at a time.
 */
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Services;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.PointProcessors
{
    internal interface IIntersectionProcessor : IDisposable
    {
        void Initialize(SlopeSection section);

        void AddResult(Result result);
    }
}
