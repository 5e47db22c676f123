/*
 * Highlight overrule that reports highlight changes through two events. Highlight passes non-hatch
 * entities to the base highlighting and skips it for hatches, then raises Highlighted with the
 * entity id and whether the entity was a hatch. Unhighlight always runs the base behaviour first
 * and then raises Unhighlighted with the entity id.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using _draviTix.Models.DrawingData;
using Document = Bricscad.ApplicationServices.Document;
using Line = Teigha.DatabaseServices.Line;



namespace _draviTix.Models
{
    internal class ParcelHighlightOverrule : HighlightOverrule, IHighlightManager
    {
        private Document doc => Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        private ObjectId hatchId;
        private ObjectId polylineId;

        private bool currentlyHighlight = false;
        private bool currentlyUnhighlight = false;
        public event System.Action<HighlightEventArgs> Highlighted;
        public event System.Action<ObjectId> Unhighlighted;

        public ParcelHighlightOverrule() : base()
        {
        }

        private class ParcelGroup
        {
            public ObjectId PolylineId { get; set; }
            public ObjectId TextId { get; set; }
            public ObjectId HatchId { get; set; }
        }
        /// <summary>
        /// Hatches get no base highlight at all, so any visible effect for them must come from
        /// Highlighted subscribers. The event fires for every entity, after the base call when one
        /// is made.
        /// </summary>
        public override void Highlight(Entity entity, FullSubentityPath subId, bool highlightAll)
        {          
            var isHatch = true;
            if (!(entity is Hatch entityAsHatch))
            {
                base.Highlight(entity, subId, highlightAll);
                isHatch = false;
            }

            Highlighted?.Invoke(new HighlightEventArgs(entity.Id, isHatch));
        }

        /// <summary>
        /// Unlike Highlight, the base call runs for hatches too, so unhighlighting needs no type
        /// check.
        /// </summary>
        public override void Unhighlight(Entity entity, FullSubentityPath subId, bool highlightAll)
        {
            base.Unhighlight(entity, subId, highlightAll);
            Unhighlighted?.Invoke(entity.ObjectId);
        }
    }
}
