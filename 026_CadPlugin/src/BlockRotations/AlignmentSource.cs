/*
 * Lets the user pick a line or polyline, derives a 2D direction at the point on it nearest a
 * reference point, and offsets rotation angles by that direction's angle. SelectObject must
 * succeed first; until then GetAngleRelativeToObject returns its input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Vector2d = MyUtilities.Geometry.Vector2d;
using Point3d = Teigha.Geometry.Point3d;
using Line = Teigha.DatabaseServices.Line;

namespace CadPlugin.BlockRotations
{
    public class AlignmentSource
    {
        private Document doc;
        public bool IsObjectSelected { get => oid != ObjectId.Null; }

        /// <summary>
        /// Set only by a successful pick. A later cancelled prompt keeps the previous object and
        /// direction.
        /// </summary>
        private ObjectId oid = ObjectId.Null;
        private Vector2d direction;

        public AlignmentSource(Document doc)
        {
            this.doc = doc;
        }

        public void SelectObject(Point3d referencePoint)
        {
            var entityOptions = new PromptEntityOptions("Wähle Linie/Polylinie");
            entityOptions.SetRejectMessage("Not a Line!");
            entityOptions.AddAllowedClass(typeof(Line), true);
            entityOptions.AddAllowedClass(typeof(Polyline), true);
            entityOptions.AddAllowedClass(typeof(Polyline2d), true);
            entityOptions.AddAllowedClass(typeof(Polyline3d), true);
            entityOptions.AllowNone = true;

            PromptEntityResult entityResult = doc.Editor.GetEntity(entityOptions);

            if (entityResult.Status != PromptStatus.OK)
            {
                doc.Editor.WriteMessage("Canceled");
                return;
            }

            oid = entityResult.ObjectId;
            using (var tr = doc.StartTransaction())
            {
                var e = tr.GetObjectWrite<Entity>(oid);

                List<Point3d> pts;
                if (e is Line l)
                {
                    pts = new List<Point3d>() { l.StartPoint, l.EndPoint };
                }
                else
                {
                    pts = e.GetPoints(tr.Tr);
                }

                // A temporary polyline through the vertices' XY projections gives all four
                // accepted entity types one parameter space. It is never added to the drawing and
                // is disposed here.
                using (var tempPl = new Polyline(pts.Count))
                {
                    tempPl.AddPoints(pts.Select(x => x.GetAs2d()));

                    var np = tempPl.GetClosestPointTo(referencePoint, false);
                    var l1 = tempPl.GetParameterAtPoint(np);

                    // The direction is the chord to a point 0.01 parameter units away, taken
                    // backward unless that would land below 0.1, then forward: l1=2.5 uses 2.49,
                    // while l1=0.05 uses 0.06. Either way the vector points toward increasing
                    // parameter, that is, along the vertex order.
                    var offset = 0.01;
                    var lN = l1 - offset;
                    if (lN < 0.1)
                        lN = l1 + offset;

                    var p2 = tempPl.GetPointAtParameter(lN);
                    var dd = lN < l1 ? p2.GetVectorTo(np) : np.GetVectorTo(p2);
                    this.direction = CADGraphicsConverter.FromCADVector(dd.To2d());
                }
            }
        }

        public double GetAngleRelativeToObject(double angleDeg)
        {
            if (!IsObjectSelected)
                return angleDeg;

            // The sum is not wrapped: a direction at 30° from X and an input of 15 give 45.
            var angle = Vector2d.XAxis.GetAngleDeg(direction);
            var outAngle = angle + angleDeg;
            return outAngle;
        }
    }


}
