/*
 * Tests the side files kept beside an ISYBAU file: an owners CSV imported through
 * OwnershipManager.LoadNew, and order positions written by FileManager.Save; both are checked by
 * loading the XML again with IsybauLoader. Copy puts a uniquely named copy of a test file into a
 * shared temp folder, so files written beside it leave the original alone. Load reads master and
 * condition data into a new manager.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Isybau2015;
using Isybau2015.IsybauStructure;
using Isybau2015.Orders;
using Isybau2015.Orders.Positions;
using Isybau2015.Ownerships;
using Xunit;

public class SideFileTests
{
    static string Copy(string name)
    {
        var dir = Path.Combine(Path.GetTempPath(), "isybau020_side");
        Directory.CreateDirectory(dir);
        // The GUID prefix keeps each copy apart and keeps the original name at the end.
        var target = Path.Combine(dir, Guid.NewGuid().ToString("N") + "_" + name);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "020_Isybau2015", name), target);
        return target;
    }

    static IsybauStructureManager Load(string file)
    {
        var mgr = new IsybauStructureManager();
        mgr.LoadFile(file, null, new IsybauFileDataGroups { LoadStammData = true, LoadZusData = true });
        return mgr;
    }

    [Fact]
    public void Ownership_CsvImportLinksSideFileToIsybauFile()
    {
        var file = Copy("netz_a.xml");
        var csv = Path.Combine(Path.GetDirectoryName(file), Guid.NewGuid().ToString("N") + ".csv");
        File.WriteAllLines(csv, new[] { "TALNORIO OWNERSHIP", "H1;Kante;Stadt", "S1;Knoten;Privat" });
        var mgr = Load(file);
        // answer the file dialog of LoadNew with the CSV file
        var t = new Timer { Interval = 200 };
        // LoadNew blocks in a modal file dialog, and the tick treats the last open form as that
        // dialog.
        t.Tick += (s, e) =>
        {
            var dlg = Application.OpenForms.Cast<Form>().LastOrDefault();
            if (dlg == null) return;
            t.Stop();
            var all = dlg.Controls.Cast<Control>().SelectMany(Flatten).ToList();
            // The editable combo box (DropDown style) takes the file name; the accelerator "&" is
            // stripped before matching the button text "Open".
            all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = csv;
            all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
        };
        t.Start();
        OwnershipManager.LoadNew(mgr);
        // Disposed only after LoadNew returns, since the timer must live through the modal dialog.
        t.Dispose();

        var id = IsybauLoader.LoadFromXMLFile(file);
        var stamm = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        Assert.Equal("Stadt", id.Owners.GetOwnership(stamm.Single(a => a.Objektbezeichnung == "H1"))?.Owner);
        Assert.Equal("Privat", id.Owners.GetOwnership(stamm.Single(a => a.Objektbezeichnung == "S1"))?.Owner);
        // S2 has no CSV row, so it has no ownership.
        Assert.Null(id.Owners.GetOwnership(stamm.Single(a => a.Objektbezeichnung == "S2")));
    }

    /// <summary>
    /// Yields the control itself, then all nested children depth-first, so buried combo boxes and
    /// buttons are found.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Flatten(Control c) =>
        new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Flatten));

    [Fact]
    public void OrderPositions_SavedBesideIsybauFileAndLoadedBack()
    {
        var mgr = Load(Copy("netz_a.xml"));
        var pos = new OrderPositions(1);
        // Object H1_1 and measure SAN1 in group "Gruppe A" get positions 01.02 and 01.03.
        pos.AddPositions("H1_1", "SAN1", "Gruppe A", "01.02", "01.03");
        mgr.Identifikation.OrdersPositions.AddOrder(1, pos);
        mgr.Identifikation.OrdersPositions.PositionsFile = "lv.xml";

        var saved = Path.Combine(Path.GetTempPath(), "isybau020_side", Guid.NewGuid().ToString("N") + ".xml");
        IsybauSave.SaveToXMLFile(saved, mgr.Identifikation);
        // The XML is saved first, and then FileManager.Save writes the side data beside it, where
        // the loader finds PositionsFile and the positions again.
        FileManager.Save(mgr, saved);

        var back = IsybauLoader.LoadFromXMLFile(saved).OrdersPositions;
        Assert.Equal("lv.xml", back.PositionsFile);
        var order = back.GetOrderPositions(1);
        Assert.Equal(new[] { "01.02", "01.03" }, order.GetMassnahmePositions("H1_1", "SAN1"));
        Assert.Equal("Gruppe A", order.GetMassnahmeGroup("H1_1", "SAN1"));
    }
}
