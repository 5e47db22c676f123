/*
 * Runs the file converter on LandXML alignments written into fresh temporary folders, then checks
 * its .040 and .021 exports, the axis polylines it draws, and the LandXML it produces when reading
 * those exports back as Format021. Each conversion test first adds a new document, and the drawn
 * axis is then looked up in that document's current space inside a transaction. The last few tests
 * call the clothoid generator and the parabolic-curve radius calculator directly. They check the
 * radii those helpers derive from lengths and grades.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bricscad.ApplicationServices;
using FileConverter;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests.FileConverterTests
{
    /// <summary>
    /// Putting the class in the CadHost collection keeps xUnit from running these tests in parallel
    /// with other tests of that collection, which share the one CAD host.
    /// </summary>
    [Collection("CadHost")]
    public class FileConverterTests
    {
        // A line along +X, a clothoid (A 100, L 50) turning left into an arc of R 200, 30 long; points "north east".
        internal const string LandXml = @"<LandXML><Alignments><Alignment name=""A1"" length=""180"" staStart=""0""><CoordGeom>
<Line staStart=""0"" length=""100"" dir=""1.5707963268""><Start>0 0</Start><End>0 100</End></Line>
<Spiral staStart=""100"" length=""50"" dirStart=""1.5707963268"" dirEnd=""1.4457963268"" rot=""ccw"" spiType=""clothoid"" radiusStart=""INF"" radiusEnd=""200"" constant=""100"" theta=""0.125"">
<Start>0 100</Start><PI>0 133.360655969</PI><End>2.081009340 149.921931514</End></Spiral>
<Curve staStart=""150"" length=""30"" dirStart=""1.4457963268"" dirEnd=""1.2957963268"" rot=""ccw"" radius=""200"">
<Start>2.081009340 149.921931514</Start><Center>200.520542786 124.986984837</Center><End>8.035503261 179.296372228</End></Curve>
</CoordGeom><Profile><ProfAlign><PVI>0 100</PVI><CircCurve radius=""2000"" length=""20"">90 101</CircCurve><PVI>180 100</PVI></ProfAlign></Profile></Alignment></Alignments></LandXML>";

        /// <summary>
        /// Each call builds a new folder name from a GUID in "N" format (32 hex digits, no
        /// hyphens), so one test's exports never land among another test's or an earlier run's
        /// files.
        /// </summary>
        static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "fc" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void LandXmlConvertsToDA40AndDA21AndBack()
        {
            var doc = Application.DocumentManager.Add("");
            var dir = NewDir();
            var xml = Path.Combine(dir, "axis.xml");
            File.WriteAllText(xml, LandXml);

            // DrawAxisPolyline makes the conversion draw the axis in the current space, which the
            // transaction below reads.
            var p = new ConversionParameters { SourceType = FileType.LandXML, FullFilePath = xml, DrawAxisPolyline = true };
            p.ExportTypes.Add(FileType.D40);
            p.ExportTypes.Add(FileType.D21);
            var result = new MyCommands().Convert(p);
            Assert.True(result.Success);
            var files = result.Axes.Single().ExportFiles.Select(f => f.ExportFilePath).ToList();
            var d40 = files.Single(f => f.EndsWith(".040"));
            var d21 = files.Single(f => f.EndsWith(".021"));
            Assert.Equal(4, File.ReadAllLines(d40).Length);
            Assert.Equal(3, File.ReadAllLines(d21).Length);
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead);
                // The layer name is "123_LandXML_Import_" plus the alignment name, and Single
                // fails if that layer holds no polyline or more than one.
                var axis = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().Single(pl => pl.Layer == "123_LandXML_Import_A1");
                // The drawn length is the sum of the three elements, 100 + 50 + 30 = 180, checked
                // to one decimal place.
                Assert.Equal(180, axis.Length, 1);
            }

            // Reading back takes the .040 file as the main file and the .021 as the secondary one,
            // both under the Format021 source type.
            var back = new MyCommands().Convert(new ConversionParameters
            {
                SourceType = FileType.Format021, FullFilePath = d40, SecondaryFilePath = d21,
                ExportTypes = { FileType.LandXML },
            });
            var geom = XDocument.Load(back.Axes.Single().ExportFiles.Single().ExportFilePath).Descendants("CoordGeom").Single().Elements().ToList();
            Assert.Equal(new[] { "Line", "Spiral", "Curve" }, geom.Select(e => e.Name.LocalName));
            // The End element holds "x y" separated by a space, so the source end 8.035503261
            // 179.296372228 should come back as 8.04 and 179.30 at two decimals.
            var end = geom[2].Element("End").Value.Split(' ').Select(double.Parse).ToArray();
            Assert.Equal(8.04, end[0], 2);
            Assert.Equal(179.30, end[1], 2);
            Assert.Equal("ccw", (string)geom[1].Attribute("rot"));
            Assert.Equal(Math.PI / 2, (double)geom[0].Attribute("dir"), 6);
            // The radius is formatted with "0", so a read-back value such as 199.9999 still
            // compares equal to "200".
            Assert.Equal("200", ((double)geom[2].Attribute("radius")).ToString("0"));
            // The source profile has three children, two PVIs with the CircCurve between them, and
            // all three are expected to survive the round trip.
            Assert.Equal(3, XDocument.Load(back.Axes.Single().ExportFiles.Single().ExportFilePath).Descendants("ProfAlign").Single().Elements().Count());
        }

        [Fact]
        public void ArcOfThreeQuarterTurnIsDrawnWhole()
        {
            var doc = Application.DocumentManager.Add("");
            var xml = Path.Combine(NewDir(), "loop.xml");
            // A line east, then a ccw arc of R 10 turning 270° (10 * 3π/2 long) to head south.
            File.WriteAllText(xml, @"<LandXML><Alignments><Alignment name=""L1"" length=""147.123889804"" staStart=""0""><CoordGeom>
<Line staStart=""0"" length=""100"" dir=""1.5707963268""><Start>0 0</Start><End>0 100</End></Line>
<Curve staStart=""100"" length=""47.123889804"" dirStart=""1.5707963268"" dirEnd=""3.1415926536"" rot=""ccw"" radius=""10"">
<Start>0 100</Start><Center>10 100</Center><End>10 90</End></Curve>
</CoordGeom></Alignment></Alignments></LandXML>");
            // No export types are added, so this conversion only draws the axis.
            new MyCommands().Convert(new ConversionParameters { SourceType = FileType.LandXML, FullFilePath = xml, DrawAxisPolyline = true });
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead);
                var axis = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().Single(pl => pl.Layer == "123_LandXML_Import_L1");
                // 100 + 10 · 3π/2 ≈ 147.12 only holds if the arc is drawn over its full 270°;
                // drawing the short 90° way round between the same ends would give about 115.71.
                Assert.Equal(147.12, axis.Length, 2);
            }
        }

        [Fact]
        public void DA40FileOfTwoAxesGivesEachItsOwnSections()
        {
            Application.DocumentManager.Add("");
            var dir = NewDir();
            var xml = Path.Combine(dir, "two.xml");
            // Copies the whole first Alignment element up to the closing Alignments tag and
            // renames it A2, so the file holds two identical axes that differ only in name.
            var first = LandXml.IndexOf("<Alignment ");
            var second = LandXml.Substring(first, LandXml.IndexOf("</Alignments>") - first).Replace(@"name=""A1""", @"name=""A2""");
            File.WriteAllText(xml, LandXml.Replace("</Alignments>", second + "</Alignments>"));
            var result = new MyCommands().Convert(new ConversionParameters { SourceType = FileType.LandXML, FullFilePath = xml, ExportTypes = { FileType.D40 } });
            var d40 = Path.Combine(dir, "both.040");
            // Each axis is exported to its own .040 file, so their lines are joined into one file
            // to make a two-axis input for reading back.
            File.WriteAllLines(d40, result.Axes.SelectMany(a => File.ReadAllLines(a.ExportFiles.Single().ExportFilePath)));

            var back = new MyCommands().Convert(new ConversionParameters { SourceType = FileType.Format021, FullFilePath = d40, ExportTypes = { FileType.LandXML } });
            Assert.Equal(2, back.Axes.Count());
            foreach (var axis in back.Axes)
            {
                var geom = XDocument.Load(axis.ExportFiles.Single().ExportFilePath).Descendants("CoordGeom").Single().Elements();
                Assert.Equal(new[] { "Line", "Spiral", "Curve" }, geom.Select(e => e.Name.LocalName));
            }
        }

        [Fact]
        public void SpiralWithoutConstantTakesItFromLengthAndRadius()
        {
            Application.DocumentManager.Add("");
            var xml = Path.Combine(NewDir(), "noconstant.xml");
            // Without the constant attribute the clothoid parameter has to be derived: A = √(R·L)
            // = √(200 · 50) = 100.
            File.WriteAllText(xml, LandXml.Replace(@" constant=""100""", ""));
            var d40 = new MyCommands().Convert(new ConversionParameters { SourceType = FileType.LandXML, FullFilePath = xml, ExportTypes = { FileType.D40 } }).Axes.Single().ExportFiles.Single().ExportFilePath;

            var back = new MyCommands().Convert(new ConversionParameters { SourceType = FileType.Format021, FullFilePath = d40, ExportTypes = { FileType.LandXML } });
            var spiral = XDocument.Load(back.Axes.Single().ExportFiles.Single().ExportFilePath).Descendants("Spiral").Single();
            Assert.Equal(100, (double)spiral.Attribute("constant"), 3);
        }

        [Fact]
        public void ReversedClothoidKeepsEachRadiusAtItsEnd()
        {
            // A 100 from length 50 back to 20: R 200 at the start, R 500 at the end
            var p = FileConverter.Clothoide.ClothoideGenerator.Create(Teigha.Geometry.Point3d.Origin, Teigha.Geometry.Vector2d.XAxis, 100, 50, 20).ClothoideParameters;
            // With A² = 10000 the radius at each length is A²/L, so 10000 / 50 = 200 at the start
            // and 10000 / 20 = 500 at the end.
            Assert.Equal((200.0, 500.0), (p.StartRadius, p.EndRadius));
        }

        [Fact]
        public void ParaCurveRadiusAfterAFlatLeg()
        {
            // flat, then rising 2 %: a rounding 20 long has R = 20 / 0.02 = 1000
            var current = new FileConverter.Models.LandXML.Profiles.LandXMLProfile { Station = 100, Height = 100, Length = 20 };
            // The calculator receives the neighbours before and after the rounding and writes the
            // result into the middle object's Radius. The grade changes from 0 to (102 − 100) /
            // (200 − 100) = 0.02.
            FileConverter.Helpers.ParaCurveRadiusCalculator.Calculate1(new() { Station = 0, Height = 100 }, current, new() { Station = 200, Height = 102 });
            Assert.Equal(1000, current.Radius, 0);
        }

        [Fact]
        public void ParaCurveAtTheEndOfAProfileStopsTheLoad()
        {
            Application.DocumentManager.Add("");
            var xml = Path.Combine(NewDir(), "para.xml");
            // Replacing the last PVI makes the profile end on a parabolic curve instead of a plain
            // point.
            File.WriteAllText(xml, LandXml.Replace("<PVI>180 100</PVI>", "<ParaCurve length=\"20\">180 100</ParaCurve>"));
            var p = new ConversionParameters { SourceType = FileType.LandXML, FullFilePath = xml, ExportTypes = { FileType.D21 } };
            // The conversion raises a NotSupportedException with this exact message, rather than
            // returning a result with Success false.
            Assert.Equal("ParaCurve can't be first or last!", Assert.Throws<NotSupportedException>(() => new MyCommands().Convert(p)).Message);
        }
    }
}
