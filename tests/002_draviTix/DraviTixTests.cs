/*
 * Exercises the NAS plug-in both through a scripted host command line and through direct calls to
 * its loaders, drawer and view models. Session feeds queued lines to the host's ReadLine hook and
 * captures what the host prints. When the next line is "@", Session loads the placeholder block,
 * runs the given action and polls the captured text for a marker, so work done by background tasks
 * is in the drawing before later lines such as LIST are read. Sample reads the embedded test file,
 * Load parses a string synchronously, and Last lets a script answer a prompt with the newest
 * entity's handle.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using _draviTix;
using _draviTix.Models;
using _draviTix.Helpers;
using _draviTix.Models.DrawingData;
using _draviTix.Models.IO;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.ViewModel;
using _draviTix.ViewModel.NASTypeViewChainModels;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Xunit;

namespace Tests.DraviTix
{
    /// <summary>
    /// xUnit does not run classes of one collection in parallel, which matters because Session
    /// swaps the host's static ReadLine and Output hooks.
    /// </summary>
    [Collection("CadHost")]
    public class DraviTixTests
    {
        /// <summary>A command-line session with 002 loaded; "@" runs the entry point (with the placeholder NAS_Block of the
        /// block library in the drawing) and waits until it prints "done".</summary>
        static string Session(System.Action run, string done, params string[] lines)
        {
            // QUIT is queued after the scripted lines so the host's run loop is told to quit once
            // the script is used up.
            var input = new Queue<string>(lines.Concat(new[] { "QUIT" }));
            var text = new StringWriter();
            var output = TextWriter.Synchronized(text); // written by the load's tasks while polled here
            // Snapshots lock the same synchronized wrapper that background writes go through, so
            // the polling below reads a consistent text.
            string Text() { lock (output) return text.ToString(); }
            Application.ReadLine = () =>
            {
                // The "@" marker is taken from the queue instead of being passed to the host. The
                // action runs inside this callback while the host waits for input. A command the
                // action starts can read its own prompts through this same callback, so lines
                // after "@" may be consumed before run returns.
                if (input.Count > 0 && input.Peek() == "@")
                {
                    input.Dequeue();
                    // Path of the block library below the host's support folder, passed with a
                    // trailing separator.
                    var dir = Path.Combine(HostApplicationServices.SupportFolder, "TALNORIO Blöcke") + Path.DirectorySeparatorChar;
                    CadPlugin.Common.CADBlockHelper.LoadBlockFromOutside(Application.DocumentManager.MdiActiveDocument.Database, dir, "NAS_Block");
                    run();
                    // Polls every 100 ms for at most 200 rounds, about 20 s; if the marker never
                    // appears, the script just continues. An empty marker matches at once, since
                    // every string contains the empty string.
                    for (int i = 0; i < 200 && !Text().Contains(done); i++) Thread.Sleep(100);
                }
                // Once the queue is empty the host receives null.
                var line = input.Count > 0 ? input.Dequeue() : null;
                // "{last}" is resolved at the moment it is read, so it names the entity added most
                // recently before this prompt, for example the polyline from a preceding PLINE.
                return line == "{last}" ? Last().ToString() : line;
            };
            Application.Output = output;
            try
            {
                // Start loads the plug-in assembly; Run then reads commands through ReadLine until
                // the script ends.
                CadHost.Host.Start(new[] { typeof(MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally { Application.Output = System.Console.Out; }
            // Carriage returns are dropped so the tests can match line ends with \n alone.
            return Text().Replace("\r", "");
        }

        /// <summary>The handle of the last entity in the drawing.</summary>
        static Handle Last()
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            // Model space is enumerated in its stored order and the last id's handle is taken; an
            // empty model space makes Last() throw.
            using (var tr = db.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Last().Handle;
        }

        static string Sample()
        {
            // Reads the test NAS file embedded in the plug-in assembly under this resource name.
            using (var s = typeof(MyCommands).Assembly.GetManifestResourceStream("_draviTix.Resources.Test_NAS.xml"))
                return new StreamReader(s).ReadToEnd();
        }

        /// <summary>
        /// Blocks on the loader's task, so a failure surfaces as an AggregateException from Result.
        /// </summary>
        static LoadedNAS Load(string xml) => XMLLoader.LoadNASData(new MemoryStream(Encoding.UTF8.GetBytes(xml))).Result;

        [Fact]
        public void DefaultSampleLoadsAndDraws()
        {
            // The session waits for "google.com/maps" in the output, the text this test takes as
            // the end of the default load, before LIST lists the drawn entities.
            var output = Session(MyCommands.NASLoadDefault, "google.com/maps", "@", "", "LIST", "");
            Assert.Contains("MTEXT layer 0: MTEXT \"Alkis NAS: DEMO\"", output);
            // LIST prints each attached value on its own indented line under the entity, so the
            // pattern crosses line ends to tie the parcel's hatch to its number 13.
            Assert.Matches(@"HATCH layer 123_NAS_AX_Flurstueck_SolidSchraffur: .*\n  TALNORIO_TextId = \w+\n  TALNORIO_Number = 13", output);
            Assert.Matches("MTEXT layer 123_NAS_AX_Flurstueck_Nummer: MTEXT \"12\".*\n  TALNORIO_TextType = ParcelNumber", output);
            Assert.Contains("LWPOLYLINE layer 123_NAS_AX_Gebaeude:", output);
            Assert.Matches("MTEXT layer 123_NAS_AX_Gebaeude_Text: MTEXT \"7\"", output);
            // AX_PunktortAU is not among the supported names and the sample has no declaration: its draw switch is off.
            Assert.DoesNotContain("INSERT layer 123_NAS_AX_PunktortAU", output);
            // Boundary point labels keep their MTEXT format prefix and are placed at the point's
            // own coordinates.
            Assert.Contains("MTEXT layer 123_NAS_AX_Grenzpunkt: MTEXT \"\\Q20;560001\" at (444820,5547420,0)", output);
        }

        /// <summary>LoadParcels: its file and type dialogs are WinForms/WPF; the steps after them run as the command runs them.</summary>
        [Fact]
        public void FileWithDeclarationLoadsThroughTheSelectionAndDraws()
        {
            // Inserts an escaped IB_Protokoll declaration as an erlaeuterung element before
            // <enthaelt>, declaring AX_Bauteil 0 times, XY_Unbekannt 3 times and AX_Flurstueck 2
            // times.
            var xml = Sample().Replace("<enthaelt>", "<erlaeuterung>&lt;IB_Protokoll&gt;&lt;objektmenge objektart=\"AX_Bauteil\"&gt;&lt;objektanzahl&gt;0&lt;/objektanzahl&gt;&lt;/objektmenge&gt;"
                + "&lt;objektmenge objektart=\"XY_Unbekannt\"&gt;&lt;objektanzahl&gt;3&lt;/objektanzahl&gt;&lt;/objektmenge&gt;"
                + "&lt;objektmenge objektart=\"AX_Flurstueck\"&gt;&lt;objektanzahl&gt;2&lt;/objektanzahl&gt;&lt;/objektmenge&gt;&lt;/IB_Protokoll&gt;</erlaeuterung><enthaelt>");
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            // The declaration is read from this stream, and the same stream object is handed to
            // the data load inside the session.
            var selection = new LoadSelectionViewModel(XMLDeclarationLoader.LoadDeclaration(stream));
            // The type with a count of 0 is left out, the unknown type is kept with its count, and
            // AX_Flurstueck comes first although it was declared last.
            Assert.Equal(new[] { "AX_Flurstueck:2", "XY_Unbekannt:3" }, selection.Items.Select(i => i.XmlName + ":" + i.Count));

            var output = Session(() =>
            {
                var data = Task.Run(() => XMLLoader.LoadNASData(stream)).Result;  // off the command line's thread, which waits for it
                var draw = new DrawService();
                // The drawer takes the loaded data in the type order held by the definition
                // manager and then draws into the active document; the session waits for "NAS
                // drawer: done".
                draw.LoadFrom(data, NASDefinitionManager.Instance.Order);
                draw.DrawData(Application.DocumentManager.MdiActiveDocument);
            }, "NAS drawer: done", "@", "LIST", "");
            // Both declared parcels get a number label.
            Assert.Equal(2, Regex.Matches(output, "MTEXT layer 123_NAS_AX_Flurstueck_Nummer").Count);
            Assert.Contains("MTEXT layer 123_NAS_AX_Gebaeude_Text: MTEXT \"7\"", output);
        }

        [Fact]
        public void CheckPointTellsInsideFromOutside()
        {
            // PLINE draws a closed 10 by 10 square, and "{last}" hands its handle to CheckPoint,
            // which then tests (5,5) inside it and (20,5) outside it.
            var output = Session(() => new MyCommands().CheckPoint(), "Outside", "PLINE", "0,0", "10,0", "10,10", "0,10", "C", "@",
                "{last}", "5,5", "20,5", "*", "LIST", "");
            Assert.Contains("5,5Inside", output);
            Assert.Contains("20,5Outside", output);
            // The listing also shows an entity from the outside point (20,5) to (10,5), a point on
            // the square's right edge.
            Assert.Contains("vertices (20,5)b4 (10,5)", output);
        }

        [Fact]
        public void BrokenMemberBecomesAnErrorAndTheRestLoads()
        {
            // A minus sign in one coordinate of a position list makes that member fail. It becomes
            // the single error, while one parcel and the building still load.
            var data = Load(Sample().Replace("444840 5547440 444820 5547440", "444840 5547440 -444820 5547440"));
            Assert.Single(data.Errors);
            Assert.Single(data.Nodes.OfType<NAS_Flurstueck>());
            Assert.Single(data.Nodes.OfType<NAS_Gebaude>());
        }

        [Fact]
        public void HeightPointLoadsWithItsDimensionOnThePosOrOnThePoint()
        {
            var doc = new XmlDocument();
            // The first point carries srsDimension on gml:pos in the GML namespace; the second
            // carries it unprefixed on gml:Point.
            doc.LoadXml("<r xmlns:gml=\"http://www.opengis.net/gml/3.2\"><PositionBodenmonument><gml:Point><gml:pos gml:srsDimension=\"1\">-1.25</gml:pos></gml:Point></PositionBodenmonument>"
                + "<PositionBodenmonument><gml:Point srsDimension=\"1\"><gml:pos>215.3</gml:pos></gml:Point></PositionBodenmonument></r>");
            var heights = doc.DocumentElement.ChildNodes.Cast<XmlNode>().Select(PointLoader.LoadPoint).Select(p => $"{p.X} {p.Y} {p.Z}");
            // With one dimension, the only value becomes Z, and X and Y stay 0.
            Assert.Equal(new[] { "0 0 -1.25", "0 0 215.3" }, heights);
        }

        [Fact]
        public void SearchByLevelsWalksAFileWithManyFeatures()
        {
            var doc = new XmlDocument();
            // Builds 50,000 sibling <enthaelt> elements, each with an AX_Grenzpunkt one level
            // below.
            doc.LoadXml("<AX_Bestandsdatenauszug>" + string.Concat(Enumerable.Repeat("<enthaelt><AX_Grenzpunkt/></enthaelt>", 50000)) + "</AX_Bestandsdatenauszug>");
            // With no depth limit, every one of them must be returned.
            Assert.Equal(50000, doc.DocumentElement.FindNodesByLevels("AX_Grenzpunkt", int.MaxValue).Count);
        }

        /// <summary>MarkParcelFromText: pointing at a parcel and away again gives its hatch and label their colours back.</summary>
        [Fact]
        public void HighlightedParcelGetsItsColoursBack()
        {
            string colours = null;
            // The empty marker means there is no wait after the action.
            Session(() =>
            {
                var db = Application.DocumentManager.MdiActiveDocument.Database;
                // The hatch gets a true colour and the text ByLayer (index 256), so both kinds of
                // colour have to come back exactly.
                var hatch = new Hatch { Color = Teigha.Colors.Color.FromRgb(200, 10, 10) };
                var text = new MText { Contents = "12", ColorIndex = 256 };
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    foreach (var e in new Entity[] { hatch, text }) { ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); }
                    tr.Commit();
                }
                // VisibleData is a nested type reached through reflection; '+' separates nested
                // type names in a runtime type name.
                var type = typeof(MyCommands).Assembly.GetType("_draviTix.DisplaySelectionManager+VisibleData");
                var data = System.Activator.CreateInstance(type);
                type.GetProperty("HatchId").SetValue(data, hatch.Id);
                type.GetProperty("TextId").SetValue(data, text.Id);
                using (var tw = Application.DocumentManager.MdiActiveDocument.StartTransaction(true))
                {
                    // Highlight and Unhighlight run in the same write transaction; afterwards a
                    // new transaction reads the stored colours.
                    type.GetMethod("Highlight").Invoke(data, new object[] { tw, hatch.Id });
                    type.GetMethod("Unhighlight").Invoke(data, new object[] { tw, hatch.Id });
                }
                using (var tr = db.TransactionManager.StartTransaction())
                    colours = ((Entity)tr.GetObject(hatch.Id, OpenMode.ForRead)).Color + " " + ((Entity)tr.GetObject(text.Id, OpenMode.ForRead)).Color;
            }, "", "@");
            // The true colour prints as its RGB triple and ByLayer as BYLAYER.
            Assert.Equal("200,10,10 BYLAYER", colours);
        }

        /// <summary>1234NASConnections: the chains behind the type-chain view.</summary>
        [Fact]
        public void ConnectionChainsGroupTheLinksByType()
        {
            var data = Load(Sample());
            var chains = new LoadedNASConnectionChains();
            // Initialize builds the links between the loaded nodes, and Process groups them into
            // the chains the view model shows.
            chains.Initialize(data);
            var view = new NASTypeChainViewModel(NASTypeChainProcessor.Process(chains));
            // In the building group, a NAS_AP_PTO node is among the inputs and an address node is
            // among the outputs.
            var building = view.Groups.Single(g => g.GroupName == "AX_Gebaeude");
            Assert.Contains(building.Inputs.SelectMany(i => i.Items), n => n is NAS_AP_PTO);
            Assert.Contains(building.Outputs.SelectMany(i => i.Items), n => n is NAS_AX_LagebezeichnungMitHausnummer);

            // Exactly one group forms for this term, holding the two nodes whose ids are checked
            // below.
            var search = new _draviTix.ViewModel.PropertySearchModels.PropertySearchViewModel(data) { SearchTerm = "PUNKTKENN" };
            var found = Assert.Single(search.Groups);
            Assert.Equal(new[] { "DEGP0001", "DEGP0002" }, found.Nodes.Select(n => n.Id).OrderBy(x => x));
        }

        /// <summary>MarkParcelFromText: the host highlights what the cursor is on; the overrule reports it (hatches flagged).</summary>
        [Fact]
        public void HighlightOverruleReportsEntitiesAndFlagsHatches()
        {
            var reported = new List<string>();
            Session(() =>
            {
                MyCommands.NASLoadDefault();
                // A fixed 4 s wait inside the action lets the default load draw before entities
                // are fetched; the marker wait in Session only starts after the action returns.
                Thread.Sleep(4000);
                var overrule = new ParcelHighlightOverrule();
                // Each event records the entity's type name, plus " hatch" when the event's
                // IsHighlighted is set.
                overrule.Highlighted += e => reported.Add(e.SourceObjectId.GetObject(OpenMode.ForRead).GetType().Name + (e.IsHighlighted ? " hatch" : ""));
                Overrule.AddOverrule(RXObject.GetClass(typeof(Entity)), overrule, false);
                // Overruling is a global switch, so it is turned off again below together with the
                // removal, leaving no overrule active for later tests.
                Overrule.Overruling = true;
                var db = Application.DocumentManager.MdiActiveDocument.Database;
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                    var all = ms.Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
                    all.OfType<Hatch>().First().Highlight();
                    all.OfType<MText>().First(t => t.Contents == "12").Highlight();
                }
                Overrule.RemoveOverrule(RXObject.GetClass(typeof(Entity)), overrule);
                Overrule.Overruling = false;
            }, "google.com/maps", "@");
            // Exactly one event each for the first hatch and the text "12", in the order they were
            // highlighted.
            Assert.Equal(new[] { "Hatch hatch", "MText" }, reported);
        }
    }
}
