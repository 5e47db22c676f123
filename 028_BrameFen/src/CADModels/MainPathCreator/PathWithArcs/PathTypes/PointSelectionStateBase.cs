/*
 * Base for point-selection states. Each subclass fixes State, while both rule managers and the
 * PointUpdated callback are plain settable properties. The protected constructor allows only
 * subclasses.
 */
using BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;
namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    public abstract class PointSelectionStateBase
    {
        public abstract PointSelectionState State { get; }
        public RuleManager UserRules { get; set; }
        public RuleManager PathRules { get; set; }
        public Action<PointTypeChangedEventArgs> PointUpdated { get; set; }
        protected PointSelectionStateBase() { }
    }
}
