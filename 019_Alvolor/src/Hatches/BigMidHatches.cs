/*
 * Draws a red outline from three input lines and a circle, each offset by 0.05, then fills that
 * outline with a custom "ISLAND" hatch in model space and erases the outline. DrawHatches first
 * runs CalculateNewLines to offset and trim the shapes. DrawLine and DrawArc then each commit one
 * entity and add its id to acObjIdColl. DrawHatchesInEntityCollection uses that collection as the
 * hatch's outer loop, and EraseObject removes each boundary curve. The four public shape fields
 * must be set before DrawHatches is called.
 */
using Alvolor.Islands;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Hatches;

internal class BigMidHatches
{
    /// <summary>
    /// Offset in drawing units applied to every boundary line and added to the circle radius; for
    /// example, a radius of 2 becomes 2.05.
    /// </summary>
    private const double HatchSpacingConst = 0.05;

    /// <summary>
    /// Input shapes the caller must assign before DrawHatches; CalculateNewLines derives the
    /// trimmed boundary from them.
    /// </summary>
    public LineInfo LeftLine;
    public LineInfo RightLine;
    public LineInfo TopLine;
    public CircleInfo TopCircle;

    /// <summary>
    /// Trimmed boundary and arc angles written by CalculateNewLines and read by the drawing calls
    /// in DrawHatches.
    /// </summary>
    private LineInfo newLeftLine;
    private LineInfo newRightLine;
    private LineInfo newTopLine;
    private CircleInfo newTopCircle;
    private double arcStartAngle;
    private double arcEndAngle;
    /// <summary>
    /// Ids of the drawn boundary curves, filled by DrawLine and DrawArc; it serves as both the
    /// hatch loop and the erase list, and nothing here clears it.
    /// </summary>
    private ObjectIdCollection acObjIdColl = new ObjectIdCollection();

    protected Database database;

    public BigMidHatches(Database d)
    {
        database = d;
    }

    public void DrawHatches()
    {
        // Geometry must be computed first because the draw calls below read the new* fields.
        CalculateNewLines();

        DrawLine(newLeftLine.StartPoint, newLeftLine.EndPoint);
        DrawLine(newRightLine.StartPoint, newRightLine.EndPoint);
        DrawLine(newTopLine.StartPoint, newTopLine.EndPoint);
        DrawArc(newTopCircle.CenterPoint, newTopCircle.Radius, arcStartAngle, arcEndAngle);
        
        // Runs after all four boundary curves are committed, so every id in acObjIdColl refers to
        // an entity already in model space.
        DrawHatchesInEntityCollection();
        

        // The temporary red outline is removed after the hatch has been evaluated, leaving only
        // the hatch.
        foreach (ObjectId objectId in acObjIdColl)
        {
            EraseObject(objectId);
        }
    }

    private void DrawHatchesInEntityCollection()
    {
        using (Transaction acTrans = database.TransactionManager.StartTransaction())
        {
            BlockTable acBlkTbl = acTrans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],OpenMode.ForWrite) as BlockTableRecord;

            // The hatch is appended and registered with the transaction before its pattern and
            // loop are set.
            Hatch acHatch = new Hatch();
            acBlkTblRec.AppendEntity(acHatch);
            acTrans.AddNewlyCreatedDBObject(acHatch, true);

            acHatch.SetHatchPattern(HatchPatternType.CustomDefined, "ISLAND");
            acHatch.Associative = true;

            // All collected curves form one outermost loop, so the lines and the arc must meet end
            // to end; CalculateNewLines trims them to shared intersection points for this.
            acHatch.AppendLoop(HatchLoopTypes.Outermost, acObjIdColl);
            acHatch.EvaluateHatch(true);

            acTrans.Commit();
        }
    }

    /// <summary>
    /// Offsets the three lines and grows the circle, then trims each line to its neighbours.
    /// Right∩top becomes the right start and top start, left∩right becomes the left end and right
    /// end, and the circle's hits on the left and top lines become the left start and top end.
    /// </summary>
    private void CalculateNewLines()
    {
        newLeftLine = LeftLine.GetOffsetLineInfo(-HatchSpacingConst);
        newRightLine = RightLine.GetOffsetLineInfo(HatchSpacingConst);
        newTopLine = TopLine.GetOffsetLineInfo(-HatchSpacingConst);
        newTopCircle = new CircleInfo(TopCircle.CenterPoint, TopCircle.Radius + HatchSpacingConst);

        Line2d line1 = new Line2d(newRightLine.StartPoint2D, newRightLine.EndPoint2D);
        Line2d line2 = new Line2d(newTopLine.StartPoint2D, newTopLine.EndPoint2D);

        // Only the first intersection is used, so the infinite Line2d objects are expected to
        // cross.
        Point2d[] intersectionPoints = line1.IntersectWith(line2);

        newRightLine.StartPoint = intersectionPoints[0].ToPoint3d_Em();
        newTopLine.StartPoint = intersectionPoints[0].ToPoint3d_Em();


        Line2d line3 = new Line2d(newLeftLine.StartPoint2D, newLeftLine.EndPoint2D);

        intersectionPoints = line3.IntersectWith(line1);

        newLeftLine.EndPoint = intersectionPoints[0].ToPoint3d_Em();
        newRightLine.EndPoint = intersectionPoints[0].ToPoint3d_Em();

        CircularArc2d circularArc = new CircularArc2d(newTopCircle.CenterPoint2D, newTopCircle.Radius);

        intersectionPoints = circularArc.IntersectWith(line3);
        // A line can cut the circle at two points; the choice between them is made relative to the
        // left line's already trimmed end.
        Point2d intersectionPoint1 = Helper.GetCloserPoint(intersectionPoints, newLeftLine.EndPoint2D);

        newLeftLine.StartPoint = intersectionPoint1.ToPoint3d_Em();

        intersectionPoints = circularArc.IntersectWith(line2);
        // Same selection for the top line, using the top line's trimmed start as the reference
        // point.
        Point2d intersectionPoint2 = Helper.GetCloserPoint(intersectionPoints, newTopLine.StartPoint2D);

        newTopLine.EndPoint = intersectionPoint2.ToPoint3d_Em();

        // Both angles come from LineInfo vectors built from a circle hit and the centre, and
        // DrawArc hands them to Arc as its start and end angles.
        arcStartAngle = new LineInfo(intersectionPoint1.ToPoint3d_Em(), newTopCircle.CenterPoint).GetVector2d().Angle;
        arcEndAngle = new LineInfo(intersectionPoint2.ToPoint3d_Em(), newTopCircle.CenterPoint).GetVector2d().Angle;
    }

    /// <summary>
    /// Each entity is committed in its own transaction, so its ObjectId is valid for the later
    /// hatch loop; the red colour marks the temporary outline.
    /// </summary>
    private void DrawLine(Point3d startPoint, Point3d endPoint)
    {
        using (Transaction acTrans = database.TransactionManager.StartTransaction())
        {
            BlockTable acBlkTbl = acTrans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],OpenMode.ForWrite) as BlockTableRecord;

            Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(startPoint, endPoint);
            line.Color = Color.FromRgb(255, 0, 0);

            acBlkTblRec.AppendEntity(line);
            acTrans.AddNewlyCreatedDBObject(line, true);
            acObjIdColl.Add(line.ObjectId);

            acTrans.Commit();
        }
    }

    /// <summary>
    /// Arc runs counterclockwise from startAngle to endAngle, in radians, on the enlarged circle.
    /// </summary>
    private void DrawArc(Point3d centerPoint, double radius, double startAngle, double endAngle)
    {
        using (Transaction acTrans = database.TransactionManager.StartTransaction())
        {
            BlockTable acBlkTbl = acTrans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            BlockTableRecord acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],OpenMode.ForWrite) as BlockTableRecord;

            Arc arc = new Arc(centerPoint, radius, startAngle, endAngle);
            arc.Color = Color.FromRgb(255, 0, 0);
            
            acBlkTblRec.AppendEntity(arc);
            acTrans.AddNewlyCreatedDBObject(arc, true);
            acObjIdColl.Add(arc.ObjectId);

            acTrans.Commit();
        }
    }

    public void EraseObject(ObjectId objectId)
    {
        using (Transaction acTrans = database.TransactionManager.StartTransaction())
        {
            // The cast to Curve fits because every id collected here is a Line or an Arc.
            Curve curve = acTrans.GetObject(objectId, OpenMode.ForWrite) as Curve;

            curve.Erase(true);

            acTrans.Commit();
        }
    }
}
