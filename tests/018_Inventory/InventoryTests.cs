using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventory;
using Inventory.Model.Isybau96;
using Inventory.View.DataForDisplaySelection;
using Inventory.View.DWAFormat;
using Inventory.View.FileExportManager;
using Inventory.View.FileLoadManager;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Tests;
using Xunit;

public class InventoryTests
{
    static string Data(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "inv018_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string target = Path.Combine(dir, name);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "018_Inventory", name), target);
        return target;
    }

    static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).SingleOrDefault() ?? throw new Exception("no " + name);

    /// <summary>Answers the dialogs the program opens: file confirmation, object selection, message boxes.</summary>
    static Timer AnswerDialogs()
    {
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f is FileLoadConfirm c) ((Button)c.AcceptButton).PerformClick();
                else if (f is ObjectsSelection s) Find<Button>(s, "buttonSelectedObjects").PerformClick();
                else if (f.GetType().Name.Contains("MessageBox")) f.Close();
            }
        };
        t.Start();
        return t;
    }

    static string[] Names(DataGridView dgv) =>
        Enumerable.Range(0, dgv.RowCount).Select(i => dgv[IsybauColumns.StamAbwasserObjektbezeichnung.Name, i].Value as string).ToArray();

    [Fact]
    public void Window_LoadsFiltersExportsAndHandsSelectionToCad()
    {
        Installation.Make();
        string file = Data("kanal.xml");
        Inventory.Properties.Settings.Default.LastLoadedFiles = new List<string> { file };
        var form = RunFacade.PrepareForm(null);
        using var answers = AnswerDialogs();
        string error = null;
        Application.ThreadException += (_, e) => error = e.Exception.ToString();
        form.Show();
        Application.DoEvents();

        var files = Find<DataGridView>(form, "dataGridViewFiles");
        files.CurrentCell = files[0, 0];
        Find<Button>(form, "buttonLoadSelected").PerformClick();
        Application.DoEvents();
        Assert.Null(error);
        var main = Find<Inventory.View.MainDataControl.MainDataView>(form, "mainDataView").DataGridViewMain;
        Assert.Equal(new[] { "HA" }, Names(main));

        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        Assert.Equal(new[] { "SA", "SB" }, Names(main));
        if (Environment.GetEnvironmentVariable("INVENTORY_SCREENSHOT") is string shot)
            System.Diagnostics.Process.Start("import", $"-window root {shot}").WaitForExit();

        string exported = Path.Combine(Path.GetDirectoryName(file), "export.xml");
        FileExportController.Export(Inventory.Manager.Instance.IsybauManager.Identifikation, exported);
        Assert.Equal(3, IsybauLoader.LoadFromXMLFile(exported).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Count);

        main.ClearSelection();
        main[0, 1].Selected = true;
        Find<Button>(form, "buttonDrawToCad").PerformClick();
        Application.DoEvents();
        Assert.Null(RunFacade.ActiveForm);
        Assert.Equal(InventoryAction.ImportData, RunFacade.PerformAction);
        Assert.Equal(new[] { "SB" }, RunFacade.CadDrawingData.Objects.Select(o => o.Abwasser.Objektbezeichnung));
    }

    [Fact]
    public void DwaView_ConvertsAndReportsTheIsybauFile()
    {
        Installation.Make();
        string dwa = Data("netz.dwa.xml");
        string isybau = Path.ChangeExtension(dwa, ".isybau.xml");
        string created = null;
        using var answers = AnswerDialogs();
        using var view = new DwaView();
        view.IsybauXmlFileCreated += f => created = f;
        view.TextBoxDwa.Text = dwa;
        view.TextBoxIsybau.Text = isybau;
        view.Convert();

        Assert.Equal(isybau, created);
        var stamm = IsybauLoader.LoadFromXMLFile(isybau).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        Assert.Equal(new[] { "H7", "K1", "K2" }, stamm.Select(a => a.Objektbezeichnung).OrderBy(n => n));
        var kante = (Kante)stamm.Single(a => a.Objektbezeichnung == "H7").Auswahlelement;
        Assert.Equal(("K1", "K2", 12.5), (kante.KnotenZulauf, kante.KnotenAblauf, kante.Laenge));
    }

    static string Row(params (int col, string text)[] parts)
    {
        var row = new string(' ', 80).ToCharArray();
        foreach (var (col, text) in parts) text.CopyTo(0, row, col, text.Length);
        return new string(row);
    }

    [Fact]
    public void Isybau96_ConvertsPipesAndShaftsTo2013()
    {
        var lines = new[]
        {
            Row((0, "KS 1"), (4, "A1"), (24, "  100.000"), (35, "   200.000"), (48, "   50.00"), (58, "0")),
            Row((0, "KS 1"), (4, "A2"), (24, "  130.000"), (35, "   200.000"), (48, "   49.50"), (58, "0")),
            Row((0, "KH 1"), (4, "R1"), (24, "A1"), (34, "A2"), (44, "  48.000"), (52, "  47.700"), (63, "0"), (64, " 300"), (68, " 300")),
        };
        var id = Isybau96To2013.Convert(Isybau96Reader.GetItems(lines));
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        IsybauSave.SaveToXMLFile(file, id, true, true);

        var stamm = IsybauLoader.LoadFromXMLFile(file).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        Assert.Equal(new[] { "A1", "A2", "R1" }, stamm.Select(a => a.Objektbezeichnung).OrderBy(n => n));
        var kante = (Kante)stamm.Single(a => a.Objektbezeichnung == "R1").Auswahlelement;
        Assert.Equal(("A1", "A2", 300), (kante.KnotenZulauf, kante.KnotenAblauf, kante.Profil.Profilbreite));
    }
}
