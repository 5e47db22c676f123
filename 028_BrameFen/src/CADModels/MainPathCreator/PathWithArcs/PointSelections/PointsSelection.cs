/*
 * Base class for the point-selection variants. It holds the document, the main polyline id, an
 * optional terrain polyline id and a LoadingManager built from the path manager, plus the marker
 * that DeleteMarker disposes.
 */
using System.Collections.Generic;

using CadPlugin.Common;
using CadPlugin.Common.CAD;
using Bricscad.ApplicationServices;

using MyExceptions;
using System.Windows.Forms;
using Bricscad.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Runtime;
using MyUtilities.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections
{
    public class PointsSelection
    {
        protected LoadingManager loadingMgr;
        protected Document doc;
        protected ObjectId mainPoly3dId;
        /// <summary>
        /// Keeps its default value when no terrain id is given; ManualSelection compares it with
        /// ObjectId.Null.
        /// </summary>
        protected ObjectId terrainPoly3dId;
        public bool ManuallyDeleteMarker { get; set; } = false;

        protected TempMarker mainPathMarker;

        public PointsSelection(Document doc, ObjectId polyline3dId, IPathType pathMgr, ObjectId? terrainpl3dId = null)
        {
            this.doc = doc;
            this.mainPoly3dId = polyline3dId;
            loadingMgr = new LoadingManager(pathMgr);
            if (terrainpl3dId != null)
                this.terrainPoly3dId = terrainpl3dId.Value;
        }
        public void DeleteMarker()
        {
            // Calling this again does nothing, because the field is cleared after disposal.
            mainPathMarker?.Dispose();
            mainPathMarker = null;
        }

        virtual public IEnumerable<ILoadedPoints> GetPoints()
        {
            // The base class returns null; the subclasses override this method.
            return null;
        }

        protected void deleteTransientGraphics(int mode, List<DBObject> entities)
        {
            // The mode argument is ignored; each entity in the list is disposed.
            foreach (var item in entities)
            {
                item.Dispose();
            }
        }
        protected void deleteTransientGraphics(int mode, List<Entity> entities)
        {
            foreach (var item in entities)
            {
                item.Dispose();
            }
        }
    }
}
