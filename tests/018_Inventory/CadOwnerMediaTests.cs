/*
 * Tests the Inventory main window and its status, owner and media views by driving real Windows
 * Forms windows from xUnit. A UI-thread Timer polls for the window or dialog that a blocking call
 * opens (RunFacade.Start, or a button click that shows a file dialog), then reads or answers it
 * and lets the blocking call return. OpenStatus loads an ISYBAU file into a shown form and opens
 * its status tab. Left reads the sorted object names of that tab's left grid. The tests check CAD
 * data that becomes master data and is exported, a CSV of owners that filters condition objects, a
 * shaft's video cell, and a finding's photo.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FirstPreview.View.StatusDataControl;
using Inventory;
using Inventory.CAD.CadToInventories.Datas;
using Inventory.View.FileExportManager;
using Inventory.View.MainDataControl;
using Inventory.View.MediaDisplayControl;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Tests;
using Xunit;
using static InventoryTests;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
using Point = Inventory.CAD.Geometry.Point;

public class CadOwnerMediaTests
{
    /// <summary>
    /// Reaches non-public instance members through reflection: the private "owner" field of a file
    /// dialog's window, and the protected OnCellDoubleClick, OnCellClick and OnDoubleClick methods
    /// that raise the same events a user click would.
    /// </summary>
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void CadObjects_OpenTheInventoryAsNewMasterData()
    {
        Installation.Make();
        var pipe = new Pipe { Name = "H1", Diameter = 300 };
        // Three points give two edges, 0–1 and 1–2, which the export check below counts.
        pipe.Points.AddRange(new[] { new Point(0, 0, 50), new Point(10, 0, 49.9), new Point(20, 5, 49.8) });
        var mgr = new DataManager { Pipes = new[] { pipe }, Shafts = new[] { new Shaft { Name = "S1", CenterSMP = new Point(0, 0, 52) } } };
        // Filled only by the timer handler; if the form never becomes visible they stay null and
        // the assertion after RunFacade.Start throws.
        string[] pipes = null, shafts = null;
        using var answers = AnswerDialogs();
        // A Windows Forms timer ticks on the UI message loop, so it still runs while
        // RunFacade.Start blocks.
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            // Until a visible active form exists the tick returns and polling goes on every 100
            // ms.
            if (RunFacade.ActiveForm is not { Visible: true } form) return;
            // Stopped first so that ticks during the rest of the handler or the close cannot run
            // it a second time.
            t.Stop();
            var main = Find<MainDataView>(form, "mainDataView").DataGridViewMain;
            // Reads the object name column of every row; it is called twice because checking the
            // shafts radio button refills the same grid.
            string[] names() => Enumerable.Range(0, main.RowCount).Select(i => main[IsybauColumns.StamAbwasserObjektbezeichnung.Name, i].Value as string).ToArray();
            pipes = names();
            Find<RadioButton>(form, "radioButtonShafts").Checked = true;
            shafts = names();
            // Closing the form ends RunFacade.Start, and the test goes on with the filled arrays.
            form.Close();
        };
        t.Start();
        RunFacade.Start(mgr);

        Assert.Equal(("H1", "S1"), (pipes.Single(), shafts.Single()));
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        FileExportController.Export(Inventory.Manager.Instance.IsybauManager.Identifikation, file);
        var stamm = IsybauLoader.LoadFromXMLFile(file).Datenkollektive.Stammdatenkollektiv.Single();
        var h1 = stamm.AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "H1");
        var edges = h1.Geometrie.GeometrieDaten.Kantes;
        // Profilbreite 300 comes from Diameter, and the 2 edges come from the three points.
        Assert.Equal((300, 2), (((Kante)h1.Auswahlelement).Profil.Profilbreite, edges.Count));
        // Start and end attributes in edge order: edge 0 runs RAP to LHP and edge 1 runs LHP to
        // RAP, so the pipe's ends are RAP and the inner joint is LHP.
        Assert.Equal(new[] { "RAP", "LHP", "LHP", "RAP" }, edges.SelectMany(e => new[] { e.Start.PunktattributAbwasser, e.Ende.PunktattributAbwasser }));
        // Edge 1 ends at the third point (20, 5, 49.8): its x gives Rechtswert 20 and its z gives
        // Punkthoehe 49.8.
        Assert.Equal((20.0, 49.8), (edges[1].Ende.Rechtswert, edges[1].Ende.Punkthoehe));
        var smp = stamm.AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "S1").Geometrie.GeometrieDaten.Punkts.Single();
        // The shaft's single point takes the SMP attribute and the z of CenterSMP, 52.
        Assert.Equal(("SMP", 52.0), (smp.PunktattributAbwasser, smp.Punkthoehe));
    }

    /// <summary>
    /// Shows the form while the dialog answers from AnswerDialogs are in scope, then loads master
    /// and condition data, switches to the status tab and returns its StatusDataView; DoEvents lets
    /// pending messages run before callers read the grids.
    /// </summary>
    static Form OpenStatus(string file, out StatusDataView view)
    {
        var form = RunFacade.PrepareForm(null);
        using (AnswerDialogs())
        {
            form.Show();
            Application.DoEvents();
        }
        Inventory.Manager.Instance.IsybauManager.LoadFile(file, null, new Isybau2015.IsybauStructure.IsybauFileDataGroups { StammDataExists = true, LoadStammData = true, ZusDataExists = true, LoadZusData = true });
        Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, "tabPageStatus");
        view = Find<StatusDataView>(form, "statusDataView");
        Application.DoEvents();
        return form;
    }

    /// <summary>
    /// Sorted so that assertions do not depend on the order in which the grid fills its rows.
    /// </summary>
    static string[] Left(StatusDataView v) =>
        Enumerable.Range(0, v.DGVLeft.RowCount).Select(i => v.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, i].Value as string).OrderBy(x => x).ToArray();

    [Fact]
    public void OwnersFromCsv_FilterTheConditionObjects()
    {
        Installation.Make();
        string file = Data("zustand.xml"), csv = Path.Combine(Path.GetDirectoryName(file), "owners.csv");
        // A header line, then rows of name;object kind;owner: shaft SA belongs to Stadt and pipe
        // HA to Bund, and SB has no row.
        File.WriteAllText(csv, "TALNORIO OWNERSHIP\nSA;Knoten;Stadt\nHA;Kante;Bund\n");
        var form = OpenStatus(file, out var view);
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            // Copied with ToList before answering, because answering a dialog can close forms and
            // change Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f.GetType().GetField("owner", Any)?.GetValue(f) is FileDialog fd)
                {
                    t.Stop();
                    Tests.FileDialogAnswer.Answer(fd, csv);
                }
        };
        t.Start();
        var tabs = Find<TabControl>(form, "tabControl");
        tabs.SelectedTab = Find<TabPage>(form, "tabPageSettings");
        // PerformClick shows the file dialog modally; the running timer answers it from within
        // that modal loop.
        Find<Button>(form, "buttonLoadOwners").PerformClick();
        tabs.SelectedTab = Find<TabPage>(form, "tabPageStatus");

        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        var owners = view.ComboBoxOwners;
        // Index 0 is "all", index 1 is "no owners", and then come the owners of the shown shafts,
        // which here is only Stadt.
        Assert.Equal(new[] { "all", "no owners", "Stadt" }, owners.Items.Cast<object>().Select(owners.GetItemText));
        owners.SelectedIndex = 2;
        Assert.Equal(new[] { "SA" }, Left(view));
        owners.SelectedIndex = 1;
        // SB has no CSV row, so it is listed under "no owners".
        Assert.Equal(new[] { "SB" }, Left(view));
        owners.SelectedIndex = 0;
        Assert.Equal(new[] { "SA", "SB" }, Left(view));
        // the owners file written beside the documents is found again by the id put into the ISYBAU file
        var id = IsybauLoader.LoadFromXMLFile(file);
        Isybau2015.Ownerships.OwnershipManager.LoadExisting(file, id);
        // With ?.Owner, a missing ownership makes the assertion fail on null instead of throwing.
        Assert.Equal("Bund", id.Owners.GetOwnership(id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "HA"))?.Owner);
        form.Close();
    }

    [Fact]
    public void VideoCellOfAShaft_DoubleClickOpensNoFilmAndDoesNotThrow()
    {
        Installation.Make();
        var form = OpenStatus(Data("zustand.xml"), out var view);
        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        // Row 0 of the left grid becomes current before the double click, the state a user would
        // be in.
        view.DGVLeft.CurrentCell = view.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, 0];
        Application.DoEvents();

        // Raises CellDoubleClick on the video reference column of row 0, as a real double click
        // would.
        typeof(DataGridView).GetMethod("OnCellDoubleClick", Any).Invoke(view.DGVLeft, new object[] { new DataGridViewCellEventArgs(view.DGVLeft.Columns[IsybauColumns.InspizOptVideoablagereferenz.Name].Index, 0) });

        Assert.DoesNotContain(Application.OpenForms.OfType<MediaDisplayView>(), f => f.Visible);
        form.Close();
    }

    [Fact]
    public void PhotoOfAFinding_IsShownFromTheMediaFolder()
    {
        Installation.Make();
        string file = Data("zustand.xml"), dir = Path.GetDirectoryName(file);
        // A 200×150 PNG beside the data file; the media folder is set to that directory so the
        // bare name "r2.png" resolves there.
        using (var bmp = new Bitmap(200, 150)) bmp.Save(Path.Combine(dir, "r2.png"), System.Drawing.Imaging.ImageFormat.Png);
        MediaManager.Instance.MediaFolder = dir;
        var form = OpenStatus(file, out var view);
        var pipe = (Rohrleitung)Inventory.Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens.Single(x => x.Objektbezeichnung == "HA").OptischeInspektion.Auswahlelement;
        // The click below targets row 1 of the right pipe grid, matching RZustands[1].
        pipe.RZustands[1].Fotodatei = "r2.png";
        view.DGVLeft.CurrentCell = view.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, 0];
        Application.DoEvents();
        var right = view.DGVRightPipe;
        typeof(DataGridView).GetMethod("OnCellClick", Any).Invoke(right, new object[] { new DataGridViewCellEventArgs(right.Columns[IsybauColumns.InspRZusFotodatei.Name].Index, 1) });

        var shown = Application.OpenForms.OfType<MediaDisplayView>().Single();
        // The window title is the file name and the image keeps its 200×150 size.
        Assert.Equal(("r2.png", true, new Size(200, 150)), (shown.Text, shown.Visible, shown.PictureBoxForImage.Image.Size));
        typeof(Control).GetMethod("OnDoubleClick", Any).Invoke(shown.PictureBoxForImage, new object[] { EventArgs.Empty });
        // A double click on the picture fits the client area to the image plus the bottom bar: 200
        // wide and 150 + BottomHeight high.
        Assert.Equal(new Size(200, 150 + shown.BottomHeight), shown.ClientSize);
        form.Close();
        // DoEvents lets the close messages run; closing the main form also hides the media window.
        Application.DoEvents();
        Assert.False(shown.Visible);
    }
}
