/*
 * Drags a set of entities with the mouse. Sampler reads each cursor point and stores it as
 * CurrentMousePosition, then WorldDraw moves every entity by the offset since the previous draw
 * and draws it. Because the entities themselves are transformed, they end up at the last drawn
 * point. They must be open in a live transaction, since each one is upgraded to write before it
 * moves.
 */
using System.Collections.Generic;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CadPlugin.LinetypeToolbars
{
    internal class EntityJigger : DrawJig
    {
        public virtual Point3d LastMousePosition { get; private set; }
        public virtual Point3d CurrentMousePosition { get; private set; }

        private IEnumerable<Entity> entities { get; set; }

        public Matrix3d UCS { get; private set; }

        protected IEnumerable<Entity> entitiesCollection = null;

        public EntityJigger(IEnumerable<Entity> entities, Point3d startPoint, Matrix3d ucs)
        {
            this.LastMousePosition = (startPoint);
            this.entitiesCollection = entities;
            this.UCS = ucs;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            var geometry = draw.Geometry;

            if (geometry != null)
            {
                geometry.PushModelTransform(Matrix3d.Identity);

                // Only the offset since the previous draw is applied, and LastMousePosition
                // advances at once; e.g. going from (0,0,0) to (5,2,0) shifts the entities by
                // (5,2,0), and a second draw at (5,2,0) shifts them by zero.
                var vectorMoving = LastMousePosition.GetVectorTo(CurrentMousePosition);
                LastMousePosition = CurrentMousePosition;
                var transforamtion = Matrix3d.Displacement(vectorMoving);

                foreach (var entity in entitiesCollection)
                {
                    if (!entity.IsWriteEnabled) entity.UpgradeOpen();
                    entity.TransformBy(transforamtion);
                    geometry.Draw(entity);
                }

                geometry.PopModelTransform();
            }

            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigOpts = new JigPromptPointOptions("\n");
            jigOpts.UseBasePoint = false;
            jigOpts.UserInputControls = UserInputControls.GovernedByOrthoMode |
                UserInputControls.GovernedByUCSDetect |
                UserInputControls.Accept3dCoordinates |
                UserInputControls.NullResponseAccepted;

            PromptPointResult pr = prompts.AcquirePoint(jigOpts);
            if (pr.Status == PromptStatus.Cancel || pr.Status == PromptStatus.Error)
                return SamplerStatus.Cancel;

            Point3d p = pr.Value.TransformBy(UCS.Inverse());

            // An unchanged point returns NoChange so the host skips a redraw; a changed one is
            // stored for the next WorldDraw.
            if (pr.Value.Equals(CurrentMousePosition))
            {
                return SamplerStatus.NoChange;
            }
            else
            {
                CurrentMousePosition = pr.Value;
                return SamplerStatus.OK;
            }
        }
    }
}
