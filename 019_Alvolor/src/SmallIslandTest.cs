/*
 * Draws construction lines for a junction into the drawing's model space, starting from a main
 * line and a side line. The methods are meant to run in this order: GetRoadWidth,
 * CalculatePoint_2, CalculateRotateAxis_3, then CalculateTurnCircles_5. Each step passes its
 * result to the next only through the public fields: roadWidthAndOffset, then pointTenMeters, then
 * lineSecondRotated. Each drawing step opens its own transaction, appends new lines to model space
 * and commits, so earlier lines stay in the drawing even if a later step fails.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.Colors;

namespace Alvolor
{
    public class SmallIslandTest
    {
        public Bricscad.EditorInput.Editor editor;
        public Teigha.DatabaseServices.Database database;

        public LineInfo lineMain;
        public LineInfo lineSeondary;
        public double roadWidth;
        /// <summary>
        /// Road width plus a fixed 10 units, set by GetRoadWidth; CalculatePoint_2 shifts the main
        /// line by this amount along −Y.
        /// </summary>
        public double roadWidthAndOffset;
        /// <summary>
        /// Rotation angle converted by Helper.GonToRad; the minus sign in CalculateRotateAxis_3
        /// makes the rotation clockwise.
        /// </summary>
        private const double AngleOfAxisRotation = 6;
        /// <summary>
        /// Set by CalculatePoint_2 and read by CalculateRotateAxis_3; if that order is skipped, the
        /// struct's default origin point is used.
        /// </summary>
        public Teigha.Geometry.Point3d pointTenMeters;
        /// <summary>
        /// Set by CalculateRotateAxis_3 as the segment from pointTenMeters to the main line, then
        /// read by CalculateTurnCircles_5.
        /// </summary>
        public LineInfo lineSecondRotated;
        public CircleInfo circleTurnFirst;
        public CircleInfo circleTurnSecond;


        /// <summary>
        /// Only stores the inputs; no geometry is computed until the numbered methods run.
        /// </summary>
        public SmallIslandTest(Bricscad.EditorInput.Editor e, Teigha.DatabaseServices.Database db, 
            LineInfo l1, LineInfo l2)
        {
            this.editor = e;
            this.database = db;
            this.lineMain = l1;
            this.lineSeondary = l2;
        }

        public void GetRoadWidth()
        {
            RoadWidthDialog dialog = new RoadWidthDialog();
            // ShowDialog blocks, so the width is read after the dialog closes, from a static
            // property rather than from this instance.
            dialog.ShowDialog();
            this.roadWidth = RoadWidthDialog.SmallRoadWidth;
            // Example: a width of 5 gives 15.
            this.roadWidthAndOffset = this.roadWidth + 10.0;                        
        }
        

        public void CalculatePoint_2()
        {
            // The shift is a pure −Y translation, not a perpendicular offset, so the gap between
            // the lines equals the shift only when the main line is horizontal. Example: main line
            // (0,0)-(100,0) with width 5 becomes (0,-15)-(100,-15).
            Line3d partOfMainLine = new Line3d(lineMain.StartPoint.Add(new Vector3d(0, -roadWidthAndOffset, 0)),
                lineMain.EndPoint.Add(new Vector3d(0, -roadWidthAndOffset, 0)));
            Line3d partOfSideLine = new Line3d(lineSeondary.StartPoint, lineSeondary.EndPoint);

            // Line3d is unbounded, so the crossing may lie beyond either segment's ends. The lines
            // must not be parallel, and only the first result is kept. With a vertical side line
            // at x=40, the example above gives (40,-15).
            Teigha.Geometry.Point3d[] pointMainSecond = partOfMainLine.IntersectWith(partOfSideLine);

            pointTenMeters = pointMainSecond[0];

            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead)
                    as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace],
                    Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                // The same shifted points are rebuilt as a database Line, because a Line3d is pure
                // geometry and cannot be appended to model space.
                Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(lineMain.StartPoint.Add
                    (new Vector3d(0, -roadWidthAndOffset, 0)), lineMain.EndPoint.Add(new Vector3d(0, -roadWidthAndOffset, 0)));
                line.Color = Color.FromRgb(255, 0, 0);

                Teigha.DatabaseServices.LinetypeTable ltt = tr.GetObject(database.LinetypeTableId, Teigha.DatabaseServices.OpenMode.ForRead) 
                    as Teigha.DatabaseServices.LinetypeTable;
                string ltname = "Center";
                if (!ltt.Has(ltname))
                {
                   database.LoadLineTypeFile(ltname, "default.lin");
                }
               
                btr.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);

                tr.Commit();
            }
        }

        public void CalculateRotateAxis_3()
        {
            // Direction from pointTenMeters toward the side line's start, in XY only; Z is
            // dropped.
            Teigha.Geometry.Vector2d distVect = new Teigha.Geometry.Vector2d(lineSeondary.StartPoint.X - pointTenMeters.X,
                                                                    lineSeondary.StartPoint.Y - pointTenMeters.Y);
            distVect = distVect.RotateBy(-Helper.GonToRad(AngleOfAxisRotation));
            Vector3d vecFin = new Vector3d(distVect.X, distVect.Y, 0);

            Line3d partOfMainLine = new Line3d(lineMain.StartPoint, lineMain.EndPoint);
            // This overload takes a point and a direction, so it builds the rotated axis through
            // pointTenMeters, which is then crossed with the unshifted main line.
            Line3d partOfSideLine = new Line3d(pointTenMeters, vecFin);
            Point3d[] pointMainSecond = partOfMainLine.IntersectWith(partOfSideLine);

            lineSecondRotated.StartPoint = new Teigha.Geometry.Point3d(pointTenMeters.X,
                                               pointTenMeters.Y, pointTenMeters.Z);
            lineSecondRotated.EndPoint = pointMainSecond[0];

            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead)
                    as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace],
                    Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(lineSecondRotated.StartPoint,
                                                                lineSecondRotated.EndPoint);
                line.Color = Color.FromRgb(255, 0, 0);

                btr.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);

                tr.Commit();
            }
        }
                
        public void CalculateTurnCircles_5()
        {                       
            LineSegment3d partOfMainLine = new LineSegment3d(lineMain.StartPoint, lineMain.EndPoint);

            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable bt = tr.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead)
                    as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord btr = tr.GetObject(bt[Teigha.DatabaseServices.BlockTableRecord.ModelSpace],
                    Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(lineSecondRotated.StartPoint,
                                                                lineSecondRotated.EndPoint);

                // GetOffsetCurves returns new curves 10 units to one side of the axis. Each is
                // added to model space and coloured yellow inside the same transaction, so the
                // colour is saved on commit.
                DBObjectCollection offsetCollection = line.GetOffsetCurves(-10);
                foreach (Teigha.DatabaseServices.Entity offsetImpl in offsetCollection)
                {
                    btr.AppendEntity(offsetImpl);
                    tr.AddNewlyCreatedDBObject(offsetImpl, true);
                    offsetImpl.Color = Color.FromRgb(255, 255, 0);
                }

                // The axis is appended again here, so after CalculateRotateAxis_3 has also run, it
                // exists twice in model space.
                btr.AppendEntity(line);
                tr.AddNewlyCreatedDBObject(line, true);

                tr.Commit();
            }
        }
    }
}
