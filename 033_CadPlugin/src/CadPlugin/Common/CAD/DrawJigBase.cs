/*
 * Base for jigs that drag geometry with the cursor. Sampler reads a point, maps it through the
 * inverse UCS matrix and stores it. WorldDraw then takes the displacement from CurrentPosition,
 * moves CurrentPosition to the new point, and passes that step to DrawEntities. The UCS stays
 * pushed as the model transform during that call. This relies on the jig sampling before each
 * draw.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CadPlugin.Common.CAD
{
    public abstract class DrawJigBase : DrawJig
    {
        protected Point3d startPosition { get; }
        /// <summary>
        /// Read from the active editor on every access, so a UCS change during the jig affects both
        /// sampling and drawing.
        /// </summary>
        public Matrix3d UCS => Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
        public Point3d CurrentPosition { get; private set; }


        private Point3d newPoint;

        public DrawJigBase(Point3d startPosition)
        {
            this.startPosition = startPosition;
            this.CurrentPosition = startPosition;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            WorldGeometry geometry = draw.Geometry;
            if (geometry != null)
            {
                geometry.PushModelTransform(UCS);

                // Example: previous (0,0,0) and new (5,2,0) give a step of (5,2,0). The next draw
                // at the same point then gives a zero step.
                Vector3d vector3d = CurrentPosition.GetVectorTo(newPoint);
                CurrentPosition = newPoint;
                Matrix3d moveFromLastPoint = Matrix3d.Displacement(vector3d);

                DrawEntities(vector3d, moveFromLastPoint, geometry);

                geometry.PopModelTransform();
            }
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigPromptPointOptions = new("\n")
            {
                UseBasePoint = false,
                UserInputControls = UserInputControls.Accept3dCoordinates
                | UserInputControls.NullResponseAccepted
                | UserInputControls.GovernedByOrthoMode
                | UserInputControls.GovernedByUCSDetect
            };

            PromptPointResult result = prompts.AcquirePoint(jigPromptPointOptions);

            // Other statuses fall through and store result.Value.
            if (result.Status == PromptStatus.Cancel || result.Status == PromptStatus.Error)
            {
                return SamplerStatus.Cancel;
            }

            Point3d point = result.Value.TransformBy(UCS.Inverse());

            newPoint = point;
            return SamplerStatus.OK;
        }

        protected abstract void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw);
    }

}
