/*
 * Keeps the single terrain model the plug-in works with and lets the user pick it in the drawing.
 * SelectDTM asks for a polyface mesh and turns each face into a Triangle inside a transaction. It
 * then builds a new DTM from those triangles, which replaces Current. GetTriangle looks points up
 * in Current; on a hit it stores the triangle in Last and raises CurrentTriangleChanged.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using SharedUtilities.CAD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CADPoint3d = Teigha.Geometry.Point3d;

namespace CadPlugin.KHNeu.Models.DTMs
{
    public class DTMManager
    {
        #region Static

        public static DTMManager Instance { get; } = new();

        #endregion

        /// <summary>
        /// Raised only from GetTriangle and only when a triangle was found; a miss raises nothing
        /// and leaves Last as it was.
        /// </summary>
        public event Action<Triangle> CurrentTriangleChanged;

        #region Constructor
        private DTMManager() { }

        #endregion

        #region Public properties

        public DTM Current { get; private set; }
        public Triangle Last { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Needs a model chosen through SelectDTM first, because Current stays null until then.
        /// </summary>
        public Triangle GetTriangle(MyUtilities.Geometry.Point3d p)
        {
            var tri = Current.GetTriangle(p);
            if (tri != null)
            {
                Last = tri;
                CurrentTriangleChanged?.Invoke(tri);
            }

            return tri;
        }

        public void SelectDTM(Document doc)
        {
            string msg = "Wähle Geländemodell (Vielflächennetz):";
            PromptEntityOptions entOpt = new(msg);
            entOpt.SetRejectMessage("\n" + msg);
            // The true argument accepts only PolyFaceMesh itself, not classes derived from it.
            entOpt.AddAllowedClass(typeof(PolyFaceMesh), true);

            PromptEntityResult entRes = doc.Editor.GetEntity(entOpt);

            if (entRes.Status == PromptStatus.OK)

            {
                var oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                List<Triangle> triangles;

                using (var wrapper = doc.StartTransaction(false))
                {
                    PolyFaceMesh entity = wrapper.GetObjectWrite<PolyFaceMesh>(entRes.ObjectId, false);

                    var faces = entity.ExtractFaces(wrapper);
                    triangles = new(faces.Count());

                    foreach (var face in faces)
                    {
                        // Each face contributes its points P1, P2 and P3 as one triangle, and the
                        // face object is disposed as soon as its points are read.
                        var points = face.GetPoints();
                        var t = new Triangle();
                        t.SetPoints(points.P1.FromCADPoint(), points.P2.FromCADPoint(), points.P3.FromCADPoint());

                        triangles.Add(t);

                        face.Dispose();
                    }

                    wrapper.Commit();
                }

                // Current is replaced only after every face has been read; a cancelled or failed
                // prompt keeps the previous model.
                Current = new();
                Current.Initialize(doc, triangles);

                Cursor.Current = oldCursor;
            }
        }

        #endregion
    }
}
