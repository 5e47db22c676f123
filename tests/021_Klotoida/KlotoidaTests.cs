/*
 * Runs the Klotoida axis commands in scripted CadHost sessions. It checks the LWPOLYLINEs on layer
 * 123_AX_Achse_2 from LIST, the files exported to a fresh temp folder, and the axis kept in the
 * drawing as read by AxisManager.ReadXrecord. Session works like the other hosts' sessions, but a
 * "~" line waits for files that conversion dialogs write after their button has returned; ready
 * receives the zero-based index of the wait. Two tests skip commands entirely, opening AxisDialog
 * or invoking KlotoidaClass methods directly. Most tests start from the shared Axis script, which
 * draws two lines and joins them by a clothoid, an arc and a clothoid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Bricscad.ApplicationServices;
using Klotoida.Axis;
using Xunit;

namespace Tests.Klotoida
{
    [Collection("CadHost")]
    public class KlotoidaTests
    {
        /// <summary>A typed CadHost session with Klotoida loaded; the n-th line "~" waits (up to 30 s) until ready(n) holds, then a second more.</summary>
        static string Session(Func<int, bool> ready, params string[] lines)
        {
            // Only QUIT is appended, so tests that need a listing add "LIST" and "" themselves.
            var input = new Queue<string>(lines.Concat(new[] { "QUIT" }));
            var output = new StringWriter();
            int waits = 0;
            Application.ReadLine = () =>
            {
                // The wait index is taken before the increment, so the first "~" asks ready(0).
                // SpinUntil gives up after 30 s even if ready never holds, so a missing file
                // surfaces as a failed assert rather than a hang. ready is only called when the
                // input contains "~", which is why other tests pass null.
                if (input.Count > 0 && input.Peek() == "~") { input.Dequeue(); int n = waits++; SpinWait.SpinUntil(() => ready(n), 30000); Thread.Sleep(1000); /* the dialog's own continuation */ }
                return input.Count > 0 ? input.Dequeue() : null;
            };
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(global::Klotoida.MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally { Application.Output = Console.Out; }
            // Carriage returns are stripped so that the asserts can split on "\n" and match line
            // endings exactly.
            return output.ToString().Replace("\r", "");
        }

        /// <summary>
        /// The trailing "/" lets callers build file paths by plain concatenation.
        /// </summary>
        static string Dir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "axis" + Guid.NewGuid().ToString("N"))).FullName + "/";

        // Two lines, an axis on the first, then clothoid - arc R 40 - clothoid to the second.
        static readonly string[] Axis = { "LINE", "0,0", "200,0", "", "LINE", "300,50", "400,250", "", "Axis", "newAxisBtn", "35", "0,0", "Axis", "verbundClothBtn", "36", "okBtn" };

        /// <summary>
        /// The leading space keeps the match to the entity-type field of a LIST line.
        /// </summary>
        static List<string> Polylines(string output) => output.Split('\n').Where(l => l.Contains(" LWPOLYLINE layer 123_AX_Achse_2")).ToList();

        [Fact]
        public void AxisJoinsTwoLinesWithClothoidsAndAnArcAndKeepsItInTheDrawing()
        {
            // Single asserts that the command leaves exactly one axis polyline.
            var pl = Polylines(Session(null, Axis.Concat(new[] { "LIST", "" }).ToArray())).Single();
            Assert.Contains("length 549.2281, vertices (0,0) (245.2168310476,0)", pl);
            Assert.Contains("(255.2013565351,0.4162105855)b0.2176 (283.4819524651,17.8945800923)", pl);
            Assert.EndsWith("(288.3194380726,26.6388761452) (400,250)", pl);

            // ReadXrecord works on Utility.Helper.database, so it is pointed at the session's
            // active drawing first.
            Utility.Helper.database = Application.DocumentManager.MdiActiveDocument.Database;
            var kept = AxisManager.ReadXrecord().activeAxis;
            Assert.Equal("Line Clothoide Circle Clothoide Line", string.Join(" ", kept.entityList.Select(e => e.entityType)));
        }

        [Fact]
        public void ExportsTheAxisAndImportsIt040AndLandXmlToTheSameElements()
        {
            var d = Dir();
            // The axis is exported to five formats and a PDF, then three of them are imported
            // back. That gives four polylines: in LIST order, the drawn axis and the 040, LandXML
            // and S40 imports. The 040 and S40 rows carry fewer decimals, hence the shorter
            // coordinates asserted for them.
            var pls = Polylines(Session(null, Axis.Concat(new[] {
                "Axis", "exportBtn", d + "a.040", "Axis", "exportLandXmlBtn", d + "a.xml", "Axis", "exportXmlBtn", d + "okstra.xml",
                "Axis", "exportIdmvuBtn", d + "idmvu.xml", "Axis", "exportS40Btn", d + "a.s40", "Axis", "printBtn", d + "a.pdf",
                "Axis", "importBtn", d + "a.040", "Axis", "importLandXMLBtn", d + "a.xml", "Axis", "importS40Btn", d + "a.s40", "LIST", "" }).ToArray()));
            Assert.Equal(new[] {
                "   289.503  34.286    -40.0000  -20.000  37.4745820     283.482      17.895",
                "   299.503  10.000           0        0  29.5167235     288.319      26.639" }, File.ReadAllLines(d + "a.040").Skip(3).Take(2).Select(l => l.Substring(5)));
            Assert.Equal(4, pls.Count);
            Assert.Contains("length 549.2281, vertices (0,0) (245.216831,0)", pls[3]);
            Assert.Contains("length 549.2288", pls[1]);
            Assert.Contains("(255.201,0.416)b0.2176 (283.482,17.895)", pls[1]);
            // The LandXML import must equal the drawn axis once one intermediate vertex and the
            // vertex before (400,250) are removed. One last-digit rounding difference is also
            // allowed.
            Assert.Equal(pls[0].Substring(pls[0].IndexOf(" LWPOLY")).Replace(" (255.2013565351,0.4162134957)", "").Replace(" (288.3194380726,26.6388761452) (400", " (400"), pls[2].Substring(pls[2].IndexOf(" LWPOLY")).Replace("6.0370075965", "6.0370075964"));
            // Splitting on s yields one more piece than there are occurrences; the 0 is
            // StringSplitOptions.None.
            Func<string, string, int> count = (file, s) => File.ReadAllText(d + file).Split(new[] { s }, 0).Length - 1;
            Assert.Equal(new[] { 3, 3, 2 }, new[] { "Achselementtyp.1\"", "Achselementtyp.12\"", "Achselementtyp.2\"" }.Select(t => count("okstra.xml", t)));
            Assert.Equal(5, count("idmvu.xml", "<idmvu:Entwurfselement"));
            Assert.Equal(6, File.ReadAllLines(d + "a.s40").Length);
            Assert.StartsWith("%PDF", File.ReadAllText(d + "a.pdf"));
        }

        [Fact]
        public void RenameStartStationAndReverseGoInto040()
        {
            var d = Dir();
            // The axis is renamed, its start station set to 1000, its elements reversed, and only
            // then exported.
            Session(null, Axis.Concat(new[] { "Axis", "renameAxisTB=Main", "renameAxisBtn", "Axis", "setStartingPointTB=1000", "setStartPointBtn",
                "Axis", "reverseElementsBtn", "Axis", "exportBtn", d + "r.040" }).ToArray());
            var rows = File.ReadAllLines(d + "r.040").Select(l => l.Substring(5)).ToList();
            // After the reversal the first row begins at station 1000 at (400,250), the far end of
            // the second line.
            Assert.Equal("  1000.000       0           0        0 229.5167235     400.000     250.000", rows[0]);
            Assert.Equal("  1259.725  10.000     40.0000        0 237.4745820     283.482      17.895", rows[2]);
            Utility.Helper.database = Application.DocumentManager.MdiActiveDocument.Database;
            Assert.Equal("Main", AxisManager.ReadXrecord().activeAxis.name);
        }

        [Fact]
        public void OldMenuClosedAfterARefusedEntryChoosesNothing()
        {
            // an unreadable start station, then an empty name: each shows its message (OK), then the menu is closed
            var input = new Queue<string>(new[] { "setStartingPointTB=abc", "setStartPointBtn", "", "renameAxisBtn", "", "*" });
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            // The host is started without loading any plug-in; the dialog is shown directly, and
            // the Idle handler lets CadHost answer its modal boxes from the queue.
            CadHost.Host.Start(new string[0]);
            var dialog = new AxisDialog();
            // The handler is removed in finally, so later tests' forms are not answered from this
            // queue.
            System.Windows.Forms.Application.Idle += CadHost.Dialogs.AnswerModal;
            try { dialog.ShowDialog(); }
            finally { System.Windows.Forms.Application.Idle -= CadHost.Dialogs.AnswerModal; }
            Assert.Equal(0, dialog.Operation);
        }

        [Theory]
        [InlineData("Start", "*")]
        [InlineData("Start", "35", "150,0", "*")]
        [InlineData("VendeStart", "*", "0,0")]
        [InlineData("VendeStart", "35", "0,0", "*", "0,0")]
        [InlineData("VendeGUIStart", "*", "0,0")]
        public void CancelledLineOrCirclePickEndsTheClothoidStartQuietly(string start, params string[] answers)
        {
            // The first three answers draw the line (0,0)–(100,0); the rest go to the named
            // method. Invoke wraps any exception it throws, so a null from Record.Exception means
            // nothing escaped.
            var input = new Queue<string>(new[] { "0,0", "100,0", "" }.Concat(answers));
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            CadHost.Host.Start(new string[0]);
            CadHost.Host.Execute(Application.DocumentManager.MdiActiveDocument, "LINE");
            var klotoida = new global::Klotoida.KlotoidaClass();
            Assert.Null(Record.Exception(() => typeof(global::Klotoida.KlotoidaClass).GetMethod(start).Invoke(klotoida, null)));
        }

        [Fact]
        public void LandXmlAlignmentLengthLeavesTheStartStationOut()
        {
            var d = Dir();
            Session(null, Axis.Concat(new[] { "Axis", "setStartingPointTB=1000", "setStartPointBtn", "Axis", "exportLandXmlBtn", d + "s.xml" }).ToArray());
            var alignment = System.Xml.Linq.XDocument.Load(d + "s.xml").Descendants().Single(e => e.Name.LocalName == "Alignment");
            // The length is rounded to 4 decimals: 549.2282, close to the polyline's 549.2281. If
            // the start station were counted it would be 1549.2282.
            Assert.Equal(("1000", 549.2282), ((string)alignment.Attribute("staStart"), Math.Round((double)alignment.Attribute("length"), 4)));
        }

        [Fact]
        public void ClothoideAndEggClothoideFollowTheCircles()
        {
            // This draws a line (35) and two circles (36, 37), starts an axis on the line, adds a
            // clothoid to circle 36 and an egg clothoid to circle 37.
            var pl = Polylines(Session(null, "LINE", "0,0", "200,0", "", "CIRCLE", "260,60", "40", "CIRCLE", "265,55", "30", "Axis", "newAxisBtn", "35", "0,0",
                "Axis", "createClothoideBtn", "36", "okBtn", "Axis", "createEggClothoideBtn", "37", "LIST", "")).Single();
            Assert.Contains("length 623.5304, vertices (0,0) (193.9976195104,0) (194.9976195097,0.0000283228)", pl);
            Assert.Contains("b1.6029 (244.7122597505,23.0367074239)", pl);
            Assert.EndsWith("b0.1989 (262.7795650685,84.9177149648)", pl);
        }

        [Fact]
        public void AutoAchseJoinsTheNextLineWithATangentArc()
        {
            var pl = Polylines(Session(null, "LINE", "0,0", "200,0", "", "LINE", "300,50", "400,250", "", "AutoAchse", "35", "0,0",
                "AutoAchse", "36", "rTB=60", "changeBtn", "okBtn", "LIST", "")).Single();
            // The radius text box is set to 60 and applied with changeBtn before the second
            // AutoAchse is confirmed.
            Assert.EndsWith("length 546.7733, vertices (0,0) (237.917960675,0)b0.2841 (291.583592135,33.16718427) (400,250)", pl);
        }

        [Fact]
        public void ConversionDialogsTurnLandXmlIntoDA40AndDA21AndBack()
        {
            var d = Dir();
            string d40 = d + "a_Export/a_1.040", xml = d + "a_Export/a_1_Export/a_1_1.xml";
            // Wait 0 holds until both DA files from the LandXML conversion exist; wait 1 holds
            // until the LandXML converted back from them exists. The nested "_Export" folders are
            // where the converter writes.
            Session(n => n == 0 ? File.Exists(d40) && File.Exists(d + "a_Export/a_1.021") : File.Exists(xml), Axis.Concat(new[] {
                "Axis", "exportLandXmlBtn", d + "a.xml",
                "Axis", "convertLandXMLBtn", "buttonSelectFile", d + "a.xml", "buttonConvertLandXML", "~", "", "",
                "Axis", "convertDAToLandXMLBtn", "buttonSelectD40", d40, "buttonSelectD21", d + "a_Export/a_1.021", "buttonConvertLandXML", "~", "buttonClose", "" }).ToArray());
            // The DA40 file written by the conversion must have six lines.
            Assert.Equal(6, File.ReadAllLines(d40).Length);
            var geom = System.Xml.Linq.XDocument.Load(xml).Descendants("CoordGeom").Single().Elements().Select(e => e.Name.LocalName);
            Assert.Equal(new[] { "Line", "Spiral", "Curve", "Spiral", "Line" }, geom);
        }
    }
}
