/*
 * Tests of the shared CAD helpers: the transaction wrapper's commit behaviour, creating and
 * loading blocks, splitting polylines and arc bulges, helices, realigning text, layers, images,
 * the handle prompt, and small geometry and parsing routines. It also defines the CadHost
 * collection, which runs every test that touches the host's documents and static hooks one at a
 * time. Each test creates its own empty drawing, and the handle-prompt test swaps the host's input
 * and output hooks and resets them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests.SharedUtilities
{
    /// <summary>Tests that use the host's documents run one at a time.</summary>
    [CollectionDefinition("CadHost", DisableParallelization = true)]
    public class CadHostCollection { }

    [Collection("CadHost")]
    public class SharedUtilitiesTests
    {
        /// <summary>
        /// Unlike the drawing tests, the new document is not made the active one.
        /// </summary>
        static Document NewDrawing() => Application.DocumentManager.Add("");

        /// <summary>
        /// Every object in model space is counted, whatever its type.
        /// </summary>
        static int CountModelSpace(Document doc)
        {
            using (var tw = doc.StartTransaction())
                return tw.MS.Cast<ObjectId>().Count();
        }

        [Fact]
        public void WrapperCommitsOnDisposeOnlyWhenAsked()
        {
            var doc = NewDrawing();
            // Only this wrapper commits; the circle made in the default wrapper below is dropped,
            // leaving one object.
            using (var tw = doc.StartTransaction(commitOnDispose: true))
                tw.CreateEntity<Line>().EndPoint = new Point3d(1, 0, 0);
            using (var tw = doc.StartTransaction())
                tw.CreateEntity<Circle>().Radius = 2;
            Assert.Equal(1, CountModelSpace(doc));
            Assert.Equal(1, doc.GetEntitiesCounter().GetCount(typeof(Line)));
        }

        [Fact]
        public void BlockReferenceGetsTheGivenAttributeValuesAndOthersEmpty()
        {
            var doc = NewDrawing();
            using (var tw = doc.StartTransaction(true))
            {
                // The attribute tags are placed at (1,0) and (1,−2) relative to the block origin.
                var tags = new[] { new MText { Contents = "NAME", Location = new Point3d(1, 0, 0), TextHeight = 1 }, new MText { Contents = "DEPTH", Location = new Point3d(1, -2, 0), TextHeight = 1 } };
                CADBlockHelper.CreateNewBlockWithAttributes(tw, "B1", new Entity[] { new Circle(Point3d.Origin, Vector3d.ZAxis, 1) }, tags);
                // Only NAME is given a value, so DEPTH is expected to be empty.
                var br = tw.CreateBlockReference("B1", new Point2d(10, 5), new Dictionary<string, string> { { "NAME", "S1" } });
                Assert.Equal(new[] { "NAME=S1", "DEPTH=" }, br.ReadAllBlockAttributes(tw).Select(kv => kv.Key + "=" + kv.Value));
                // The insertion point (10,5) plus the tag offset (1,−2) gives (11,3).
                Assert.Equal(new Point3d(11, 3, 0), tw.GetObjectRead<AttributeReference>(br.AttributeCollection[1]).Position);
                // Creating a block whose name already exists throws instead of reusing it.
                Assert.Throws<MyExceptions.DuplicateObjectException>(() => CADBlockHelper.CreateNewBlock(tw, "B1"));
            }
        }

        [Fact]
        public void BlockIsLoadedFromAFolderOfDrawings()
        {
            // A unique folder name keeps runs apart; the path ends with a separator because the
            // file name is appended directly.
            var dir = Path.Combine(Path.GetTempPath(), "blocks" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            // A database is built on its own, without a document, to serve as the source drawing.
            var source = new Database(true, true);
            using (var tr = source.TransactionManager.StartTransaction())
            {
                var ms = tr.GetObjectWrite<BlockTableRecord>(((BlockTable)tr.GetObject(source.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace]);
                tr.CreateEntity<AttributeDefinition>(ms).Tag = "NR";
                tr.Commit();
            }
            source.SaveAs(dir + "Marker.dwg", DwgVersion.Current);
            var doc = NewDrawing();
            // The block is named after the file, without the .dwg extension.
            CADBlockHelper.LoadBlockFromOutside(doc.Database, dir, "Marker");
            using (var tw = doc.StartTransaction())
                Assert.True(CADBlockHelper.DoesAttributeExist(tw, tw.GetObjectRead<BlockTableRecord>(tw.Bt["Marker"]), "NR"));
            Assert.Throws<FileNotFoundException>(() => CADBlockHelper.LoadBlockFromOutside(doc.Database, dir, "Missing"));
        }

        [Fact]
        public void PolylineSplitInsertsVerticesAtTheDistances()
        {
            var vertices = new[] { new PolylineVertex<Point2d>(new Point2d(0, 0)), new PolylineVertex<Point2d>(new Point2d(10, 0)), new PolylineVertex<Point2d>(new Point2d(10, 10)) };
            int index = 0;
            // The distances are 15, 4 and 30 along a path of total length 20. The 4 gives (4,0),
            // the 15 gives (10,5) on the second leg, and the 30 lies past the end and adds
            // nothing; the result stays in path order.
            var split = CADPolylineHelper.SplitPolylineAtDistances2d(vertices, ref index, 15, 4, 30).Select(v => v.Point).ToList();
            Assert.Equal(new[] { new Point2d(0, 0), new Point2d(4, 0), new Point2d(10, 0), new Point2d(10, 5), new Point2d(10, 10) }, split);
            Assert.Equal(1, index);
        }

        [Fact]
        public void BulgeOfAHalfCircleIsOneAndSignedByDirection()
        {
            // The three points form a half circle about (1,0). Turning counter-clockwise through
            // (1,−1) gives +1, the tangent of a quarter of 180°; the mirrored middle point gives
            // −1, and collinear points give exactly 0.
            Assert.Equal(1, CADPolylineHelper.GetBulgeArc(new Point2d(0, 0), new Point2d(1, -1), new Point2d(2, 0)), 9);
            Assert.Equal(-1, CADPolylineHelper.GetBulgeArc(new Point2d(0, 0), new Point2d(1, 1), new Point2d(2, 0)), 9);
            Assert.Equal(0, CADPolylineHelper.GetBulgeArc(new Point2d(0, 0), new Point2d(1, 0), new Point2d(2, 0)));
        }

        [Fact]
        public void HelixRunsFromStartToEndWithTheArcRadius()
        {
            var doc = NewDrawing();
            using (var tw = doc.StartTransaction(true))
            {
                // A half circle of radius 1 from (0,0,0) to (2,0,4): half a turn around (1,0).
                var helix = tw.DrawHelix(new Point3d(0, 0, 0), new Point3d(2, 0, 4), 1);
                // The ends are 2 apart in plan, one diameter for radius 1, so the helix makes half
                // a turn.
                Assert.Equal(0.5, helix.Turns, 9);
                Assert.True(helix.StartPoint.IsEqualTo(new Point3d(0, 0, 0), new Tolerance(1e-6, 1e-6)));
                Assert.True(helix.EndPoint.IsEqualTo(new Point3d(2, 0, 4), new Tolerance(1e-6, 1e-6)));
            }
        }

        [Fact]
        public void RealignedRotatedTextKeepsItsPlace()
        {
            var text = new MText { Contents = "ABCD", TextHeight = 1 };
            var parameters = new CADMTextHelper.MTextParameters { TextAlignment = CADMTextHelper.TextAlignment.BottomRight };
            text.AlignWithVector(new global::MyUtilities.Geometry.Point2d(10, 5), global::MyUtilities.Geometry.Vector2d.YAxis, parameters);
            var first = text.Location;
            // Realigning with the same point and direction must leave Location where the first
            // call put it; the message shows both positions if it moves.
            text.AlignWithVector(new global::MyUtilities.Geometry.Point2d(10, 5), global::MyUtilities.Geometry.Vector2d.YAxis, parameters);
            Assert.True(text.Location.IsEqualTo(first, new Tolerance(1e-6, 1e-6)), $"{text.Location} after {first}");
        }

        [Fact]
        public void LayerIsAddedOnceAndMadeCurrent()
        {
            var doc = NewDrawing();
            var id = CADLayerHelper.AddLayerIfDoesntExist(doc.Database, "Pipes");
            // A second add of an existing name returns the existing id.
            Assert.Equal(id, CADLayerHelper.AddLayerIfDoesntExist(doc.Database, "Pipes"));
            Assert.True(CADLayerHelper.SetCurrentLayer(doc, "Pipes"));
            Assert.Equal("Pipes", CADLayerHelper.GetCurrentLayer(doc));
        }

        [Fact]
        public void OnlyLayersNeitherUsedNorCurrentAreDeleted()
        {
            var doc = NewDrawing();
            var names = new[] { "Used", "Empty", "Current" };
            foreach (var name in names) CADLayerHelper.AddLayerIfDoesntExist(doc.Database, name);
            using (var tw = doc.StartTransaction(true))
                tw.CreateEntity<Line>("Used");
            CADLayerHelper.SetCurrentLayer(doc, "Current");
            // Used holds a line and Current is the current layer, so only Empty is expected to go.
            doc.Database.DeleteLayers(names);
            using (var tw = doc.StartTransaction())
                Assert.Equal(new[] { true, false, true }, names.Select(tw.LayerTable.Has));
        }

        [Fact]
        public void ImageAlreadyInTheDrawingIsDrawnByANewManager()
        {
            var doc = NewDrawing();
            using (var tw = doc.StartTransaction())
            {
                // The first manager puts the image into the drawing; the second finds it already
                // there and still draws exactly one entity.
                new CADImageManager(tw, tw.Db).LoadImage("icon.png");
                var manager = new CADImageManager(tw, tw.Db);
                var created = new List<Entity>();
                manager.DrawImage(created, manager.LoadImage("icon.png"));
                Assert.Single(created);
            }
        }

        [Fact]
        public void UnknownHandleIsReportedAndAskedAgain()
        {
            var doc = NewDrawing();
            var lines = new Queue<string>(new[] { "FFFFF", "*" });
            var output = new StringWriter();
            // A third read would make Dequeue throw on the empty queue, so the prompt has to stop
            // after "*". "FFFFF" is expected to be rejected with a message.
            Application.ReadLine = lines.Dequeue;
            Application.Output = output;
            try { CADHandleHelpers.SelectObjectByHandle(doc); }
            finally { Application.ReadLine = Console.In.ReadLine; Application.Output = Console.Out; }
            Assert.Contains("Not valid oid!", output.ToString());
        }

        [Fact]
        public void PointLevelWithATriangleVertexIsInside()
        {
            // The point (1,1,0) is level with the vertex (2,1,0) and lies inside the triangle.
            Assert.True(global::SharedUtilities.Geometry.TriangleCalculations.IsPointInside(new Point3d(0, 0, 0), new Point3d(2, 1, 0), new Point3d(0, 2, 0), new Point3d(1, 1, 0)));
        }

        [Fact]
        public void NearlyVerticalLineCutsTheCircleAtTopAndBottom()
        {
            // The line is almost vertical at about x = 0.0005; with the value 2 passed here the
            // crossings are expected at Y ±1.
            var result = global::SharedUtilities.Geometry.CircleLineIntersection.GetIntersection(new global::MyUtilities.Geometry.Point2d(), 2, new global::MyUtilities.Geometry.Point2d(0.0005, 0), new global::MyUtilities.Geometry.Point2d(0.0006, 1));
            // Y values are rounded and sorted, so the order of Point1 and Point2 does not matter.
            Assert.Equal(new[] { -1.0, 1.0 }, new[] { result.Point1.Value.Y, result.Point2.Value.Y }.Select(y => Math.Round(y, 6)).OrderBy(y => y));
        }

        [Fact]
        public void InvariantParsingAcceptsThousandsSeparators()
        {
            // Surrounding spaces and a comma thousands separator are accepted, while exponent
            // notation is rejected.
            Assert.Equal(1234.5, DoubleHelper.ParseInvariantDouble(" 1,234.5 "));
            Assert.False(DoubleHelper.IsValidString("1e3"));
            // 1234.567 is rounded to two decimals and written with a comma separator.
            Assert.Equal("1,234.57", 1234.567.ToStringInvariant(2, true));
        }
    }
}
