/*
 * Covers the condition (Zustand) data tab, the damage calculation and its object selection, damage
 * classification by code, and the full repair-order workflow, from creation through export, reload
 * and deletion. Helpers come from InventoryTests through using static. Open loads both Stamm and
 * condition data into the singleton manager, so the tests read the model that the grids edit.
 * Modal windows are driven by timers started before the click that opens them, as in
 * InventoryTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FirstPreview.View.StatusDataControl;
using Inventory;
using Inventory.View.MainFormViews.Sanierung;
using Inventory.View.Orders;
using Inventory.View.Orders.ObjectsSelection;
using Inventory.View.Orders.OrderData;
using Inventory.View.FileExportManager;
using Inventory.View.MainDataControl;
using Inventory.View.StatusDataControl.DamageCalculatorManagers.DataSelection;
using Inventory.View.Orders.Models;
using Isybau2015;
using Isybau2015.IsybauStructure;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Tests;
using Xunit;
using ZustandsDataLoad;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Processes;
using ZustandsDataLoad.View.CodeTableDisplayForm;
using static InventoryTests;

public class StatusOrderTests
{
    static Form Open(string file)
    {
        var form = RunFacade.PrepareForm(null);
        // An earlier test of the process leaves an autosave; the question about it is answered No.
        using (AnswerDialogs())
        {
            form.Show();
            Application.DoEvents();
        }
        // Loads both the Stamm and the condition data groups, because these tests need
        // inspections.
        Inventory.Manager.Instance.IsybauManager.LoadFile(file, null, new IsybauFileDataGroups { StammDataExists = true, LoadStammData = true, ZusDataExists = true, LoadZusData = true });
        Application.DoEvents();
        return form;
    }

    /// <summary>
    /// Names of the inspected objects in the left grid, in display order.
    /// </summary>
    static string[] Left(StatusDataView v) =>
        Enumerable.Range(0, v.DGVLeft.RowCount).Select(i => v.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, i].Value as string).ToArray();

    /// <summary>
    /// The timer copies column 9 of each calculator row and closes the window. The button click
    /// blocks until then, so classes is filled when this returns. If the window never appears, the
    /// result is null. The using disposes the timer when the method ends.
    /// </summary>
    static object[] RunCalculation(StatusDataView view)
    {
        object[] classes = null;
        using var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            if (Application.OpenForms.OfType<DamageCalculatorForm>().FirstOrDefault() is { } f)
            {
                classes = f.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[9].Value).ToArray();
                f.Close();
            }
        };
        t.Start();
        view.Controls.OfType<Button>().Single(b => b.Text == "Schadensberechnung").PerformClick();
        return classes;
    }

    [Fact]
    public void ConditionTab_FiltersByYearAndShowsComputedDamageClasses()
    {
        Installation.Make();
        var form = Open(Data("zustand.xml"));
        Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, "tabPageStatus");
        var view = Find<StatusDataView>(form, "statusDataView");
        // With pipes selected, the left grid lists only HA.
        Assert.Equal(new[] { "HA" }, Left(view));
        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        // The year box offers "Alle" followed by the inspection years 2019 and 2018.
        Assert.Equal(new object[] { "Alle", 2019, 2018 }, view.ComboBoxYears.Items.Cast<object>());
        // Index 2 is 2018, the year in which only SB was inspected.
        view.ComboBoxYears.SelectedIndex = 2;
        Assert.Equal(new[] { "SB" }, Left(view));
        view.ComboBoxYears.SelectedIndex = 0;
        Assert.Equal(new[] { "SA", "SB" }, Left(view).OrderBy(x => x));

        // The damage calculation classifies the selected objects; its window lists each finding.
        view.DGVLeft.SelectAll();
        // Sorted, because only the set of classes over both shafts is checked.
        Assert.Equal(new object[] { 2, 3 }, RunCalculation(view).OrderBy(x => x));
        var zus = Inventory.Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens;
        var sa = (Knoten)zus.Single(x => x.Objektbezeichnung == "SA").OptischeInspektion.Auswahlelement;
        // SA's automatic class is 2. It equals the tightness class of its first finding, and DBF
        // is recorded as the decisive damage.
        Assert.Equal((2, 2, "DBF"), (sa.Bewertung.KlasseAutomatisch, sa.KZustands[0].Klassifizierung.Dichtheit.SKDeAuto, sa.Bewertung.MassgebenderSchaden));

        Find<RadioButton>(form, "radioButtonPipes").Checked = true;
        Application.DoEvents();
        view.DGVLeft.CurrentCell = view.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, 0];
        Application.DoEvents();
        // The pipe's two findings are in row order, and the right pipe grid shows the same classes
        // as strings.
        Assert.Equal(new object[] { 2, 1 }, RunCalculation(view));
        Assert.Equal(new[] { "2", "1" }, Enumerable.Range(0, view.DGVRightPipe.RowCount).Select(i => view.DGVRightPipe[IsybauColumns.RZusKlasMaxSKeAuto.Name, i].Value as string));
        form.Close();
    }

    [Fact]
    public void ConditionTab_ManualClassAndPipeCommentAreEditedInTheGrids()
    {
        Installation.Make();
        var form = Open(Data("zustand.xml"));
        Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, "tabPageStatus");
        var view = Find<StatusDataView>(form, "statusDataView");
        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        var zus = Inventory.Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens;
        Knoten Shaft(string name) => (Knoten)zus.Single(x => x.Objektbezeichnung == name).OptischeInspektion.Auswahlelement;
        // BeginEdit must succeed, which proves the cell is editable. EndEdit then commits the
        // typed text to the model.
        static void Edit(DataGridView dgv, string column, int row, string text)
        {
            dgv.CurrentCell = dgv[column, row];
            Assert.True(dgv.BeginEdit(false));
            dgv.EditingControl.Text = text;
            dgv.EndEdit();
        }
        // The row of SB is looked up by name, because the grid order is not fixed.
        Edit(view.DGVLeft, IsybauColumns.KnotBewKlasseManuell.Name, Array.IndexOf(Left(view), "SB"), "4");
        Assert.Equal((4, "4"), (Shaft("SB").Bewertung.KlasseManuell, view.DGVLeft.CurrentCell.Value as string));
        // The edit did not reach SA. A missing Bewertung counts as not set.
        Assert.False(Shaft("SA").Bewertung?.KlasseManuellIsSet ?? false);
        // Clearing the text removes the manual class, and its formatted value becomes empty.
        Edit(view.DGVLeft, IsybauColumns.KnotBewKlasseManuell.Name, Array.IndexOf(Left(view), "SB"), "");
        Assert.Equal("", Shaft("SB").Bewertung.KlasseManuellFormatted);

        // Of the findings of a pipe only the comment takes an edit.
        Find<RadioButton>(form, "radioButtonPipes").Checked = true;
        Application.DoEvents();
        view.DGVLeft.CurrentCell = view.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, 0];
        Application.DoEvents();
        Edit(view.DGVRightPipe, IsybauColumns.InspRZusKommentar.Name, 1, "saniert");
        var pipe = (Rohrleitung)zus.Single(x => x.Objektbezeichnung == "HA").OptischeInspektion.Auswahlelement;
        // Exactly one of the pipe's findings took the comment.
        Assert.Equal(1, pipe.RZustands.Count(z => z.Kommentar == "saniert"));
        form.Close();
    }

    [Fact]
    public void DamageCalculationSelection_ReportsTheObjectTypesItsBoxesShow()
    {
        Installation.Make();
        var zus = IsybauLoader.LoadFromXMLFile(Data("zustand.xml")).Datenkollektive.Zustandsdatenkollektiv[0];
        var controller = new ObjectsSelectionController();
        int runs = 0;
        using var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            // Returns while no selection window exists or while it is not visible.
            if (Application.OpenForms.OfType<Inventory.View.StatusDataControl.DamageCalculatorManagers.DataSelection.ObjectsSelection>().FirstOrDefault() is not { Visible: true } f) return;
            // The first run unchecks Kante, the second leaves the boxes as they are.
            if (runs++ == 0)
                Find<CheckBox>(f, "checkBoxKante").Checked = false;
            Find<Button>(f, "buttonSelectedObjects").PerformClick();
        };
        t.Start();
        controller.ShowForm(zus.InspizierteAbwassertechnischeAnlagens, zus);
        // The second run leaves the boxes as they are, yet the result is still Knoten only. Kante
        // therefore stays unchecked across ShowForm calls on the same controller.
        Assert.True(controller.ShowForm(zus.InspizierteAbwassertechnischeAnlagens, zus));
        Assert.Equal(ObjectsSelectionController.SelectionObjects.Knoten, controller.SelectedObjects);
    }

    [Fact]
    public void Classification_FollowsCharacterisationAndQuantificationLimits()
    {
        var crack = ClassificationManager.Classify("BAB", "B", 2);
        // Max is the most severe class of the three aspects: min(1, 2) = 1, and the null aspect is
        // ignored.
        Assert.Equal((1, 2, null, 1), (crack.Dichtheit, crack.Standsicherheit, crack.Betriebssicherheit, crack.Max));
        var hairline = ClassificationManager.Classify("DAB", "A", 2);
        Assert.Equal((4, null), (hairline.Dichtheit, hairline.Standsicherheit));
        Assert.Equal(1, ClassificationManager.Classify("BBC", "A", 30).Betriebssicherheit);
        // The BBC limit lies at a quantity of 30: 30 gives class 1 and 29.9 gives class 2.
        Assert.Equal(2, ClassificationManager.Classify("BBC", "A", 29.9).Betriebssicherheit);
        // A null quantity gives class 5 as the maximum.
        Assert.Equal(5, ClassificationManager.Classify("BAA", "A", null).Max);
        Assert.Null(ClassificationManager.Classify("BDB", "A", 1));
        CodeDisplayManager.Instance.SetTableImageForCurrentDamage(null, "BBF", "C", "");
        // The code table text marks the matching class line with ">".
        Assert.Contains("> D  Ch1 C: Klasse 1", CodeDisplayManager.Instance.TableText);
    }

    [Fact]
    public void Order_IsCreatedWithMeasuresStationsAndPositionsSavedReadBackAndDeleted()
    {
        Installation.Make();
        // The positions file sits in the same temp directory as the condition data.
        string file = Data("zustand.xml"), positions = Path.Combine(Path.GetDirectoryName(file), "positions.xml");
        File.WriteAllText(positions, @"<welbebex><Positions><ProjectName>Kanal</ProjectName><Elements><Segment><Id>01</Id><Title>Reinigung</Title><Children>
  <Segment><Id>002</Id><Title>Spuelen</Title><PositionData><Description>HD</Description><Quantity>3.5</Quantity><Unit>m</Unit><UnitPrice>12.40</UnitPrice><TotalTax percent=""19"" /></PositionData></Segment>
  </Children></Segment></Elements><PositionGroups><Group><Name>Standard</Name><Positions><id>01.002</id></Positions></Group></PositionGroups></Positions></welbebex>");
        var form = Open(file);
        var id = Inventory.Manager.Instance.IsybauManager.Identifikation;
        id.OrdersPositions.PositionsFile = positions;
        Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, "tabPageMainData");
        var main = Find<MainDataView>(form, "mainDataView").DataGridViewMain;
        main.ClearSelection();
        main[0, 0].Selected = true;
        // stage 0 runs the main order view once to add measures, stage 1 waits for the order data
        // dialog, and stage 2 confirms the main order view so the creating click can return.
        int stage = 0;
        string codeTable = null, startText = null;
        using var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            // On a failure the order view is closed so that the blocked buttonNewOrder click
            // returns instead of hanging, and the exception is rethrown.
            try {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f is ObjectSelectionView s && s.Visible) Find<Button>(s, "buttonOk").PerformClick();
                else if (f is OrderDataView o)
                {
                    o.Fields["Auftragsbezeichnung"].Text = "Kanal Nord";
                    o.ButtonOK.PerformClick();
                    stage = 2;
                }
                else if (f is MainOrderView done && stage == 2) Find<Button>(done, "buttonOk").PerformClick();
                else if (f is MainOrderView m && stage == 0)
                {
                    stage = 1;
                    var objects = Find<DataGridView>(m, "dgvObjects");
                    // Selects the first visible cell, because the current cell cannot be set on a
                    // hidden column.
                    objects.CurrentCell = objects.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                    Find<Button>(m, "buttonAddMassnahme").PerformClick();
                    var stations = Find<DataGridView>(m, "dgvStations");
                    stations.CurrentCell = stations[0, 1];
                    // The start station of the second station row, read after that row is
                    // selected.
                    startText = Find<TextBox>(m, "textBoxStartStation").Text;
                    Find<Button>(m, "buttonKodeTable").PerformClick();
                    codeTable = CodeDisplayManager.Instance.TableText;
                    var edit = m.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripItem>()).Single(i => i.Name == "editOrderToolStripMenuItem");
                    // BeginInvoke queues the edit click, which opens the order data dialog, to run
                    // after this tick handler returns instead of nesting inside it.
                    m.BeginInvoke(new Action(edit.PerformClick));
                }
            }
            catch
            {
                Application.OpenForms.OfType<MainOrderView>().Single().Close();
                throw;
            }
        };
        t.Start();
        // Blocks until the timer has driven the order views to completion.
        Find<Button>(form, "buttonNewOrder").PerformClick();
        t.Stop();

        var stamm = id.Datenkollektive.Stammdatenkollektiv[0];
        var order = stamm.Auftrags.Single();
        var ha = stamm.AbwassertechnischeAnlagen.Single(x => x.Objektbezeichnung == "HA");
        var measures = ha.Sanierung.Massnahmes.Where(x => x.Auftragskennung == order.Auftragskennung).ToList();
        Assert.Equal(("Kanal Nord", 2), (order.Auftragsbezeichnung, measures.Count));
        Assert.StartsWith("BAB: Rissbildung", codeTable);
        // The text box shows "12.30", and the measure stores 12.3.
        Assert.Equal(("12.30", 12.3), (startText, measures[1].Lagedaten.StationierungAnfang));
        // Position 01.002 from the positions file is attached to the second measure of HA in this
        // order.
        Assert.Contains("01.002", id.OrdersPositions.GetOrderPositions(order.Auftragskennung).GetMassnahmePositions(SewageObjectId.GetId(ha), measures[1].BezeichnungMassnahme));
        var orders = Find<SanierungView>(form, "sanierungView").DGVOrderList;
        Assert.Equal(1, orders.RowCount);

        string exported = Path.Combine(Path.GetDirectoryName(file), "export.xml");
        // Export and reload check that the order, its measures and its positions survive the file.
        FileExportController.Export(id, exported);
        var back = IsybauLoader.LoadFromXMLFile(exported);
        var backOrder = back.Datenkollektive.Stammdatenkollektiv[0].Auftrags.Single();
        var backHa = back.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Single(x => x.Objektbezeichnung == "HA");
        Assert.Equal(("Kanal Nord", 2), (backOrder.Auftragsbezeichnung, backHa.Sanierung.Massnahmes.Count(x => x.Auftragskennung == backOrder.Auftragskennung)));
        Assert.Contains("01.002", back.OrdersPositions.GetOrderPositions(backOrder.Auftragskennung).GetMassnahmePositions(SewageObjectId.GetId(backHa), measures[1].BezeichnungMassnahme));

        // Clicking the Delete cell removes the order together with its measures on HA.
        orders.Rows[0].Cells["Delete"].Selected = true;
        typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(orders, new object[] { new DataGridViewCellEventArgs(orders.Columns["Delete"].Index, 0) });
        Assert.Equal((0, 0), (orders.RowCount, ha.Sanierung.Massnahmes.Count));
        // Clears the manager's order-changed flag before the form is closed.
        Inventory.Manager.Instance.IsybauManager.OrderDataChanged = false;
        form.Close();
    }
}
