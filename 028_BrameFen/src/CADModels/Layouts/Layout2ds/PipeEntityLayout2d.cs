/*
 * Combines a single-line and a double-line drawer for one pipe and forwards every refresh,
 * recolour and erase to both. Each drawer erases itself when the current mode is not one it draws,
 * so at most one style is present: the SingleLine modes go to PipeSingle2d, None erases both, and
 * the rest go to PipeDouble2d.
 */
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Layouts.Layout2ds
{
    internal class PipeEntityLayout2d: PipeEntity
    {
        public PipeSingle2d? SinglePipe { get; private set; } = null;
        public PipeDouble2d? DoublePipe{ get; private set; } = null;
        private bool DrawLabel = true;
        public PipeEntityLayout2d(int pipeId, LayoutHelper helper, bool drawLabel = true) : base(pipeId, helper)
        {
            DrawLabel = drawLabel;
            SinglePipe = new PipeSingle2d(pipeId, drawLabel, helper);
            DoublePipe = new PipeDouble2d(pipeId, drawLabel, helper);
        }

        /// <summary>
        /// Either part may be null; Refresh recreates missing ones, while the other methods skip
        /// them.
        /// </summary>
        public void SetExisting(
            PipeSingle2d? single, 
            PipeDouble2d? doublePipe)
        {
            SinglePipe = single;
            DoublePipe = doublePipe;
        }

        public override void Refresh(Pipe p)
        {
            if (SinglePipe == null) SinglePipe = new PipeSingle2d(PipeId, DrawLabel, Helper);
            if (DoublePipe == null) DoublePipe = new PipeDouble2d(PipeId, DrawLabel, Helper);

            SinglePipe.Update(DrawMode, p);
            DoublePipe.Update(DrawMode, p);
        }

        public override void RefreshColors(Pipe pipe)
        {
            SinglePipe?.RefreshColor(pipe);
            DoublePipe?.RefreshColor(pipe);
        }

        /// <summary>
        /// The old mode is not needed, since a full Refresh lets each drawer erase or draw itself
        /// for the new mode.
        /// </summary>
        public override void UpdatePipeDrawMode(PipeDrawMode oldMode, Pipe p)
        {
            Refresh(p);
        }

        public override void DeleteFromDrawing()
        {
            SinglePipe?.DeleteFromDrawing();
            DoublePipe?.DeleteFromDrawing();
        }

        public override ElementEntities GetEntities(int id)
        {
            // Only ids of entities currently drawn are collected, so a pipe in None mode gives an
            // empty set.
            ElementEntities e = new ElementEntities();
            if (SinglePipe != null && SinglePipe.IsDrawn)
            {
                e.Entities.Add(SinglePipe.Polyline);
            }

            if (DoublePipe != null && DoublePipe.IsDrawn)
            {
                e.Entities.Add(DoublePipe.PolylineLeft);
                e.Entities.Add(DoublePipe.PolylineMiddle);
                e.Entities.Add(DoublePipe.PolylineRight);
            }

            return e;
        }
    }
}
