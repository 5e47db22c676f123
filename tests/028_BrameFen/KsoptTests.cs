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
using BrameFen.Networks;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Xunit;

namespace Tests.BrameFen
{
    [Collection("CadHost")]
    public class KsoptTests
    {
        static readonly Queue<string> input = new Queue<string>();

        /// <summary>The point pattern of the WPF dialog (ShaftPointWPF) chosen as the user would.</summary>
        class PathWithSingleSMP : MainPathWithArcs
        {
            public PathWithSingleSMP(Document doc) : base(doc) { }
            protected override NetworkShaftPoints GetUsedPoints() => NetworkShaftPoints.SingleSMP;
        }

        static Document Doc => Application.DocumentManager.MdiActiveDocument;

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
            using (var tr = Doc.Database.TransactionManager.StartTransaction())
                return ((BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(Doc.Database.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                    .Cast<ObjectId>().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
        }

        /// <summary>A drawing with a 3D polyline of three shafts; the network made from it as the "new" command makes it.</summary>
        static (SewageNetwork, DwgDataManager) NewNetwork()
        {
            input.Clear();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : throw new System.InvalidOperationException("no more input");
            CadHost.Host.Start(new[] { typeof(DwgDataManager).Assembly.Location });
            // The blocks of the library the network reads are in the drawing first (INSERT reads the stand-in's block folder).
            var blocks = ConnectionShaftStartLabel.BlockNames.Values.Select(b => (b, 4)).Concat(new[] { ("AW_Schacht", 7) });
            Typed(blocks.SelectMany(b => new[] { "INSERT", b.Item1, "500,500", "", "" }.Concat(Enumerable.Repeat("", b.Item2)))
                .Concat(new[] { "3DPOLY", "0,0,100", "30,0,99", "60,10,98", "", "QUIT" }).ToArray());
            var pl = ModelSpace().OfType<Polyline3d>().Single();
            foreach (var l in new[] { pl.Handle.ToString(), "", "No", "" }) input.Enqueue(l);
            var mgr = new DwgDataManager(Doc);
            var network = new NetworkController(mgr, new PathCalculation()).CreateNewNetwork(new PathWithSingleSMP(Doc));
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
            Assert.Equal(new[] { 100.0, 99, 98 }, loaded.GetMainPathShafts().Select(s => System.Math.Round(s.CenterSMP.Z, 3)));
        }
    }
}
