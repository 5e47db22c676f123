/*
 * Tests the BrameFen sewage network code inside the CadHost host. The tests build a three-shaft
 * network from a drawn 3D polyline, store and reload it, draw it in 2D and 3D, round-trip it
 * through Isybau XML, pass longitudinal sections to the 123 interop data and check pipe geometry.
 * Most tests begin with NewNetwork, which starts the host, fills the drawing through Typed and
 * answers the creation prompts from the shared input queue. Application.ReadLine reads that queue,
 * so every answer is enqueued before the call that asks for it. Geometry tests build pipes,
 * segments or path types directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using BrameFen.CADModels;
using BrameFen.CADModels.Labels;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.MainPathCreator;
using BrameFen.CADModels.MainPathCreator.PathWithArcs;
using BrameFen.Calculations;
using BrameFen.Controllers;
using BrameFen.CADModels.LSection;
using BrameFen.Isybau;
using BrameFen.Networks;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Xunit;
using G = MyUtilities.Geometry;

namespace Tests.BrameFen
{
    /// <summary>
    /// The CadHost collection keeps xUnit from running these tests in parallel with the other host
    /// tests. This matters because the input queue, the host, the active document and the C123Yard
    /// data are static and shared.
    /// </summary>
    [Collection("CadHost")]
    public class KsoptTests
    {
        /// <summary>
        /// Lines that prompts read through the Application.ReadLine set in NewNetwork; being
        /// static, the queue is cleared at the start of each network.
        /// </summary>
        static readonly Queue<string> input = new Queue<string>();

        /// <summary>The point pattern of the WPF dialog (ShaftPointWPF) chosen as the user would.</summary>
        class PathWithSingleSMP : MainPathWithArcs
        {
            public PathWithSingleSMP(Document doc) : base(doc) { }
            protected override NetworkShaftPoints GetUsedPoints() => NetworkShaftPoints.SingleSMP;
        }

        /// <summary>
        /// Read anew on each use, so after DocumentManager.Open it gives whichever document is
        /// active at that point.
        /// </summary>
        static Document Doc => Application.DocumentManager.MdiActiveDocument;

        /// <summary>
        /// Lines are queued before Run reads them as typed input. Output is captured in a
        /// StringWriter and restored to the console in finally, even when Run throws. Every call
        /// here ends its lines with QUIT. The ReadLine from NewNetwork must already be set, since
        /// it throws once the queue is empty.
        /// </summary>
        static string Typed(params string[] lines)
        {
            foreach (var l in lines) input.Enqueue(l);
            var output = new StringWriter();
            Application.Output = output;
            try { CadHost.Host.Run(); }
            finally { Application.Output = System.Console.Out; }
            return output.ToString();
        }

        static List<Entity> ModelSpace()
        {
            // Opens every model space entity for read in a transaction that is disposed without a
            // commit; callers filter erased entities with IsErased themselves.
            using (var tr = Doc.Database.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(Doc.Database.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                    .Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        /// <summary>A drawing with a 3D polyline of three shafts; the network made from it as the "new" command makes it.</summary>
        static (SewageNetwork, DwgDataManager) NewNetwork(params string[] plugins)
        {
            // Clears answers left over from a test that stopped early. The lambda below then
            // throws InvalidOperationException as soon as a prompt finds the queue empty, rather
            // than waiting.
            input.Clear();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : throw new System.InvalidOperationException("no more input");
            // Any extra plug-in assemblies start together with the assembly that holds
            // DwgDataManager.
            CadHost.Host.Start(plugins.Concat(new[] { typeof(DwgDataManager).Assembly.Location }));
            // The blocks of the library the network reads are in the drawing first (INSERT reads the stand-in's block folder).
            var blocks = ConnectionShaftStartLabel.BlockNames.Values.Select(b => (b, 4)).Concat(new[] { ("AW_Schacht", 7), ("Anschlusspunkt_LS", 1) });
            // The 3D polyline has vertices (0,0,100), (30,0,99) and (60,10,98), one per shaft.
            Typed(blocks.SelectMany(b => new[] { "INSERT", b.Item1, "500,500", "", "" }.Concat(Enumerable.Repeat("", b.Item2)))
                .Concat(new[] { "3DPOLY", "0,0,100", "30,0,99", "60,10,98", "", "QUIT" }).ToArray());
            // Single throws unless exactly one 3D polyline exists, so none of the inserted blocks
            // may add one.
            var pl = ModelSpace().OfType<Polyline3d>().Single();
            // Answers for the network creation, starting with the polyline handle; they are queued
            // before CreateNewNetwork because it asks through ReadLine.
            foreach (var l in new[] { pl.Handle.ToString(), "", "No", "" }) input.Enqueue(l);
            var mgr = new DwgDataManager(Doc);
            var network = new NetworkController(mgr, new PathCalculation()).CreateNewNetwork(new PathWithSingleSMP(Doc));
            // Saving puts the network into the drawing, where LoadNetwork on a fresh
            // DwgDataManager can read it back.
            mgr.SaveNetwork(network);
            return (network, mgr);
        }

        [Fact]
        public void NetworkFromA3dPolylineIsStoredInTheDrawing()
        {
            var (network, _) = NewNetwork();
            Assert.Equal(3, network.GetMainPathShafts().Count());
            var mgr = new DwgDataManager(Doc);
            mgr.LoadNetwork(network.Id);
            var loaded = mgr.GetNetwork(network.Id);
            // Loading through a fresh manager gives back the vertex heights as shaft centre
            // heights, rounded to 3 places to absorb floating error.
            Assert.Equal(new[] { 100.0, 99, 98 }, loaded.GetMainPathShafts().Select(s => System.Math.Round(s.CenterSMP.Z, 3)));
        }

        [Fact]
        public void PipesOfADoubleSmpPathEndAtTheInletOfTheNextShaft()
        {
            // The point pattern DoubleSMP (SMP2 above SMP in each inner shaft) as the "new" command assigns it when there are no segments.
            IPathType path = new global::BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes.SMP2_SMP();
            // The two middle points share x 30, y 0, so the inner shaft has an upper point at 99.5
            // and a lower one at 99.
            path.InitializePoints(new[] { new Teigha.Geometry.Point3d(0, 0, 100), new Teigha.Geometry.Point3d(30, 0, 99.5), new Teigha.Geometry.Point3d(30, 0, 99), new Teigha.Geometry.Point3d(60, 10, 98) });
            path.AutoAssign();
            var pipes = path.ProcessPoints().OfType<global::BrameFen.CADModels.MainPathCreator.PathWithArcs.LoadedPoints.PipeLoadedPoints>();
            // The first pipe ends at 99.5, the inner shaft's upper point rather than its lower 99;
            // the last ends at the end shaft's 98.
            Assert.Equal(new[] { 99.5, 98 }, pipes.Select(p => System.Math.Round(p.Segments.Last().End.Z, 3)));
        }

        class RapPath : MainPathMultiplePoints
        {
            /// <summary>
            /// No document is passed; the points come from the override below instead of a drawing.
            /// </summary>
            public RapPath() : base(null) { }
            protected override NetworkShaftPoints GetUsedPoints() => NetworkShaftPoints.RAP;
            protected override List<Teigha.Geometry.Point3d> GetSMPPolylinePoints() => new List<Teigha.Geometry.Point3d> { new Teigha.Geometry.Point3d(0, 0, 100), new Teigha.Geometry.Point3d(10, 0, 99), new Teigha.Geometry.Point3d(12, 0, 99), new Teigha.Geometry.Point3d(20, 0, 98) };
        }

        [Fact]
        public void RapLayoutOfMultiplePointsGivesAShaftBetweenEachPairOfPipePoints()
        {
            var elements = new RapPath().LoadMainPathElements().ToList();
            // Shafts sit 1 before the first point (x -1), midway between the pipe points 10 and 12
            // (x 11), and 1 after the last point (x 21).
            Assert.Equal(new[] { -1.0, 11, 21 }, elements.OfType<Shaft>().Select(s => System.Math.Round(s.CenterSMP.X)));
            Assert.Equal(2, elements.OfType<Pipe>().Count());
        }

        [Fact]
        public void CancelledPointChoiceOfAConnectionStopsAddingConnections()
        {
            var (network, mgr) = NewNetwork();
            // The connection polyline runs from (30,20,101) down to (30,0,99), the second shaft's
            // position.
            Typed("3DPOLY", "30,20,101", "32,10,100", "30,0,99", "", "QUIT");
            // Last relies on model space listing the newest entity last, because the network's own
            // 3D polyline is also there.
            var connection = ModelSpace().OfType<Polyline3d>().Last();
            var path = new MainPathWithArcs(Doc);
            path.UseExistingMainPath(network);
            // The connection line is picked, then Esc at the choice of its point kinds.
            foreach (var l in new[] { connection.Handle.ToString(), "*" }) input.Enqueue(l);
            new NetworkController(mgr, new PathCalculation()).CreateConnections(path, network);
            Assert.Empty(network.GetAllConnectionPipes());
            Assert.Empty(network.GetAllInputPipes());
        }

        /// <summary>
        /// Describes the drawing as sorted "Type/Layer:count" groups of non-erased entities, such
        /// as "Circle/L:6", so that two states compare as text regardless of handles.
        /// </summary>
        static string Drawn() => string.Join(",", ModelSpace().Where(e => !e.IsErased).GroupBy(e => e.GetType().Name + "/" + e.Layer).Select(g => g.Key + ":" + g.Count()).OrderBy(x => x));

        [Fact]
        public void NetworkIsDrawnIn2dAnd3d()
        {
            var (network, mgr) = NewNetwork();
            // Each network draws on its own layer, named after its id.
            var layer = "123_KSOpt_Kanal_Objekte_Network_" + network.Id;
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d, DrawShaftLabel = true, DrawPipeLabel = true });
            Assert.Equal(4, ModelSpace().OfType<Polyline>().Count(p => p.Layer == layer)); // pipes and label arrows
            Assert.Equal(6, ModelSpace().OfType<Circle>().Count(c => c.Layer == layer));
            Assert.Equal(3, ModelSpace().OfType<BlockReference>().Count(b => b.Layer == layer && b.Name == "AW_Schacht")); // shaft labels
            Assert.Contains(ModelSpace().OfType<DBText>(), t => t.Layer == layer); // pipe labels
            // Drawn again in 3D: the 2D entities are replaced.
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout3d });
            // Redrawing in Layout3d erases the earlier 2D polylines and leaves two 3D polylines,
            // as many as the pipes between three shafts.
            Assert.Empty(ModelSpace().OfType<Polyline>().Where(p => p.Layer == layer && !p.IsErased));
            Assert.Equal(2, ModelSpace().OfType<Polyline3d>().Count(p => p.Layer == layer));
            // Hidden: the network layer goes with the entities on it.
            mgr.SetNetworkHidden(network);
            // Has returning false shows that the layer itself is removed, not only emptied.
            using (var tr = Doc.Database.TransactionManager.StartTransaction())
                Assert.False(((LayerTable)tr.GetObject(Doc.Database.LayerTableId, OpenMode.ForRead)).Has(layer));
        }

        [Fact]
        public void DoubleLinePipesOfFullWidthKeepTheirSideLinesThin()
        {
            var (network, mgr) = NewNetwork();
            var layer = "123_KSOpt_Kanal_Objekte_Network_" + network.Id;
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d, PipeDraw = PipeDrawMode.DoubleLineAllWidth });
            var lines = ModelSpace().OfType<Polyline>().Where(p => p.Layer == layer && !p.IsErased).ToList();
            // DoubleLineAllWidth gives 6 polylines for the two pipes; only 2 have a start width,
            // so the other four keep width 0.
            Assert.Equal(6, lines.Count);
            Assert.Equal(2, lines.Count(p => p.GetStartWidthAt(0) > 0)); // only the middle lines
        }

        [Fact]
        public void ShaftWithoutCoverDiameterIsDrawn()
        {
            var (network, mgr) = NewNetwork();
            // A cover diameter of 0 still yields the same six circles as the default drawing.
            network.GetMainPathShafts().First().DiameterCover = 0;
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d });
            Assert.Equal(6, ModelSpace().OfType<Circle>().Count(c => c.Layer == "123_KSOpt_Kanal_Objekte_Network_" + network.Id && !c.IsErased));
        }

        [Fact]
        public void ElementIsHighlightedAfterTheUserErasedTheFrame()
        {
            var (network, mgr) = NewNetwork();
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d });
            var shafts = network.GetMainPathShafts().ToList();
            // Highlighting shaft 0 draws a frame, which ERASE then removes. Highlighting shaft 1
            // must leave a frame that is not erased.
            mgr.Highlight(network, shafts[0].Id, false);
            Typed("ERASE", ModelSpace().OfType<Polyline>().Last().Handle.ToString(), "QUIT"); // the frame is drawn last
            mgr.Highlight(network, shafts[1].Id, false);
            Assert.False(ModelSpace().OfType<Polyline>().Last().IsErased);
        }

        [Fact]
        public void ErasedDoubleLinePipesAreRestoredWhenTheNetworkIsLoaded()
        {
            var (network, mgr) = NewNetwork();
            var layer = "123_KSOpt_Kanal_Objekte_Network_" + network.Id;
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d, PipeDraw = PipeDrawMode.DoubleLine });
            // The ObjectIds are kept, so the check below looks at the very same entities: loading
            // unerases them rather than drawing new ones.
            var lines = ModelSpace().OfType<Polyline>().Where(p => p.Layer == layer && !p.IsErased).Select(p => p.ObjectId).ToList();
            // The user erases the pipe lines by hand; loading the network brings them back.
            using (var tr = Doc.Database.TransactionManager.StartTransaction())
            {
                foreach (var id in lines) tr.GetObject(id, OpenMode.ForWrite).Erase();
                tr.Commit();
            }
            new DwgDataManager(Doc).LoadNetwork(network.Id);
            // The count guards against an empty list, for which Assert.All would pass without
            // checking anything.
            Assert.Equal(6, lines.Count);
            Assert.All(lines, id => Assert.False(id.IsErased));
        }

        [Fact]
        public void IsybauExportIsImportedAgainAsTheSameNetwork()
        {
            var (network, _) = NewNetwork();
            var file = Path.Combine(Path.GetTempPath(), "ksopt028.xml");
            Isybau2015.IsybauSave.SaveToXMLFile(file, new IsybauExport().FromNetwork(network), true, true);
            // The start shaft is picked in the import's dialog (SelectionView), answered as the host answers a user.
            foreach (var l in new[] { "listBoxNames=Shaft 1", "buttonOk" }) input.Enqueue(l);
            // AnswerModal runs on each WinForms idle pass while the import shows its dialog;
            // removing it in finally keeps later tests from getting it.
            System.Windows.Forms.Application.Idle += CadHost.Dialogs.AnswerModal;
            SewageNetwork imported;
            try { imported = new IsybauImport().LoadNetworkFromFile(file); }
            finally { System.Windows.Forms.Application.Idle -= CadHost.Dialogs.AnswerModal; }
            Assert.Equal(network.GetMainPathShafts().Select(s => s.Name), imported.GetMainPathShafts().Select(s => s.Name));
            // Shaft heights are compared at 2 decimals after the export and import round trip.
            Assert.Equal(network.GetMainPathShafts().Select(s => System.Math.Round(s.CenterSMP.Z, 2)), imported.GetMainPathShafts().Select(s => System.Math.Round(s.CenterSMP.Z, 2)));
        }

        [Fact]
        public void IsybauExportWritesTheShaftsAsShaftNodes()
        {
            var (network, _) = NewNetwork();
            var file = Path.Combine(Path.GetTempPath(), "ksopt028nodes.xml");
            new IsybauExport().SaveToFile(file, network);
            // Collects every KnotenTyp value in file order, so a node of another type, or a shaft
            // left out, changes the list.
            var types = System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file), "<KnotenTyp>(\\d+)</KnotenTyp>").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "0", "0", "0" }, types); // G300: 0 is a shaft
        }

        [Fact]
        public void LongitudinalSectionOfTheNetworkReachesThe123Application()
        {
            // C123Yard is static; clearing it keeps sections from earlier tests out of the Single
            // calls below.
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, _) = NewNetwork();
            var index = LSManager.AddNewLS(Doc, network);
            Assert.Equal(0, index);
            Assert.Equal(1, LSManager.GetLSCount(Doc, network));
            var section = Interop.C123YardXRXLib.C123Yard.Sections.Single();
            Assert.Contains(section.Rows, r => r.BaseTerrain == "Sewage " + network.Id);
            Assert.Equal(61.62, section.Terrains[0].Vertices.Last().dStation, 2); // 30 + √(30² + 10²) along the shafts
        }

        [Fact]
        public void LongitudinalSectionIsRefreshedAfterItWasDrawn()
        {
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, _) = NewNetwork();
            LSManager.AddNewLS(Doc, network);
            // The drawing before and after the refresh must match, so the refresh replaces what it
            // drew instead of adding a second copy.
            var drawn = Drawn();
            // What 123KsoptRefreshAllLS (KSoptController.RefreshAllLS, not loadable under Mono for its WPF field) does for each network.
            LSManager.RefreshLS(Doc, network);
            Assert.Equal(drawn, Drawn());
        }

        [Fact]
        public void NetworkMissingFromTheManagerLosesItsRowInTheRefreshedSection()
        {
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, mgr) = NewNetwork();
            LSManager.AddNewLS(Doc, network);
            LSManager.AddNewLS(Doc, network); // the network is in sections 0 and 1
            // SewageRows maps each section to its network rows, keyed by network id.
            var rows = C123InteropWrapper.WrapperSect.SewageRows[Interop.C123YardXRXLib.C123Yard.Sections[0]];
            rows[999] = ("SEWAGE_999", "Sewage 999"); // a network deleted from the drawing
            // Refreshing all networks of section 0 drops each row whose id the manager has no
            // network for.
            LSManager.RefreshAllNetworksInLS(Doc, mgr, 0);
            Assert.DoesNotContain(999, rows.Keys);
        }

        [Fact]
        public void NetworkRemovedFromTheSelectedSectionLosesItsRow()
        {
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, mgr) = NewNetwork();
            LSManager.AddNewLS(Doc, network);
            // The manager window (WPF) with the section selected, and its "remove from current LS".
            var controller = System.Activator.CreateInstance(typeof(global::BrameFen.Views.LSManagerModels.LSManagerController), true);
            // Writes a private instance field by name; GetField returns null for an unknown name,
            // and then the call throws.
            void Set(string field, object value) => controller.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(controller, value);
            // The fields the window would hold are set directly: document, network, data manager
            // and an empty model.
            Set("doc", Doc); Set("network", network); Set("dataManager", mgr); Set("model", new global::BrameFen.Views.LSManagerModels.LSManagerModel());
            // updateLS runs first with no arguments, then removeFromLS with a single null
            // argument.
            foreach (var m in new[] { "updateLS", "removeFromLS" })
                controller.GetType().GetMethod(m, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(controller, m == "updateLS" ? null : new object[] { null });
            Assert.Equal(0, LSManager.GetLSCount(Doc, network));
            Assert.DoesNotContain(ModelSpace(), e => !e.IsErased && (e.Layer == LSManager.LSDataLayer || e.Layer == LSManager.LSRowLayer)); // nor is it drawn there
        }

        [Fact]
        public void SectionTerrainKeepsTheShaftPositionsWhenACoverLiesBesideItsBottom()
        {
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, _) = NewNetwork();
            LSManager.AddNewLS(Doc, network);
            var shaft = network.GetMainPathShafts().First();
            // Moving the cover 0.5 in x and y puts it beside the shaft's bottom point.
            shaft.CenterDMP = shaft.CenterDMP.Add(new G.Vector3d(0.5, 0.5, 0));
            LSManager.RefreshLS(Doc, network);
            var section = Interop.C123YardXRXLib.C123Yard.Sections.Single();
            // The terrain is looked up by the name stored in the network's row of this section.
            var vertex = section.Terrains.Single(t => t.Name == C123InteropWrapper.WrapperSect.SewageRows[section][network.Id].Terrain).Vertices[0];
            // The first terrain vertex keeps the shaft position (0,0) in x and y while taking the
            // cover height as z.
            Assert.Equal((0.0, 0.0, System.Math.Round(shaft.CenterDMP.Z, 3)), (System.Math.Round(vertex.dX, 3), System.Math.Round(vertex.dY, 3), System.Math.Round(vertex.dZ, 3)));
        }

        [Fact]
        public void NetworkIsReadBackAfterTheDrawingIsSavedAndOpened()
        {
            var (network, mgr) = NewNetwork();
            mgr.SetNetworkVisible(network, new DrawingSettings { LayoutDraw = LayoutModes.Layout2d });
            var file = Path.Combine(Path.GetTempPath(), "ksopt028.dwg");
            Typed("SAVEAS", file, "QUIT");
            Application.DocumentManager.Open(file);
            // A new manager reads the reopened document, so NetworksInfo and the shafts come from
            // the drawing, not from mgr's memory.
            var reopened = new DwgDataManager(Doc);
            Assert.Contains(reopened.NetworksInfo, n => n.Id == network.Id && n.Name == network.Name);
            reopened.LoadNetwork(network.Id);
            Assert.Equal(network.GetMainPathShafts().Select(s => s.Name), reopened.GetNetwork(network.Id).GetMainPathShafts().Select(s => s.Name));
        }

        [Fact]
        public void SaveIsybauCommandOfThePlugInWritesTheStoredNetwork()
        {
            // The CadPlugin assembly is started as well, so its 123KsoptSaveIsybau command exists.
            NewNetwork(typeof(CadPlugin.MyCommands).Assembly.Location);
            var file = Path.Combine(Path.GetTempPath(), "ksopt028cmd.xml");
            File.Delete(file);
            Typed("123KsoptSaveIsybau", file, "QUIT");
            var xml = File.ReadAllText(file);
            // Three shafts and two pipes end with these names.
            Assert.Contains("Shaft 3", xml);
            Assert.Contains("Pipe 2", xml);
        }

        [Fact]
        public void WaterTypesMapToTheirIsybauCodesAndBack()
        {
            var types = new[] { global::SewageUtilities.Pipes.PipeWaterType.REGENWASSER, global::SewageUtilities.Pipes.PipeWaterType.SCHMUTZWASSER, global::SewageUtilities.Pipes.PipeWaterType.MISCHWASSER };
            Assert.Equal(new[] { "KR", "KS", "KM" }, types.Select(t => t.ToIsybauString()));
            // " ks" shows that the reader accepts lower case and a leading space.
            Assert.Equal(types, new[] { "KR", " ks", "KM" }.Select(EntwaesserungConverter.ToWaterType).ToArray());
            // Neutral has no Isybau code and gives an empty string.
            Assert.Equal("", global::SewageUtilities.Pipes.PipeWaterType.Neutral.ToIsybauString());
            // The G101 value GS maps to KS, the same code as SCHMUTZWASSER.
            Assert.Equal("KS", EntwaesserungConverter.ToIsybauString(global::Isybau2015.Isybau2015.ReferenceTableEnums.G101_Entwaesserungsart.GS));
        }

        [Fact]
        public void VisualLayoutModeIsReadBackFromItsSetting()
        {
            Assert.Equal(LayoutModes.Layout3dVisual, LayoutModeConverter.FromString(LayoutModeConverter.ToString(LayoutModes.Layout3dVisual)));
        }

        [Fact]
        public void ShaftCoversTakeTheHeightsOfTheRoadAxisOfTheSection()
        {
            Interop.C123YardXRXLib.C123Yard.Clear();
            var (network, _) = NewNetwork();
            LSManager.AddNewLS(Doc, network);
            // The road axis falls from 105 at x 0 to 102 at x 60.
            Interop.C123YardXRXLib.C123Yard.Axes.Add(new Interop.C123YardXRXLib.C123Axis { Description = "A1", Points = { new[] { 0.0, 0, 105 }, new[] { 60.0, 0, 102 } } });
            Interop.C123YardXRXLib.C123Yard.Sections.Single().AxisIndex = 0;
            // Each shaft cover takes the axis height at its place: the middle shaft at x 30 gets
            // 105 − 3·30/60 = 103.5.
            global::BrameFen.CADModels.Axis.AxisOperation.ApplyAxisHeight(Doc, 0, network);
            Assert.Equal(new[] { 105.0, 103.5, 102 }, network.GetMainPathShafts().Select(s => System.Math.Round(s.CenterDMP.Z, 2)).ToArray());
        }

        static Pipe StraightPipe(params double[] xs)
        {
            var pipe = new Pipe();
            for (int i = 1; i < xs.Length; i++)
                pipe.AddPipeSegment(new PipeSegment { Start = new G.Point3d(xs[i - 1], 0, 100 - xs[i - 1] / 10), End = new G.Point3d(xs[i], 0, 100 - xs[i] / 10) });
            return pipe;
        }

        [Fact]
        public void DeletedShaftTakesTheStartShaftsOfItsSideAndInputPipesAlong()
        {
            var (network, _) = NewNetwork();
            var shafts = network.GetMainPathShafts().ToList();
            // The input pipe from x 25 to 30 ends at the middle shaft at x 30; the connection pipe
            // from 40 to 45 hangs on the last main pipe.
            network.AddInputPipe(StraightPipe(25, 30), shafts[1], default);
            network.AddConnectionPipe(StraightPipe(40, 45), network.GetMainPathElements().OfType<Pipe>().Last(), default);
            network.DeleteWithReconnect(shafts[1]); // with its output pipe
            // Only two of the three main shafts remain, so no shaft that came with the input or
            // connection pipe is left.
            Assert.Equal(2, network.GetAllShafts().Count());
        }

        [Fact]
        public void LhpPointIsInsertedInTheSecondSegmentOfAPipe()
        {
            var pipe = StraightPipe(0, 10, 20);
            // 15 lies in the second segment (10 to 20), which is split there; the segment starts
            // become 0, 10 and 15.
            Assert.True(pipe.InsertLHPPoint(15));
            Assert.Equal(new[] { 0.0, 10, 15 }, pipe.Segments.Select(s => System.Math.Round(s.Start.X, 3)));
        }

        [Fact]
        public void PipeSplitInItsSecondSegmentTakesTheHeightOfTheSplitPoint()
        {
            var pipe = StraightPipe(0, 10, 20);
            var newPipe = new Pipe();
            // Splitting at 2D distance 15 cuts the second segment, and both sides get the height
            // 100 − 15/10 = 98.5.
            Assert.True(new PipeCalculationHelper().SplitAtDistance2d(15, pipe, newPipe));
            Assert.Equal(98.5, pipe.End.Z, 3);
            Assert.Equal(98.5, newPipe.Start.Z, 3);
        }

        [Fact]
        public void SegmentMeetsTheLineOfSlopeAndOffsetWhereItCrossesIt()
        {
            CadHost.Host.Start(new[] { typeof(DwgDataManager).Assembly.Location }); // segments measure themselves with the CAD pipe calculator
            var straight = new PipeSegment { Start = new G.Point3d(0, 0, 100), End = new G.Point3d(10, 0, 100) };
            var arc = new PipeSegment { Start = new G.Point3d(0, 0, 100), End = new G.Point3d(10, 0, 100), Bulge = 1 }; // half circle through (5,-5)
            // The line through (0,0) with the values 1 and −4 meets the straight segment on y 0 at
            // x 4.
            Assert.Equal((4.0, 0.0), Round(new PipeCalculationHelper().GetIntersectionToLine(straight, new G.Point2d(0, 0), 1, -4).Value, 6));
            // With 0 and 1 the line runs parallel to the segment and never meets it, so the result
            // is null.
            Assert.Null(new PipeCalculationHelper().GetIntersectionToLine(straight, new G.Point2d(0, 0), 0, 1));
            // Bulge 1 makes a half circle centred at (5,0) with radius 5; y −3 cuts it where (x −
            // 5)² = 16.
            Assert.Equal((9.0, -3.0), Round(new PipeCalculationHelper().GetIntersectionToLine(arc, new G.Point2d(10, 0), 0, -3).Value, 1)); // of (1,-3) and (9,-3)
        }

        /// <summary>
        /// Rounds both coordinates so that points compare as value tuples.
        /// </summary>
        static (double, double) Round(G.Point2d p, int digits) => (System.Math.Round(p.X, digits), System.Math.Round(p.Y, digits));

        [Fact]
        public void ArcSegmentSplitInTheMiddleGivesTwoQuarterArcs()
        {
            CadHost.Host.Start(new[] { typeof(DwgDataManager).Assembly.Location }); // the plug-in's start registers the CAD pipe calculator
            var half = new PipeSegment { Start = new G.Point3d(0, 0, 100), End = new G.Point3d(10, 0, 100), Bulge = 1 };
            half.SplitSegment(half.Length2d / 2, out var second);
            // Bulge is tan(angle/4). The half circle's 180° gives tan 45° = 1, and each 90° half
            // gives tan 22.5° = tan(π/8).
            Assert.Equal(System.Math.Tan(System.Math.PI / 8), half.Bulge, 6);
            Assert.Equal(System.Math.Tan(System.Math.PI / 8), second.Bulge, 6);
        }

        [Fact]
        public void PointAboveAPipeLiesAboveItsCentreInTheCrossSection()
        {
            // The cross-section is set by the pipe direction (1,0,0) through the centre (0,0,100).
            var section = new global::BrameFen.Views.ConnectionPositionsViews.Model.PipeWorld(new G.Vector3d(1, 0, 0), new G.Point3d(0, 0, 100));
            var above = section.ConvertTo2d(new G.Point3d(0, 0, 101));
            // A point 1 above the centre maps to (0,1), so height becomes the section's y.
            Assert.Equal((0.0, 1.0), (System.Math.Round(above.X, 6), System.Math.Round(above.Y, 6)));
        }
    }
}
