/*
 * Builds a visual check of CADMTextHelper.AlignWithVector in the active drawing: ten MText
 * entities are created in model space, and each is aligned to a point and direction under changing
 * parameters. A single MTextParameters object is changed between calls, so every call inherits the
 * settings made before it. Nothing is asserted; the placed texts are inspected in the drawing
 * after the transaction commits.
 */
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;

namespace MyUtilities.Tests.Common
{
    class CADMTextHelper_Test
    {
        /// <summary>
        /// Appends the text to model space and registers it with the transaction before setting its
        /// height and contents, so it is committed or rolled back with the rest.
        /// </summary>
        private static MText Create(Transaction tr, Database db, BlockTableRecord modelSpace, string s)
        {
            var t1 = new MText();
            modelSpace.AppendEntity(t1);
            tr.AddNewlyCreatedDBObject(t1, true);
            t1.TextHeight = 1.2;
            t1.Contents = s;
            return t1;
        }

        /// <summary>
        /// Draws a line from p to p + v, converting the 2D points to CAD points through
        /// GetAsPoint3d.
        /// </summary>
        private static void DrawLine(Transaction tr, Database db, BlockTableRecord modelSpace, Point2d p, Vector2d v)
        {
            var t2 = new Line();
            modelSpace.AppendEntity(t2);
            tr.AddNewlyCreatedDBObject(t2, true);
            t2.StartPoint = CADGraphicsConverter.ToCADPoint(p.GetAsPoint3d());
            t2.EndPoint = CADGraphicsConverter.ToCADPoint(p.Add(v).GetAsPoint3d());
        }

        public static void Test()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Model space is opened for write because AppendEntity changes it.
                var modelSpace = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var mTexts= new[]
                {
                    Create(tr, db, modelSpace, "Test 0"),
                    Create(tr, db, modelSpace, "Test 1"),
                    Create(tr, db, modelSpace, "Test 2"),
                    Create(tr, db, modelSpace, "Test 3"),
                    Create(tr, db, modelSpace, "Test 4"),
                    Create(tr, db, modelSpace, "Test 5"),
                    Create(tr, db, modelSpace, "Test 6"),
                    Create(tr, db, modelSpace, "Test 7"),
                    Create(tr, db, modelSpace, "Test 8"),
                    Create(tr, db, modelSpace, "Test 9"),
                };

                var parameters = new CADMTextHelper.MTextParameters();
                parameters.TextAlignment = CADMTextHelper.TextAlignment.BottomLeft;

                MText tCur = null;
                Point2d p0 = new Point2d(-1, 1);
                Vector2d e0 = new Vector2d(1, 0);

                // iCur advances once per call; there are exactly ten calls for the ten texts.
                int iCur = 0;
                // The first four texts share the anchor (-10, 10) with bottom-left alignment, with
                // directions east, north-east, north-west and west, and RotateToKeepHorizont not
                // yet set.
                tCur = mTexts[iCur++];
                p0 = new Point2d(-10, 10);
                e0 = new Vector2d(1, 0);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                tCur = mTexts[iCur++];
                p0 = new Point2d(-10, 10);
                e0 = new Vector2d(1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                tCur = mTexts[iCur++];
                p0 = new Point2d(-10, 10);
                e0 = new Vector2d(-1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                tCur = mTexts[iCur++];
                p0 = new Point2d(-10, 10);
                e0 = new Vector2d(-1, 0);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                // RotateToKeepHorizont with TopOrRight applies from here to this call and all
                // later ones, first for the two diagonal directions at (10, 10).
                parameters.RotateToKeepHorizont = true;
                parameters.RotationType = CADMTextHelper.HorizontRotation.TopOrRight;

                tCur = mTexts[iCur++];
                p0 = new Point2d(10, 10);
                e0 = new Vector2d(1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                tCur = mTexts[iCur++];
                p0 = new Point2d(10, 10);
                e0 = new Vector2d(-1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                // Right alignment stays in effect for the remaining four texts; texts 6, 7 and 9
                // all anchor at (0, 5), so they differ only by direction and settings.
                parameters.TextAlignment = CADMTextHelper.TextAlignment.Right;
                tCur = mTexts[iCur++];
                p0 = new Point2d(0, 5);
                e0 = new Vector2d(1, 0);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                parameters.RotationType = CADMTextHelper.HorizontRotation.TopOrLeft;
                tCur = mTexts[iCur++];
                p0 = new Point2d(0, 5);
                e0 = new Vector2d(-1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                // TextDelta is set to 0.5 here and to 1 for the last text; these are the only two
                // calls that set it.
                parameters.TextDelta = 0.5;
                tCur = mTexts[iCur++];
                p0 = new Point2d(0, 10);
                e0 = new Vector2d(1, 0);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);


                parameters.TextDelta = 1;
                tCur = mTexts[iCur++];
                p0 = new Point2d(0, 5);
                e0 = new Vector2d(-1, 1);
                CADMTextHelper.AlignWithVector(tCur, p0, e0, parameters);

                // Without Commit, disposing the transaction would abort it, and the ten texts
                // would not remain in the drawing.
                tr.Commit();
            }
        }
    }
}
