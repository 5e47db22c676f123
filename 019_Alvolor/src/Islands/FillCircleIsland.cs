/*
 * Fills the island outline with three solid hatches: a top band, a middle band between two middle
 * lines, and a bottom band down to the bottom arc. CircleIsland first sets the public ids and
 * angles while it draws. It then calls AddMidLines, which draws temporary red middle lines and
 * split side arcs. Last it calls Fill, which builds each hatch from a loop of ids and erases the
 * temporary pieces. Each database change runs in its own transaction on the stored database.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Islands
{
    public class FillCircleIsland
    {
        /// <summary>
        /// Ids of entities drawn by CircleIsland; they remain in the drawing and serve as hatch
        /// boundaries.
        /// </summary>
        public ObjectId topLeftArc;
        public ObjectId topRightArc;
        public ObjectId topLine;
        /// <summary>
        /// Temporary split side arcs and middle lines drawn by AddMidLines; EraseEntities removes
        /// them after filling.
        /// </summary>
        ObjectId leftArcUp;
        ObjectId rightArcUp;
        ObjectId leftArcDown;
        ObjectId rightArcDown;
        public ObjectId leftLine;
        public ObjectId rightLine;
        public ObjectId botArc;
        ObjectId midTopLine;
        ObjectId midBotLine;
        /// <summary>
        /// Angles in radians on the side circles. Angle 1 is at the top rounding circle, 2 at the
        /// middle line and 3 at the lower end. The caller sets 1 and 3, and AddMidLines sets 2.
        /// </summary>
        public double leftAngle1;
        public double leftAngle2;
        public double leftAngle3;
        public double rightAngle1;
        public double rightAngle2;
        public double rightAngle3;

        Database database;
        /// <summary>
        /// Sets up the two fill layers, each with its own colour, before any hatch is placed on
        /// them.
        /// </summary>
        public FillCircleIsland(Database db)
        {
            database = db;
            Helper.CreateAndAssignALayer("123_Knoten_Farbfüllung", Color.FromRgb(0, 153, 114));
            Helper.CreateAndAssignALayer("123_Knoten_Farbfüllung_2", Color.FromRgb(214, 214, 214));
        }

        /// <summary>
        /// Finds where midTop crosses each side circle, draws the middle line between those points,
        /// and draws midBot as given. Splitting each side arc at angle 2 gives an upper piece for
        /// the top loop and a lower piece for the middle loop. If angles 1 and 3 were never set
        /// they are 0, and the pieces start or end there. The start/end order is mirrored between
        /// left and right because arcs run counter-clockwise.
        /// </summary>
        public void AddMidLines(LineInfo midTop, LineInfo midBot, CircleInfo leftCircle, CircleInfo rightCircle)
        {


            Point2d midLeftPoint;
            Point2d midRightPoint;
            Line2d midTopLine2d = new Line2d(midTop.StartPoint2D, midTop.EndPoint2D);
            CircularArc2d leftCircle2d = new CircularArc2d(leftCircle.CenterPoint2D, leftCircle.Radius);
            CircularArc2d rightCircle2d = new CircularArc2d(rightCircle.CenterPoint2D, rightCircle.Radius);

            Point2d[] intersections = leftCircle2d.IntersectWith(midTopLine2d);
            Point2d p1 = midTop.EndPoint2D;
            midLeftPoint = Helper.GetCloserPoint(intersections, p1);

            intersections = rightCircle2d.IntersectWith(midTopLine2d);
            Point2d p2 = midTop.StartPoint2D;
            midRightPoint = Helper.GetCloserPoint(intersections, p2);

            midTopLine = DrawLine(Helper.ToPoint3d_Em(midLeftPoint), Helper.ToPoint3d_Em(midRightPoint));
            midBotLine = DrawLine(midBot.StartPoint, midBot.EndPoint);

            leftAngle2 = new LineInfo(Helper.ToPoint3d_Em(midLeftPoint), leftCircle.CenterPoint).GetVector2d().Angle;
            rightAngle2 = new LineInfo(Helper.ToPoint3d_Em(midRightPoint), rightCircle.CenterPoint).GetVector2d().Angle;

            leftArcUp = DrawArc(leftAngle2, leftAngle1, leftCircle.CenterPoint, leftCircle.Radius);
            leftArcDown = DrawArc(leftAngle3, leftAngle2, leftCircle.CenterPoint, leftCircle.Radius);
            rightArcUp = DrawArc(rightAngle1, rightAngle2, rightCircle.CenterPoint, rightCircle.Radius);
            rightArcDown = DrawArc(rightAngle2, rightAngle3, rightCircle.CenterPoint, rightCircle.Radius);
        }

        /// <summary>
        /// Erasing comes last because midTopLine and midBotLine each bound two loops. The hatches
        /// are non-associative, so they keep their shape once the boundaries are gone.
        /// </summary>
        public void Fill()
        {
            FillTop();
            FillMid();
            FillBot();
            EraseEntities();
        }

        void EraseEntities()
        {
            EraseObject(leftArcUp);
            EraseObject(leftArcDown);
            EraseObject(rightArcUp);
            EraseObject(rightArcDown);

            EraseObject(midTopLine);
            EraseObject(midBotLine);
        }

        /// <summary>
        /// Temporary boundary pieces are drawn red with no layer set, which tells them apart from
        /// the island outline.
        /// </summary>
        private ObjectId DrawLine(Point3d startPoint, Point3d endPoint)
        {
            ObjectId lineId;
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Line line = new Line(startPoint, endPoint);
                line.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(line);
                t.AddNewlyCreatedDBObject(line, true);
                lineId = line.ObjectId;
                t.Commit();
            }
            return lineId;
        }

        private ObjectId DrawArc(double startAngle, double endAngle, Point3d centerPoint, double radius)
        {
            ObjectId arcId;
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Arc arc = new Arc(centerPoint, radius, startAngle, endAngle);
                arc.Color = Color.FromRgb(255, 0, 0);
                space.AppendEntity(arc);
                t.AddNewlyCreatedDBObject(arc, true);
                arcId = arc.ObjectId;
                t.Commit();
            }
            return arcId;
        }

        /// <summary>
        /// Top band loop: the top line, both top rounding arcs, the upper side arc pieces and the
        /// middle line. Together they must close into one outline for the SOLID pattern.
        /// </summary>
        void FillTop()
        {
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                ObjectIdCollection objectIds = new ObjectIdCollection();
                objectIds.Add(topLine);
                objectIds.Add(topLeftArc);
                objectIds.Add(topRightArc);
                objectIds.Add(leftArcUp);
                objectIds.Add(rightArcUp);
                objectIds.Add(midTopLine);
                Hatch hatch = new Hatch();
                space.AppendEntity(hatch);
                t.AddNewlyCreatedDBObject(hatch, true);
                // The hatch is appended to model space and given its pattern before the loop is
                // added and evaluated, the usual order for a hatch built from ObjectIds.
                hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                hatch.Associative = false;
                hatch.AppendLoop(HatchLoopTypes.Outermost, objectIds);
                hatch.EvaluateHatch(true);
                hatch.Layer = "123_Knoten_Farbfüllung";
                t.Commit();
            }

        }

        /// <summary>
        /// Middle band: between midTopLine and midBotLine, closed by the lower side arc pieces, and
        /// placed on the second fill layer.
        /// </summary>
        void FillMid()
        {
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                ObjectIdCollection objectIds = new ObjectIdCollection();
                objectIds.Add(midTopLine);
                objectIds.Add(leftArcDown);
                objectIds.Add(rightArcDown);
                objectIds.Add(midBotLine);
                Hatch hatch = new Hatch();
                space.AppendEntity(hatch);
                t.AddNewlyCreatedDBObject(hatch, true);
                hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                hatch.Associative = false;
                hatch.AppendLoop(HatchLoopTypes.Outermost, objectIds);
                hatch.EvaluateHatch(true);
                hatch.Layer = "123_Knoten_Farbfüllung_2";
                t.Commit();
            }
        }

        /// <summary>
        /// Bottom band: from midBotLine down the two short side lines to the bottom arc, on the
        /// first fill layer like the top band.
        /// </summary>
        void FillBot()
        {
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = t.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord space = t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                ObjectIdCollection objectIds = new ObjectIdCollection();
                objectIds.Add(midBotLine);
                objectIds.Add(leftLine);
                objectIds.Add(rightLine);
                objectIds.Add(botArc);
                Hatch hatch = new Hatch();
                space.AppendEntity(hatch);
                t.AddNewlyCreatedDBObject(hatch, true);
                hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                hatch.Associative = false;
                hatch.AppendLoop(HatchLoopTypes.Outermost, objectIds);
                hatch.EvaluateHatch(true);
                hatch.Layer = "123_Knoten_Farbfüllung";
                t.Commit();
            }
        }

        /// <summary>
        /// Opens the id as a Curve for writing and erases it. Each id passed in by EraseEntities is
        /// a line or an arc, and both are curves.
        /// </summary>
        public void EraseObject(ObjectId objectId)
        {
            using (Transaction t = database.TransactionManager.StartTransaction())
            {
                Curve objectCurve = t.GetObject(objectId, OpenMode.ForWrite) as Curve;
                objectCurve.Erase(true);
                t.Commit();
            }
        }
    }
}
