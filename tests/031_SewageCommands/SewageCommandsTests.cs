/*
 * Runs the sewage commands inside CadHost: a line is typed for each prompt, then the printed
 * output and the model space are checked. Session clears the shared input queue, points
 * Application.ReadLine at it, starts CadHost with the command assembly and types. Typed queues
 * more lines and runs the host again in the same drawing while capturing the output. Most tests
 * first insert library blocks and QUIT, then pick entities by Handle and run a command. The class
 * sits in the CadHost collection so xUnit runs these tests one after another, since input and
 * Application are shared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using SewageCommands.KBlock;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace Tests.SewageCommands
{
    [Collection("CadHost")]
    public class SewageCommandsTests
    {
        /// <summary>
        /// Shared by Session and Typed; ReadLine returns null once it is empty.
        /// </summary>
        static readonly Queue<string> input = new Queue<string>();

        /// <summary>A typed CadHost session with 031 loaded, in a new drawing; returns what it printed.</summary>
        static string Session(params string[] lines)
        {
            input.Clear();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            CadHost.Host.Start(new[] { typeof(global::SewageCommands.MyCommands).Assembly.Location });
            return Typed(lines);
        }

        /// <summary>Goes on typing in the same drawing.</summary>
        static string Typed(params string[] lines)
        {
            foreach (var l in lines) input.Enqueue(l);
            var output = new StringWriter();
            Application.Output = output;
            try { CadHost.Host.Run(); }
            finally { Application.Output = System.Console.Out; }
            // Removing \r makes the assertions independent of line endings.
            return output.ToString().Replace("\r", "");
        }

        /// <summary>INSERT of a library block, attributes answered in order (the rest left empty).</summary>
        static IEnumerable<string> Insert(string block, string at, int attributes, params string[] values) =>
            new[] { "INSERT", block, at, "", "" }.Concat(Enumerable.Range(0, attributes).Select(i => i < values.Length ? values[i] : ""));

        /// <summary>
        /// Index into the model space in the order it enumerates its entities. The tests count on
        /// that being the order in which the entities were made.
        /// </summary>
        static string Handle(int n) => ModelSpace().ElementAt(n).Handle.ToString();

        static List<Entity> ModelSpace()
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            using (var tr = db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                    .Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        static Dictionary<string, AttributeReference> Attributes(BlockReference br)
        {
            using (var tr = br.Database.TransactionManager.StartTransaction())
                return br.AttributeCollection.Cast<ObjectId>().Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).ToDictionary(a => a.Tag);
        }

        [Fact]
        public void CreatePipeDrawsThePipeWithLabelsAndReportsTheLengths()
        {
            Session(Insert("SW_Schacht", "0,0,100", 4, "S1").Concat(Insert("SW_Schacht", "20,0,99", 4, "S2")).Concat(new[] { "QUIT" }).ToArray());
            var start = Handle(0); var end = Handle(1);
            // The two picks are the shafts at z 100 and 99, which are 20 apart.
            var output = Typed("123CREATEPIPE", "Nein", "Freispiegelleitung", start, end, "Regenwasser", "300", "PVC", "*", "QUIT");
            Assert.Contains("Gesamt-Rohre: 1", output);
            // sqrt(20² + 1²) = sqrt(401) ≈ 20.025, printed as 20.02. The 2D length is 20.00 and
            // the slope 1/20 gives 50‰.
            Assert.Contains("Gesamt-Länge in 3D: 20.02m", output);
            Assert.Contains("Gesamt-Länge in 2D: 20.00m", output);
            var texts = ModelSpace().OfType<DBText>().Select(t => t.TextString).ToList();
            Assert.Contains("300 ", texts);
            Assert.Contains("PVC  - ", texts);
            Assert.Contains("50.0‰", texts);
            Assert.Equal(3, ModelSpace().OfType<Polyline>().Count(p => p.Layer == "123_KDraw_LinienTyp_Farbe"));
        }

        [Fact]
        public void PressurePipeWithInnerSlopeRunsThroughTheConnectionPoints()
        {
            // Shaft at 0, connection points at 0.5 and 19.5, shaft at 20; the four are picked in
            // that order.
            Session(Insert("SW_Schacht", "0,0,101", 4, "S1").Concat(Insert("Schacht_RAP_A", "0.5,0,100", 4)).Concat(Insert("Schacht_RAP_E", "19.5,0,99.5", 4))
                .Concat(Insert("SW_Schacht", "20,0,100.5", 4, "S2")).Concat(new[] { "QUIT" }).ToArray());
            var picked = Enumerable.Range(0, 4).Select(Handle).ToArray();
            var output = Typed(new[] { "123CREATEPIPE", "Ja", "Druckleitung" }.Concat(picked).Concat(new[] { "2.5", "Schmutzwasser", "250", "PE", "*", "QUIT" }).ToArray());
            // 20.01 matches sqrt(20² + 0.5²) between the two shafts. 19.00 is the horizontal
            // distance between the connection points.
            Assert.Contains("Gesamt-Länge in 3D: 20.01m", output);
            Assert.Contains("Gesamt-Länge in 2D: 19.00m", output);
            Assert.Contains("PN 2.5 - ", ModelSpace().OfType<DBText>().Select(t => t.TextString));
            // The last 3D polyline passes through every pick at its own height.
            using (var tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                Assert.Equal(new[] { 101, 100, 99.5, 100.5 }, ModelSpace().OfType<Polyline3d>().Last().Cast<ObjectId>().Select(id => ((PolylineVertex3d)tr.GetObject(id, OpenMode.ForRead)).Position.Z));
        }

        [Fact]
        public void CreatePipeCancelledInTheFirstPassDrawsNothing()
        {
            Session(Insert("SW_Schacht", "0,0,100", 4, "S1").Concat(new[] { "QUIT" }).ToArray());
            // * is typed where the first pick is expected.
            var output = Typed("123CREATEPIPE", "Ja", "Druckleitung", "*", "QUIT");
            Assert.Contains("Canceled!", output);
            // Only the inserted shaft remains.
            Assert.Single(ModelSpace());
        }

        [Fact]
        public void KBlockInsertsShaftPointBlocksAlongThe3dPolylines()
        {
            // The six library blocks with their attribute counts are inserted first, so their
            // definitions exist in the drawing.
            var blocks = new[] { ("Schacht_SMP", 19), ("Schacht_SMP2", 2), ("Schacht_DMP", 2), ("Schacht_RAP_A", 4), ("Schacht_RAP_E", 4), ("Schacht_Abdeckung", 1) };
            Session(blocks.SelectMany((b, i) => Insert(b.Item1, $"100,{100 + 10 * i},0", b.Item2))
                .Concat(new[] { "3DPOLY", "0,0,100", "10,0,99", "20,0,98", "", "3DPOLY", "0,0,102", "10,0,101", "20,0,100", "", "QUIT" }).ToArray());
            // Entities 6 and 7 are the two 3D polylines that follow the six inserts. The answers 1
            // and 5 are the type and the start index.
            var smp = Handle(6); var dmp = Handle(7);
            Typed("123KBLOCK", smp, dmp, "1", "5", "QUIT");
            var placed = ModelSpace().OfType<BlockReference>().Skip(6).ToList();
            Assert.Equal(new[] { "Schacht_SMP", "Schacht_DMP", "Schacht_SMP", "Schacht_DMP", "Schacht_SMP", "Schacht_DMP" }, placed.Select(b => b.Name));
            // The second vertex gets index 5 + 1 = 6 and height 99. The upper polyline gives 101
            // there, and (101 - 99) × 1000 = 2000 mm.
            var second = Attributes(placed[2]);
            Assert.Equal("6", second["BEZEICHNUNG"].TextString);
            Assert.Equal("99.00 m", second["HOEHE"].TextString);
            Assert.Equal("101.00", second["OFG"].TextString);
            Assert.Equal("2000", second["G-HOEHE-MM"].TextString);
            Assert.Equal("123_KBlock_Schacht_DMP", placed[3].Layer);
            // Enter takes the offered defaults: type 1 and start index 1.
            Typed("123KBLOCK", smp, "", "", "", "QUIT");
            // Skips the 6 library blocks and the 6 from the first run. Only three blocks follow,
            // one for each vertex of the first polyline.
            var again = ModelSpace().OfType<BlockReference>().Skip(12).ToList();
            Assert.Equal(new[] { "1", "2", "3" }, again.Select(b => Attributes(b)["BEZEICHNUNG"].TextString));
        }

        [Fact]
        public void DrawBlocksAsTheNetworkCallsItWritesInletValuesOntoTheShaftPoint()
        {
            var blocks = new[] { ("Schacht_SMP", 19), ("Schacht_SMP2", 2), ("Schacht_DMP", 2), ("Schacht_RAP_A", 4), ("Schacht_RAP_E", 4), ("Schacht_Abdeckung", 1) };
            Session(blocks.SelectMany((b, i) => Insert(b.Item1, $"100,{100 + 10 * i},0", b.Item2)).Concat(new[] { "QUIT" }).ToArray());
            // BEZEICHNUNG is the prefix plus the start index: SH1. The diameters 0.3 and 0.2
            // become 300 and 200, and the heights are taken from the points' z.
            var shaft = new ShaftPoints { SMP = new Point3d(0, 0, 100), RAPout = new Point3d(1, 0, 100), RAPOutDiameter = 0.3, CreateBlock_SMP = true, CreateBlock_RAPout = true };
            shaft.PipeIns.Add(new ShaftPipeIn { Point = new Point3d(0, 1, 100.25), Diameter = 0.2, CreateBlock = true });
            var data = new BlockCreationData { Name = new BlockNameData { StartIndex = 1, Prefix = "SH" } };
            data.Shafts.Add(shaft);
            // Called directly, without prompts. The layer names are passed in and show up on the
            // placed blocks.
            CommandKBlock.DrawBlocks(Application.DocumentManager.MdiActiveDocument, data, new KBlockLayerNames { SMP = "N_SMP", RAP = "N_RAP" });
            var placed = ModelSpace().OfType<BlockReference>().Skip(6).ToList();
            Assert.Equal(new[] { "Schacht_SMP:N_SMP", "Schacht_RAP_A:N_RAP", "Schacht_RAP_E:N_RAP" }, placed.Select(b => b.Name + ":" + b.Layer));
            var smp = Attributes(placed[0]);
            Assert.Equal(new[] { "SH1", "100.00", "300", "200", "100.25", "270.00" }, new[] { "BEZEICHNUNG", "A-HOEHE", "A-DN", "E1-DN", "E1-HOEHE", "E1-WINKEL" }.Select(t => smp[t].TextString));
            // The third placed block carries the inlet angle too.
            Assert.Equal("270.00", Attributes(placed[2])["WINKEL"].TextString);
        }

        [Fact]
        public void CreateShaftBuildsTheShaftBlockWithCoverAndAttributesFromTheGroup()
        {
            // The four blocks are named S1-1 to S1-4, and the assertion below expects their shaft
            // to be named S1.
            Session(Insert("RW_Schacht", "11,10,98", 4, "S1-1").Concat(Insert("RW_Schacht", "9,10,98.2", 4, "S1-2")).Concat(Insert("MW_Schacht", "10,11,98.1", 4, "S1-3"))
                .Concat(Insert("SW_Schacht", "10,10,100", 4, "S1-4")).Concat(Insert("RegelSchacht", "50,50,0", 16)).Concat(Insert("Schachtdeckel", "60,50,0", 16))
                .Concat(Insert("Schacht_Abdeckung", "70,50,0", 1)).Concat(new[] { "PLINE", "0,10", "40,10", "", "QUIT" }).ToArray());
            var picked = string.Join(" ", Enumerable.Range(0, 4).Select(Handle));
            // The alignment polyline runs through the shaft centre, so the cover keeps its +X side.
            var output = Typed("123CREATESHAFT", picked, "tabControl1=0", "checkBoxBauwerk=False", "comboBoxPipeIn=RW_Schacht", "comboBoxPipeOut=MW_Schacht", "comboBoxCoverT=SW_Schacht",
                "comboBoxShaftT=RegelSchacht", "comboBoxCoverS=Schachtdeckel", "buttonDmpAlignment", Handle(7),
                "buttonPAttributesShaft", "listBoxAttributes=TIEFE", "textBoxPrefix=T=", "textBoxSuffix=m", "", "", "QUIT");
            Assert.Contains("Schacht-Blöcke erstellt: 1", output);
            var shaft = ModelSpace().OfType<BlockReference>().Single(b => b.Layer == "123_KSNeu");
            Assert.Equal("RegelSchacht", shaft.Name);
            Assert.Equal(10, shaft.Position.X, 6);
            Assert.Equal(10, shaft.Position.Y, 6);
            var a = Attributes(shaft);
            // The cover is at 100. The lowest pipe among 98, 98.2 and 98.1 is 98, and the depth
            // 100 - 98 = 2 becomes T=2m with the typed prefix and suffix.
            Assert.Equal(new[] { "S1", "100", "98", "T=2m" }, new[] { "BEZEICHNUNG", "DECKELHOEHE", "SOHLHOEHE", "TIEFE" }.Select(t => a[t].TextString));
            var cover = ModelSpace().OfType<BlockReference>().Single(b => b.Layer == "123_KSNeu_Schacht_Abdeckung");
            Assert.Equal("S1", Attributes(cover)["BEZEICHNUNG"].TextString);
            // The cover block sits 0.65 from the shaft centre along +X.
            Assert.Equal(10.65, cover.Position.X, 6);
            Assert.Contains("Label (BlockName, Height, Measure) for block RegelSchacht", output);
        }

        [Fact]
        public void CreateShaftFromBauwerkBlocksWithoutPipesPutsTheInvertAtTheCover()
        {
            Session(Insert("RW_Schacht", "11,10,98", 4, "S1-1").Concat(Insert("RW_Schacht", "9,10,98.2", 4, "S1-2")).Concat(Insert("SW_Schacht", "10,10,100", 4, "S1-3"))
                .Concat(Insert("RegelSchacht", "50,50,0", 16)).Concat(Insert("Schachtdeckel", "60,50,0", 16)).Concat(Insert("Schacht_Abdeckung", "70,50,0", 1)).Concat(new[] { "QUIT" }).ToArray());
            var output = Typed("123CREATESHAFT", string.Join(" ", Enumerable.Range(0, 3).Select(Handle)), "tabControl1=0", "checkBoxBauwerk=True", "comboBoxBauwerk=RW_Schacht",
                "comboBoxPipeIn=None", "comboBoxPipeOut=None", "comboBoxCoverT=SW_Schacht", "comboBoxShaftT=RegelSchacht", "comboBoxCoverS=Schachtdeckel", "", "QUIT");
            Assert.Contains("Schacht-Blöcke erstellt: 1", output);
            var shaft = ModelSpace().OfType<BlockReference>().Single(b => b.Layer == "123_KSNeu");
            // With no pipes chosen, the shaft is placed at the cover height of 100, and its invert
            // reads None.
            Assert.Equal(100, shaft.Position.Z, 6);
            Assert.Equal("None", Attributes(shaft)["SOHLHOEHE"].TextString);
        }

        [Fact]
        public void CreateShaftWithoutAShaftBlockDrawsOnlyTheCircleOfTheChosenDiameter()
        {
            Session(Insert("Schacht_SMP", "10,10,98", 19, "S1-1").Concat(Insert("SW_Schacht", "10,10,100", 4, "S1-2")).Concat(Insert("Schacht_Abdeckung", "70,50,0", 1)).Concat(new[] { "QUIT" }).ToArray());
            // The diameter is chosen as 1000, and the drawn circle measures 1 in drawing units.
            var output = Typed("123CREATESHAFT", Handle(0) + " " + Handle(1), "tabControl1=1", "comboBoxSmp=Schacht_SMP", "comboBoxCoverS=SW_Schacht", "listBoxDiameters=1000", "", "QUIT");
            Assert.Contains("Schacht-Blöcke erstellt: 1", output);
            Assert.Equal(1, ModelSpace().OfType<Circle>().Single().Diameter, 6);
        }

        [Fact]
        public void TestLinetypeDrawsOneLineInEachNewLinetype()
        {
            Session("123TestLinetype", "QUIT");
            var lines = ModelSpace().OfType<Line>().ToList();
            // One line for each new linetype, spaced 0.3 apart downwards.
            Assert.Equal(new[] { 0, -0.3, -0.6 }, lines.Select(l => System.Math.Round(l.StartPoint.Y, 6)));
            using (var tr = lines[0].Database.TransactionManager.StartTransaction())
                Assert.All(lines, l => Assert.Equal(3, ((LinetypeTableRecord)tr.GetObject(l.LinetypeId, OpenMode.ForRead)).NumDashes));
            Assert.Equal(3, lines.Select(l => l.Linetype).Distinct().Count(n => n.StartsWith("Line_")));
        }

        [Fact]
        public void ShaftNameChoicesAreKeptForTheNextRename()
        {
            var model = new global::SewageCommands.ShaftRename.Views.ShaftNameModel { Step = 0, UsePadding = true, DigitsNr = 4 };
            model.NameParts.Single(p => p.Name == "StreetId").Value = "HS";
            // The saved choices are read by the next model created.
            model.Save();
            var next = new global::SewageCommands.ShaftRename.Views.ShaftNameModel();
            // Step comes back one higher than it was saved, while the padding settings are kept as
            // saved.
            Assert.Equal((1, true, 4), (next.Step, next.UsePadding, next.DigitsNr));
            Assert.Equal("HS", next.NameParts.Single(p => p.Name == "StreetId").Value);
        }

        [Fact]
        public void ScaleSymbolScalesTheBlockAndKeepsItsAttributes()
        {
            Session(Insert("SW_Schacht", "10,10,0", 4, "S1", "100.5").Concat(new[] { "QUIT" }).ToArray());
            var br = (BlockReference)ModelSpace()[0];
            // Tag, height, position and text are captured before scaling.
            var before = Attributes(br).Values.Select(a => (a.Tag, a.Height, a.Position, a.TextString)).ToList();
            Typed("scaleSymbol", br.Handle.ToString(), "2", "QUIT");
            br = (BlockReference)ModelSpace()[0];
            Assert.Equal(2, br.ScaleFactors.X, 6);
            // After scaling by 2, each attribute keeps its tag, height, position and text.
            Assert.Equal(before, Attributes(br).Values.Select(a => (a.Tag, a.Height, a.Position, a.TextString)));
        }
    }
}
