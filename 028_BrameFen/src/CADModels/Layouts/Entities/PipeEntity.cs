/*
 * Abstract base for one pipe's drawing in a layout; it keeps the pipe id and shared helper, while
 * subclasses build, recolour, redraw and erase the entities.
 */
using BrameFen.CADModels.Layouts.Layout2ds;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts.Entities
{
    abstract class PipeEntity
    {
        public int PipeId { get; }

        public ObjectId MiddleBlockReferenceId { get; protected set; }

        public LayoutHelper Helper { get; }
        /// <summary>
        /// Read from the helper's settings on each access, so a settings change is seen without
        /// updating this object.
        /// </summary>
        public PipeDrawMode DrawMode => Helper.Settings.PipeDraw;


        public PipeEntity(int pipeId, LayoutHelper helper)
        {
            PipeId = pipeId;
            Helper = helper;
        }


        public abstract void Refresh(Pipe p);
        public abstract void UpdatePipeDrawMode(PipeDrawMode oldMode, Pipe p);
        public abstract void RefreshColors(Pipe p);
        public abstract void DeleteFromDrawing();
        public abstract ElementEntities GetEntities(int id);
    }
}
