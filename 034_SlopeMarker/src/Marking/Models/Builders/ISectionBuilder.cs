/*
 * Declares how two curves are turned into a list of slope sections within a transaction wrapper,
 * with the polyline section type given as a type argument.
 */
using SlopeMarker.Marking.Models.PlSections.Core;

using Teigha.DatabaseServices;

namespace SlopeMarker.Marking.Models.Builders
{
    internal interface ISectionBuilder
    {
        List<SlopeSection> CreateSections<T>(TransactionWrapper tw, Curve pl1, Curve pl2) where T : PlSection;
    }
}
