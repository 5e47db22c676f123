/*
 * Static prompts that ask the user in the host editor for a line, a circle or arc, a point or a
 * number, and return plain geometry or axis entities. The entity prompts loop until an entity of
 * the wanted type is picked and return null on cancel; the point and number prompts throw instead.
 * Some prompts read the active document directly, while others go through Helper.editor, which
 * must be set first.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using G = Teigha.Geometry;
using System;
using System.Text;
using Bricscad.EditorInput;
using Utility;


namespace Klotoida
{
    public static class ObjectSelector
    {
        /// <summary>
        /// Re-prompts until a Line is picked. Any status other than OK or Keyword returns null, and
        /// only the start and end points are copied into the LineInfo.
        /// </summary>
        public static LineInfo SelectLine()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            LineInfo result = null;
            while (true)
            {
                var lineOptions = new PromptEntityOptions("\nLinie wählen: ");
                var lineResult = editor.GetEntity(lineOptions);
                if (lineResult.Status != PromptStatus.OK && lineResult.Status != PromptStatus.Keyword)
                    return null;

                // The entity is only read, so the transaction is disposed without a commit.
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Line line = tr.GetObject(lineResult.ObjectId, OpenMode.ForRead) as Line;
                    if (line != null)
                    {
                        result = new LineInfo(line.StartPoint, line.EndPoint);
                        break;
                    }
                }
                editor.WriteMessage("\nSelected entity is not a line!");
            }


            return result;
        }
        /// <summary>
        /// Works like SelectLine but wraps the result in an Axis.LineEntity that also carries the
        /// handle value of the picked line.
        /// </summary>
        public static Axis.LineEntity SelectLineWithId()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            long lineId = 0;
            LineInfo result = null;
            Axis.LineEntity linentity = null;
            while (true)
            {
                var lineOptions = new PromptEntityOptions("\nLinie wählen: ");
                var lineResult = editor.GetEntity(lineOptions);
                // The handle is read on every pass before the type check, so after the loop it
                // belongs to the entity that passed as a Line.
                lineId = lineResult.ObjectId.Handle.Value;
                if (lineResult.Status != PromptStatus.OK && lineResult.Status != PromptStatus.Keyword)
                    return null;

                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Line line = tr.GetObject(lineResult.ObjectId, OpenMode.ForRead) as Line;
                    if (line != null)
                    {

                        result = new LineInfo(line.StartPoint, line.EndPoint);
                        break;
                    }
                }
                editor.WriteMessage("\nSelected entity is not a line!");
            }
            linentity = new Axis.LineEntity(result);
            linentity.lineId = lineId;
            return linentity;
        }
        /// <summary>
        /// Loops until the text parses as a double, re-prompting with a message on bad input, and a
        /// cancelled prompt throws instead of returning. Because double.TryParse gets no culture
        /// argument, it follows the current culture's decimal separator.
        /// </summary>
        public static double GetNumber()
        {
            while (true)
            {
                var options = new PromptStringOptions("\nEnter radius: ");
                options.AllowSpaces = true;
                var result = Helper.editor.GetString(options);
                if (result.Status != PromptStatus.OK)
                    throw new Exception("Radius input cancelled");
                double number;
                if (double.TryParse(result.StringResult, out number))
                {
                    return number;
                }
                Helper.editor.WriteMessage("\nRadius must be number!");
            }
        }
        /// <summary>
        /// Returns either a picked point or a radius, never both. When the keyword is chosen,
        /// radius gets GetNumber's value and the returned point is default (0,0). When a point is
        /// picked, radius is set to null. Callers must test radius to tell which happened, and any
        /// other status throws.
        /// </summary>
        public static G.Point2d SelectPoint(ref double? radius)
        {
            G.Point2d point2d;
            var pointOptions = new PromptPointOptions("\nPunkt wählen oder r für Radiuseingabe: ");
            pointOptions.Keywords.Add("Radius", "r");
            var pointResult = Helper.editor.GetPoint(pointOptions);
            if (pointResult.Status == PromptStatus.Keyword)
            {
                radius = GetNumber();
                return default(G.Point2d);
            }
            if (pointResult.Status != PromptStatus.OK)
                throw new Exception("Greska prilikom selektovanja tacke");

            point2d = pointResult.Value.ToPoint2d_Em();
            radius = null;
            return point2d;
        }

        /// <summary>
        /// Asks for the direction point on the active document's editor. A cancelled or failed pick
        /// throws rather than returning null.
        /// </summary>
        public static G.Point2d SelectPoint()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            G.Point2d point2d;
            var pointOptions = new PromptPointOptions("\nSelect point for Clothoid direction: ");
            var pointResult = editor.GetPoint(pointOptions);
            if (pointResult.Status != PromptStatus.OK)
                throw new Exception("Bad point!");

            point2d = pointResult.Value.ToPoint2d_Em();
            return point2d;
        }

        /// <summary>
        /// Accepts a Circle first and then an Arc, and wraps the result in an Axis.CircleEntity
        /// that carries the picked handle value.
        /// </summary>
        public static Axis.CircleEntity SelectCircleWithId()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            long arcId;
            G.CircularArc2d result = null;
            Axis.CircleEntity arcEntity;
            while (true)
            {
                var circleOptions = new PromptEntityOptions("Kreis oder Bogen wählen: ");
                var circleResult = editor.GetEntity(circleOptions);
                if (circleResult.Status != PromptStatus.OK && circleResult.Status != PromptStatus.Keyword)
                    return null;
                arcId = circleResult.ObjectId.Handle.Value;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Circle circle = tr.GetObject(circleResult.ObjectId, OpenMode.ForRead) as Circle;
                    if (circle != null)
                    {
                        // Only the center and radius are kept, so an Arc's start and end angles
                        // are lost and the result is a full circle.
                        result = new G.CircularArc2d(circle.Center.ToPoint2d_Em(), circle.Radius);
                        break;
                    }
                    Arc arc = tr.GetObject(circleResult.ObjectId, OpenMode.ForRead) as Arc;
                    if (arc != null)
                    {
                        result = new G.CircularArc2d(arc.Center.ToPoint2d_Em(), arc.Radius);
                        break;
                    }

                }
                editor.WriteMessage("\nSelected entity is not a circle or arc!");
            }
            arcEntity = new Axis.CircleEntity(result);
            arcEntity.arcId = arcId;
            return arcEntity;
        }
    }
}
