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
        form.Show();
        Application.DoEvents();
        Inventory.Manager.Instance.IsybauManager.LoadFile(file, null, new IsybauFileDataGroups { StammDataExists = true, LoadStammData = true, ZusDataExists = true, LoadZusData = true });
        Application.DoEvents();
        return form;
    }

    static string[] Left(StatusDataView v) =>
        Enumerable.Range(0, v.DGVLeft.RowCount).Select(i => v.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, i].Value as string).ToArray();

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
        Assert.Equal(new[] { "HA" }, Left(view));
        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        Assert.Equal(new object[] { "Alle", 2019, 2018 }, view.ComboBoxYears.Items.Cast<object>());
        view.ComboBoxYears.SelectedIndex = 2;
        Assert.Equal(new[] { "SB" }, Left(view));
        view.ComboBoxYears.SelectedIndex = 0;
        Assert.Equal(new[] { "SA", "SB" }, Left(view).OrderBy(x => x));

        // The damage calculation classifies the selected objects; its window lists each finding.
        view.DGVLeft.SelectAll();
        Assert.Equal(new object[] { 2, 3 }, RunCalculation(view).OrderBy(x => x));
        var zus = Inventory.Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens;
        var sa = (Knoten)zus.Single(x => x.Objektbezeichnung == "SA").OptischeInspektion.Auswahlelement;
        Assert.Equal((2, 2, "DBF"), (sa.Bewertung.KlasseAutomatisch, sa.KZustands[0].Klassifizierung.Dichtheit.SKDeAuto, sa.Bewertung.MassgebenderSchaden));

        Find<RadioButton>(form, "radioButtonPipes").Checked = true;
        Application.DoEvents();
        view.DGVLeft.CurrentCell = view.DGVLeft[IsybauColumns.ZusInspObjektbezeichnung.Name, 0];
        Application.DoEvents();
        Assert.Equal(new object[] { 2, 1 }, RunCalculation(view));
        Assert.Equal(new[] { "2", "1" }, Enumerable.Range(0, view.DGVRightPipe.RowCount).Select(i => view.DGVRightPipe[IsybauColumns.RZusKlasMaxSKeAuto.Name, i].Value as string));
        form.Close();
    }

    [Fact]
    public void Classification_FollowsCharacterisationAndQuantificationLimits()
    {
        var crack = ClassificationManager.Classify("BAB", "B", 2);
        Assert.Equal((1, 2, (int?)null, 1), (crack.Dichtheit, crack.Standsicherheit, crack.Betriebssicherheit, crack.Max));
        var hairline = ClassificationManager.Classify("DAB", "A", 2);
        Assert.Equal((4, (int?)null), (hairline.Dichtheit, hairline.Standsicherheit));
        Assert.Equal(1, ClassificationManager.Classify("BBC", "A", 30).Betriebssicherheit);
        Assert.Equal(2, ClassificationManager.Classify("BBC", "A", 29.9).Betriebssicherheit);
        Assert.Equal(5, ClassificationManager.Classify("BAA", "A", null).Max);
        Assert.Null(ClassificationManager.Classify("BDB", "A", 1));
        CodeDisplayManager.Instance.SetTableImageForCurrentDamage(null, "BBF", "C", "");
        Assert.Contains("> D  Ch1 C: Klasse 1", CodeDisplayManager.Instance.TableText);
    }
}
