using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    /// <summary>Hatch and linetype toolbars: worked in CadHost through their window (FORM), changes tracked as myPlugin.cs hooks them.</summary>
    [Collection("CadHost")]
    public class ToolbarTests
    {
        /// <summary>Hooks the toolbars' change tracking to the drawing and its commands as MyPlugin.InitiDocument does.</summary>
        static void Track(Database db)
        {
            var asm = typeof(global::CadPlugin.MyCommands).Assembly;
            foreach (var t in new[] { asm.GetType("CadPlugin.HatchToolbars.HatchPlugin"), asm.GetType("CadPlugin.LinetypeToolbars.LinetypePlugin") })
            {
                db.ObjectModified += (s, e) => t.GetMethod("ObjectUpdated").Invoke(null, new object[] { e.DBObject });
                db.ObjectErased += (s, e) => t.GetMethod("ObjectErased").Invoke(null, new object[] { e.DBObject });
                Application.DocumentManager.MdiActiveDocument.CommandEnded += (s, e) => t.GetMethod("ApplyUpdates").Invoke(null, null);
            }
        }

        /// <summary>The user closes the open toolbars.</summary>
        static void CloseToolbars(Database db)
        {
            foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !f.Modal).ToList())
                f.Close();
        }

        static string Line(string output, string start) => Listed(output).Last(l => l.Contains(start));

        [Fact]
        public void AreaOfAPolylineGoesIntoATableThatFollowsItsChangesAndIsExported()
        {
            var csv = Path.Combine(Path.GetTempPath(), "hatchtable.csv");
            File.Delete(csv);
            var output = Session(db => { CloseToolbars(db); Track(db); }, "PLINE", "0,0", "10,0", "10,5", "0,5", "C", "@",
                "123HatchToolbar", "FORM", "buttonDraw", "Polylinie", "35", "20,20", "comboBoxPrefix=A1", "", "buttonCreateTable", "43", "40,0", "",
                "LIST", "", "GRIP", "36", "2", "12,5", "LIST", "", "FORM", "buttonExportCsv", "71", csv, "", "@");
            var first = output.Substring(0, output.LastIndexOf("Command: GRIP"));
            Assert.Contains("MTEXT \"A1: 50.00 m²\" at (20,20,0)", Line(first, " 43 MTEXT".Trim()));
            Assert.Contains("MTEXT \"50.00\" at (45.2,-6,0)", Line(first, "8A MTEXT"));
            var second = output.Substring(output.LastIndexOf("Command: GRIP"));
            Assert.Contains("MTEXT \"A1: 55.00 m²\"", Line(second, "43 MTEXT"));
            Assert.Contains("MTEXT \"55.00\"", Line(second, "8A MTEXT"));
            Assert.Equal("A1,55.00,32.39", File.ReadAllText(csv).Trim());
        }
    }
}
