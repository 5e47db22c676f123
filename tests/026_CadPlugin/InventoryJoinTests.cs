using System;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class InventoryJoinTests
    {
        /// <summary>The drawers take their blocks from the library folder (a Windows path): loaded here from the stand-in's.</summary>
        static void LoadBlocks(Database db)
        {
            var dir = Path.Combine(HostApplicationServices.SupportFolder, "TALNORIO Blöcke") + Path.DirectorySeparatorChar;
            foreach (var f in Directory.GetFiles(dir, "*.dwg"))
                CadPlugin.Common.CADBlockHelper.LoadBlockFromOutside(db, dir, Path.GetFileNameWithoutExtension(f));
        }

        /// <summary>The ISYBAU file made for these tests: shafts S1 (10,20,30), S2 (50,20,29.6), pipe H1 between them (DN 400, B).</summary>
        static string Isybau()
        {
            // a session of the same process offers the autosave of the one before first
            File.Delete(Inventory.Model.ProjectManager.FileInventaryAutosave);
            var file = Path.Combine(Installation.Make(), "inventar.xml");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "../../../026_CadPlugin/data/inventar.xml"), file);
            return file;
        }

        [Fact]
        public void CadToInventoryOpensTheInventoryWithTheDrawnNetworkAndDrawsTheLoadedFile()
        {
            int at = 0;
            // second "@": the command that tells which code drew the pipe line, picked by its handle
            var output = Session(db =>
            {
                if (at++ == 0) { LoadBlocks(db); return; }
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var ms = (BlockTableRecord)tr.GetObject(((BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead))[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                    var line = ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Line>().Last(l => l.Layer == "123_RW_Haltung");
                    Application.DocumentManager.MdiActiveDocument.SendStringToExecute("123CheckEntityCreator\n" + line.Handle + "\n", false, false, false);
                }
            }, "@", "CIRCLE", "10,20,30", "0.5", "LINE", "10,20,30", "50,20,29.6", "",
                "123CadToInventory", "FORM", "textBoxPipePrefix=K", "textBoxShaftPrefix=T", "buttonShafts", "ALL", "buttonPipes", "ALL", "buttonInventory",
                "buttonAdd", Isybau(), "", "dataGridViewMain=0,StamAbwasserObjektbezeichnung", "buttonDrawToCad", "buttonAllObjects", "",
                "LIST", "", "@", "");
            // the inventory opened on the drawn pipe and shaft (RunFacade.Start), then the file was loaded and drawn
            Assert.Contains("dataGridViewMain=K1|", output);
            var listed = Listed(output);
            Assert.Contains(listed, l => l.Contains("LINE layer 123_RW_Haltung: LINE from (10,20,0) to (50,20,0)"));
            Assert.Contains(listed, l => l.Contains("TEXT layer 123_RW_Haltung_label: TEXT \"400 \""));
            Assert.Contains(listed, l => l.Contains("INSERT Rohr_Daten") && l.Contains("NAME=K1"));
            Assert.Equal(new[] { "T1", "S1", "S2" }, listed.Where(l => l.Contains("INSERT RegelSchacht")).Select(l => l.Split(new[] { "BEZEICHNUNG=" }, 0)[1].Split(' ')[0]));
            Assert.Contains("Selected entity created by: ", output);
        }

        [Fact]
        public void GeometryAssignedFromADrawnPolylineIsWhatTheInventoryDraws()
        {
            int at = 0;
            // second "@": what "123Inventary" runs (myPlugin.cs compiles that command at run time): InventoryCommands.StartCommand
            var output = Session(db =>
            {
                if (at++ == 0) { LoadBlocks(db); return; }
                typeof(CadPlugin.MyCommands).Assembly.GetType("CadPlugin.Commands.InventoryCommands").GetMethod("StartCommand", new[] { typeof(Document) })
                    .Invoke(null, new object[] { Application.DocumentManager.MdiActiveDocument });
            }, "PLINE", "10,20", "30,50", "50,60", "", "@", "", "@",
                "buttonAdd", Isybau(), "", "dataGridViewMain=0,StamAbwasserObjektbezeichnung", "buttonAssignGeometry",
                "listBoxPipes=H1", "buttonAssignPipe", "35", "",
                "buttonDrawToCad", "buttonAllObjects", "", "", "LIST", "");
            // the pipe now runs along the polyline, from wall to wall of its shafts (radius 0.6)
            Assert.Single(Listed(output), l => l.EndsWith("POLYLINE layer 123_RW_Haltung: POLYLINE (3d) open, length 57.2597, vertices (10.4242640687,20.4242640687,0) (30,50,0) (49.5757359313,59.5757359313,0)"));
        }

        [Fact]
        public void InventoryTestCommandDrawsTheInterpolatedArcAndItsStretchFrom26To27()
        {
            // arc (-1,0,0) over (1,0,2) to (0,1,1), starting at running distance 25: 270° in plan
            var listed = Listed(Session("123_TEST_INV_1", "LIST", ""));
            Assert.Equal(2, listed.Count);
            Assert.StartsWith("35 POLYLINE layer 0: POLYLINE (3d) open, length 5.585, vertices (-1,0,0) ", listed[0]);
            Assert.Contains("length 1, vertices (-0.6640959233,-0.746518971,0.5371505423) ", listed[1]);
        }
    }
}
