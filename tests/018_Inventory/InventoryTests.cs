/*
 * Exercises the Inventory sewer-data program end to end: it drives its WinForms main window,
 * converts files, and checks its model classes for column groups, documents, positions and
 * autosave. Data gives every test its own writable copy of a fixture. A tick handler clicks
 * through whatever dialogs are open, and Application.DoEvents lets queued UI events run before
 * each assertion. A dialog is driven by a timer started before the click that opens it: the click
 * blocks until the dialog closes, and the timer acts inside the dialog's modal loop. Many tests
 * share Inventory.Manager.Instance and the settings singleton, so most first call
 * Installation.Make.
 */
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
using Inventory.Model;
using Inventory.View.FileLoadManager;
using Inventory.View.ShaftInspectionStatus;
using Inventory.CAD.GeometryAssignment.Data;
using Isybau2015;
using Isybau2015.IsybauStructure;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Tests;
using ShaftInspection = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Copies a fixture from the output's 018_Inventory folder into a new GUID-named temp directory
    /// and returns the copy's path. Each call gets a separate directory, so calling
    /// Data("kanal.xml") twice gives two independent files. Files written next to the copy, such as
    /// export.xml, cannot collide with other tests.
    /// </summary>
    internal static string Data(string name)
    {
        string dir = Path.Combine(Path.GetTempPath(), "inv018_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string target = Path.Combine(dir, name);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "018_Inventory", name), target);
        return target;
    }

    /// <summary>
    /// Searches every descendant of root, not only its direct children. SingleOrDefault throws if
    /// two controls share the name, a missing name throws "no " + name, and a control of another
    /// type fails the cast.
    /// </summary>
    internal static T Find<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).SingleOrDefault() ?? throw new Exception("no " + name);

    /// <summary>Answers the dialogs the program opens: file confirmation, object selection, message boxes.</summary>
    internal static Timer AnswerDialogs(bool yes = false)
    {
        // The 100 ms WinForms timer ticks on the UI thread, including inside the modal loop of a
        // dialog or message box, so it can answer a dialog while the click that opened it is still
        // blocked. Callers dispose the returned timer to stop answering.
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            // Takes a snapshot with ToList, because clicking a button closes a form and so changes
            // OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f is FileLoadConfirm c) ((Button)c.AcceptButton).PerformClick();
                else if (f is ObjectsSelection s) Find<Button>(s, "buttonSelectedObjects").PerformClick();
                else if (f is ShaftStatusView v)
                {
                    // The comment typed here is the one the window test later expects to find in
                    // the exported shaft inspection.
                    Find<TextBox>(v, "textBoxComment").Text = "Deckel locker";
                    Find<Button>(v, "buttonNext").PerformClick();
                }
                else if (f.GetType().Name.Contains("MessageBox"))
                {
                    // Keys the buttons by their text without the mnemonic '&', so "&Yes" becomes
                    // "Yes". Two buttons with the same text would make ToDictionary throw.
                    var buttons = f.Controls.OfType<Button>().ToDictionary(b => b.Text.Replace("&", ""));
                    // Picks Yes only when yes is set and a Yes button exists, otherwise OK if
                    // present, otherwise No. With yes=false a Yes/No box gets No, and an OK-only
                    // box gets OK. A box that has none of these three throws KeyNotFoundException.
                    buttons[yes && buttons.ContainsKey("Yes") ? "Yes" : buttons.ContainsKey("OK") ? "OK" : "No"].PerformClick();
                }
            }
        };
        t.Start();
        return t;
    }

    /// <summary>
    /// Reads the object name column of each row in display order, so the result also reflects
    /// sorting and filtering. A cell whose value is not a string becomes null.
    /// </summary>
    static string[] Names(DataGridView dgv) =>
        Enumerable.Range(0, dgv.RowCount).Select(i => dgv[IsybauColumns.StamAbwasserObjektbezeichnung.Name, i].Value as string).ToArray();

    [Fact]
    public void Window_LoadsFiltersExportsAndHandsSelectionToCad()
    {
        Installation.Make();
        string file = Data("kanal.xml");
        // The recent-files list holds only the fresh copy, so row 0 of the files grid is that
        // file.
        Inventory.Properties.Settings.Default.LastLoadedFiles = new List<string> { file };
        DataManagerEventArgs assigned = null;
        var form = RunFacade.PrepareForm(e => assigned = e);
        using var answers = AnswerDialogs();
        string error = null;
        // Exceptions thrown in UI event handlers go to ThreadException rather than out of
        // PerformClick. Capturing the trace lets Assert.Null(error) fail with it.
        Application.ThreadException += (_, e) => error = e.Exception.ToString();
        form.Show();
        // Lets the form's load and show events run before any control is used.
        Application.DoEvents();

        var files = Find<DataGridView>(form, "dataGridViewFiles");
        files.CurrentCell = files[0, 0];
        Find<Button>(form, "buttonLoadSelected").PerformClick();
        Application.DoEvents();
        Assert.Null(error);
        var main = Find<Inventory.View.MainDataControl.MainDataView>(form, "mainDataView").DataGridViewMain;
        // Before the shafts filter is set, the main grid lists only HA, while the global grid
        // shows 3 rows.
        Assert.Equal(new[] { "HA" }, Names(main));
        Assert.Equal(3, Find<Inventory.View.GlobalDataControl.GlobalDataView>(form, "globalDataView").DataGridViewMain.RowCount);

        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        Application.DoEvents();
        Assert.Equal(new[] { "SA", "SB" }, Names(main));
        main.ClearSelection();
        // The indexer is [column, row], so this selects row 0, SA.
        main[0, 0].Selected = true;
        Find<Button>(form, "buttonAssignGeometry").PerformClick();
        // The callback has already run when PerformClick returns, and it received exactly the
        // selected shaft.
        Assert.Equal("SA", assigned.Shafts.Single().Name);
        // Opens the shaft status window, which the dialog timer fills with the comment and
        // confirms.
        Find<Button>(form, "buttonCreateStatus").PerformClick();
        // Screenshots are taken only when INVENTORY_SCREENSHOT is set. Its value is the file
        // prefix, and an external import command captures the root window once for each tab.
        if (Environment.GetEnvironmentVariable("INVENTORY_SCREENSHOT") is string shot)
            foreach (var tab in new[] { "tabPageMainData", "tabPageGlobal" })
            {
                Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, tab);
                Application.DoEvents();
                System.Diagnostics.Process.Start("import", $"-window root {shot}-{tab}.png").WaitForExit();
            }
        Find<TabControl>(form, "tabControl").SelectedTab = Find<TabPage>(form, "tabPageMainData");

        string exported = Path.Combine(Path.GetDirectoryName(file), "export.xml");
        // Exports the manager's in-memory data, including the status just created, so the reload
        // checks what the UI produced.
        FileExportController.Export(Inventory.Manager.Instance.IsybauManager.Identifikation, exported);
        var back = IsybauLoader.LoadFromXMLFile(exported).Datenkollektive;
        Assert.Equal(3, back.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Count);
        var inspection = back.Zustandsdatenkollektiv.SelectMany(z => z.InspizierteAbwassertechnischeAnlagens).Single();
        // The only inspection is the one just created for SA, and it carries the comment typed by
        // AnswerDialogs.
        Assert.Equal(("SA", "Deckel locker"), (inspection.Objektbezeichnung, ((ShaftInspection)inspection.OptischeInspektion.Auswahlelement).KZustands.Single().Kommentar));

        main.ClearSelection();
        // Row 1 is SB, so only SB should reach the drawing data.
        main[0, 1].Selected = true;
        Find<Button>(form, "buttonDrawToCad").PerformClick();
        Application.DoEvents();
        // Drawing to CAD closes the window, clears the active form and records ImportData as the
        // action.
        Assert.Null(RunFacade.ActiveForm);
        Assert.Equal(InventoryAction.ImportData, RunFacade.PerformAction);
        Assert.Equal(new[] { "SB" }, RunFacade.CadDrawingData.Objects.Select(o => o.Abwasser.Objektbezeichnung));
    }

    /// <summary>
    /// Looks only one level down, at the items of each top-level menu. Single throws when the name
    /// matches no item or several items.
    /// </summary>
    static void ClickMenu(Form form, string name) =>
        form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == name).PerformClick();

    [Fact]
    public void DwaToIsybau_ConvertsAndAddsTheFileToTheRecentList()
    {
        Installation.Make();
        string dwa = Data("netz.dwa.xml");
        // ChangeExtension replaces only the last ".xml", so "netz.dwa.xml" becomes
        // "netz.dwa.isybau.xml" in the same temp directory.
        string isybau = Path.ChangeExtension(dwa, ".isybau.xml");
        using var answers = AnswerDialogs();
        var form = RunFacade.PrepareForm(null);
        string error = null;
        // ??= keeps the first exception, which is usually the cause of any later ones.
        Application.ThreadException += (_, e) => error ??= e.Exception.ToString();
        form.Show();
        // Waits until the converter view is open, stops itself so it acts only once, then converts
        // and closes the view. The menu click therefore returns only after the conversion has run.
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            var view = Application.OpenForms.OfType<DwaView>().FirstOrDefault();
            if (view == null) return;
            t.Stop();
            view.TextBoxDwa.Text = dwa;
            view.TextBoxIsybau.Text = isybau;
            view.Convert();
            view.Close();
        };
        t.Start();
        ClickMenu(form, "toolStripMenuItemDwaToIsybau");

        Assert.True(File.Exists(isybau));
        Assert.Null(error);
        // The recent list is the one in the settings; under Mono the grid's rows are added with
        // CellValueChanged, which the main form copies into the selected cell, so only its size is checked.
        Assert.Equal(isybau, Inventory.Properties.Settings.Default.LastLoadedFiles[0]);
        Assert.Equal(Inventory.Properties.Settings.Default.LastLoadedFiles.Count, Find<DataGridView>(form, "dataGridViewFiles").RowCount);
        var stamm = IsybauLoader.LoadFromXMLFile(isybau).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        // Sorted because the order of the converted objects is not checked.
        Assert.Equal(new[] { "H7", "K1", "K2" }, stamm.Select(a => a.Objektbezeichnung).OrderBy(n => n));
        var kante = (Kante)stamm.Single(a => a.Objektbezeichnung == "H7").Auswahlelement;
        // The pipe H7 runs from K1 to K2, and its length of 12.5 is taken from the DWA file.
        Assert.Equal(("K1", "K2", 12.5), (kante.KnotenZulauf, kante.KnotenAblauf, kante.Laenge));
        form.Close();
    }

    /// <summary>
    /// Builds an 80-character fixed-width record with each text starting at its column index. (4,
    /// "A2") puts 'A' at index 4 and '2' at index 5. A later part overwrites an earlier one where
    /// they overlap, and text running past column 80 makes CopyTo throw.
    /// </summary>
    static string Row(params (int col, string text)[] parts)
    {
        var row = new string(' ', 80).ToCharArray();
        foreach (var (col, text) in parts) text.CopyTo(0, row, col, text.Length);
        return new string(row);
    }

    [Fact]
    public void Isybau96_ConvertsPipesAndShaftsTo2013()
    {
        // Two shaft records, A1 and A2, and a pipe record R1 whose fields at columns 24 and 34
        // name A1 and A2. The " 300" values at columns 64 and 68 are the source of the expected
        // profile width.
        var lines = new[]
        {
            Row((0, "KS 1"), (4, "A1"), (24, "  100.000"), (35, "   200.000"), (48, "   50.00"), (58, "0")),
            Row((0, "KS 1"), (4, "A2"), (24, "  130.000"), (35, "   200.000"), (48, "   49.50"), (58, "0")),
            Row((0, "KH 1"), (4, "R1"), (24, "A1"), (34, "A2"), (44, "  48.000"), (52, "  47.700"), (63, "0"), (64, " 300"), (68, " 300")),
        };
        // The conversion works on the in-memory lines, so no Isybau96 file is read.
        var id = Isybau96To2013.Convert(Isybau96Reader.GetItems(lines));
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        IsybauSave.SaveToXMLFile(file, id, true, true);

        // Saving and reloading checks that the converted structure survives serialisation.
        var stamm = IsybauLoader.LoadFromXMLFile(file).Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        Assert.Equal(new[] { "A1", "A2", "R1" }, stamm.Select(a => a.Objektbezeichnung).OrderBy(n => n));
        var kante = (Kante)stamm.Single(a => a.Objektbezeichnung == "R1").Auswahlelement;
        Assert.Equal(("A1", "A2", 300), (kante.KnotenZulauf, kante.KnotenAblauf, kante.Profil.Profilbreite));
    }

    [Fact]
    public void Isybau96_ShaftWithOnlyRecord2_DoesNotAbortTheConversion()
    {
        var lines = new[]
        {
            Row((0, "KS 1"), (4, "A1"), (24, "  100.000"), (35, "   200.000"), (48, "   50.00"), (58, "0")),
            Row((0, "KS 2"), (4, "A2"), (56, "   49.50")),
            Row((0, "KH 1"), (4, "R1"), (24, "A1"), (34, "A2"), (44, "  48.000"), (52, "  47.700"), (63, "0"), (64, " 300"), (68, " 300")),
        };
        var id = Isybau96To2013.Convert(Isybau96Reader.GetItems(lines));

        // Checks the converted object without saving it; it is enough that all three objects
        // arrived.
        var stamm = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        Assert.Equal(new[] { "A1", "A2", "R1" }, stamm.Select(a => a.Objektbezeichnung).OrderBy(n => n));
    }

    [Fact]
    public void DrawingData_PipeGetsItsDownstreamAndUpstreamInspection()
    {
        string file = Data("zustand.xml");
        string xml = File.ReadAllText(file);
        // Both indices find the first inspection block. Without that block IndexOf returns -1 and
        // the slicing below fails.
        int start = xml.IndexOf("<InspizierteAbwassertechnischeAnlage>");
        int end = xml.IndexOf("</InspizierteAbwassertechnischeAnlage>") + "</InspizierteAbwassertechnischeAnlage>".Length;
        // Inserts a copy of the block right after the original with the direction changed from O
        // to U, so the pipe now has an inspection in each direction.
        File.WriteAllText(file, xml.Insert(end, xml.Substring(start, end - start).Replace("<Inspektionsrichtung>O<", "<Inspektionsrichtung>U<")));
        var id = IsybauLoader.LoadFromXMLFile(file);

        // The name set limits the display data to HA, so exactly one object comes back.
        var data = Inventory.CAD.DisplayDataManager.GetDataForDisplay(id, new SelectionData(), new HashSet<string> { "HA" });
        var ha = data.Objects.Single();
        // The ?. operators let a missing inspection yield a null direction instead of throwing.
        string Direction(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen i) =>
            ((Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)i?.OptischeInspektion.Auswahlelement)?.Inspektionsrichtung;
        Assert.Equal(("O", "U"), (Direction(ha.Inspizierte), Direction(ha.PipeInspizierteUpstream)));
    }

    [Fact]
    public void ColumnGroups_SectionWithoutSubsectionLeavesTheSubsectionsGroups()
    {
        Installation.Make();
        // A unique section name keeps groups saved by earlier runs out of this test.
        string section = "Test" + Guid.NewGuid().ToString("N");
        var shafts = new Inventory.Model.ColumnsGroups.ColumnGroupsManager();
        // Saved under the "Shaft" subsection of the section.
        shafts.Load(new[] { "a", "b" }, new string[0], section, "Shaft");
        shafts.Save();

        var left = new Inventory.Model.ColumnsGroups.ColumnGroupsManager();
        left.Load(new[] { "x", "y" }, new string[0], section);
        Assert.Equal(new[] { "x", "y" }, left.CurrentGroup.Columns.Select(c => c.Name));
        // Saving the section without a subsection must not overwrite the Shaft groups, which the
        // reload below confirms.
        left.Save();

        shafts = new Inventory.Model.ColumnsGroups.ColumnGroupsManager();
        shafts.Load(new[] { "a", "b" }, new string[0], section, "Shaft");
        Assert.Equal(new[] { "a", "b" }, shafts.CurrentGroup.Columns.Select(c => c.Name));
    }

    [Fact]
    public void ColumnGroups_AColumnAddedAfterSavingIsShownAndTheProgramsFixedColumnsHold()
    {
        Installation.Make();
        string section = "Test" + Guid.NewGuid().ToString("N");
        var saved = new Inventory.Model.ColumnsGroups.ColumnGroupsManager();
        // Saved with the columns a and b, and with a fixed.
        saved.Load(new[] { "a", "b" }, new[] { "a" }, section);
        saved.Save();

        var loaded = new Inventory.Model.ColumnsGroups.ColumnGroupsManager();
        // The program now offers c as well and fixes b. The new column is shown, and the fixed
        // columns given here replace the saved fixed column.
        loaded.Load(new[] { "a", "b", "c" }, new[] { "b" }, section);
        Assert.Equal(new[] { "a", "b", "c" }, loaded.VisibleColumnNames());
        Assert.Equal(new[] { "b" }, loaded.FixedColumnNames());
    }

    [Fact]
    public void Documents_ASharedFileStaysWhenOneObjectRemovesIt()
    {
        Installation.Make();
        // Each Data call makes a new directory, so the loaded data, the source document and the
        // documents base are three separate copies.
        var id = IsybauLoader.LoadFromXMLFile(Data("kanal.xml"));
        var objects = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
        var sa = objects.Single(a => a.Objektbezeichnung == "SA");
        var sb = objects.Single(a => a.Objektbezeichnung == "SB");
        string source = Data("kanal.xml");
        Inventory.Model.Documents.DirectoryStructure.DocumentsDirectoryBase = Path.GetDirectoryName(Data("kanal.xml"));
        foreach (var ab in new[] { sa, sb })
        {
            // SharedFile marks one stored file that both objects reference.
            var document = new Inventory.Model.Documents.FileData { ProjectName = "Inspektion", SharedFile = true };
            document.SetSourceFile(source, "plan.xml");
            Inventory.Model.Documents.DocumentsManager.AddDocuments(ab, document);
        }
        string entry = sa.Dokuments.Single().Dateiname;
        // Both objects point to the same stored entry.
        Assert.Equal(entry, sb.Dokuments.Single().Dateiname);

        Inventory.Model.Documents.DocumentsManager.RemoveDocument(sa, entry);

        Assert.Empty(sa.Dokuments);
        // After SA removes its entry, the file stays on disk for SB.
        Assert.True(File.Exists(Inventory.Model.Documents.DirectoryStructure.DocumentsDirectoryBase + entry));
    }

    static Form ShowWithFile(string file)
    {
        var form = RunFacade.PrepareForm(null);
        form.Show();
        Application.DoEvents();
        // Loads the file straight through the manager, bypassing the files grid, and loads only
        // the Stamm data group.
        Inventory.Manager.Instance.IsybauManager.LoadFile(file, null, new IsybauFileDataGroups { StammDataExists = true, LoadStammData = true });
        Application.DoEvents();
        return form;
    }

    [Fact]
    public void Autosave_IsWrittenOnCloseAndOfferedAtTheNextStart()
    {
        Installation.Make();
        using (AnswerDialogs())
        {
            // Closing with the dialogs answered No writes the autosave file.
            ShowWithFile(Data("kanal.xml")).Close();
            Application.DoEvents();
        }
        Assert.True(File.Exists(ProjectManager.FileInventaryAutosave));

        // At the next start the autosave is offered, and yes: true accepts it.
        using (AnswerDialogs(yes: true))
        {
            var form = RunFacade.PrepareForm(null);
            form.Show();
            Application.DoEvents();
            // The accepted autosave becomes the only loaded file, and it still holds all three
            // objects.
            Assert.Equal(ProjectManager.FileInventaryAutosave, Inventory.Manager.Instance.IsybauManager.Files.Single().FullFileName);
            Assert.Equal(3, Inventory.Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Count);
            form.Close();
        }
    }

    [Fact]
    public void ColumnSelection_HidesAColumnAndKeepsTheGroup()
    {
        Installation.Make();
        using var answers = AnswerDialogs();
        var form = ShowWithFile(Data("kanal.xml"));
        string column = IsybauColumns.StamAbwasserObjektart.Name;
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            var view = Application.OpenForms.OfType<Inventory.View.DataGridViewColumnReorderingControl.DataGridViewColumnReorderingView>().FirstOrDefault();
            if (view == null) return;
            t.Stop();
            // Column 1 of the reordering grid holds the column name, and column 2 holds the
            // visibility check box.
            var row = view.DataGridViewMain.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == column);
            row.Cells[2].Value = false;
            // what a click on the check box raises
            typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(view.DataGridViewMain, new object[] { new DataGridViewCellEventArgs(2, row.Index) });
            // OK applies the change, and the main window then hides the column.
            view.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        };
        t.Start();
        // This menu item sits two levels below the top-level menus, so it searches one level
        // deeper than ClickMenu.
        form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>())
            .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == "mainTabToolStripMenuItem").PerformClick();

        var main = Find<Inventory.View.MainDataControl.MainDataView>(form, "mainDataView").DataGridViewMain;
        Assert.False(main.Columns[column].Visible);
        // The hidden column is still written to the column groups file, so the group keeps it.
        Assert.Contains(column, File.ReadAllText(ProjectManager.FileInventaryColumnGroups));
        form.Close();
    }

    [Fact]
    public void ColumnSelection_CancelledChangesAreNotKept()
    {
        Installation.Make();
        using var answers = AnswerDialogs();
        var form = ShowWithFile(Data("kanal.xml"));
        string column = IsybauColumns.StamAbwasserAlteObjekt.Name;
        // Records the check box value each time the dialog becomes visible.
        var shown = new List<bool>();
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            var view = Application.OpenForms.OfType<Inventory.View.DataGridViewColumnReorderingControl.DataGridViewColumnReorderingView>().FirstOrDefault();
            // Skips ticks while the dialog is not yet shown or is already hidden.
            if (view == null || !view.Visible) return;
            var row = view.DataGridViewMain.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == column);
            shown.Add((bool)row.Cells[2].Value);
            // Only the first opening flips the box. Both openings end with Cancel.
            if (shown.Count == 1)
            {
                row.Cells[2].Value = !shown[0];
                typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(view.DataGridViewMain, new object[] { new DataGridViewCellEventArgs(2, row.Index) });
            }
            view.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
        };
        t.Start();
        var item = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>())
            .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == "mainTabToolStripMenuItem");
        item.PerformClick();
        // Each click blocks until the dialog is cancelled, so the dialog opens twice in turn.
        item.PerformClick();
        t.Stop();

        Assert.Equal(2, shown.Count);
        // The second opening shows the original value, so the cancelled edit was discarded.
        Assert.Equal(shown[0], shown[1]);
        form.Close();
    }

    [Fact]
    public void HeaderClicks_SortAscendingThenDescending()
    {
        Installation.Make();
        using var answers = AnswerDialogs();
        var form = ShowWithFile(Data("kanal.xml"));
        Find<RadioButton>(form, "radioButtonShafts").Checked = true;
        var main = Find<Inventory.View.MainDataControl.MainDataView>(form, "mainDataView").DataGridViewMain;
        // Calls the protected header click handler directly. Row -1 marks a column header.
        var click = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        int column = main.Columns[IsybauColumns.StamAbwasserObjektbezeichnung.Name].Index;
        // The first click sorts ascending and the second descending, so SA, SB becomes SB, SA.
        for (int i = 0; i < 2; i++)
            click.Invoke(main, new object[] { new DataGridViewCellMouseEventArgs(column, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
        Assert.Equal(new[] { "SB", "SA" }, Names(main));
        form.Close();
    }

    [Fact]
    public void Documents_AreListedAndRemovedWithTheirFile()
    {
        Installation.Make();
        var id = IsybauLoader.LoadFromXMLFile(Data("kanal.xml"));
        var ab = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "SA");
        string source = Data("kanal.xml");
        Inventory.Model.Documents.DirectoryStructure.DocumentsDirectoryBase = Path.GetDirectoryName(source);
        var document = new Inventory.Model.Documents.FileData { ProjectName = "Inspektion" };
        document.SetSourceFile(source, "protokoll.xml");
        Inventory.Model.Documents.DocumentsManager.AddDocuments(ab, document);
        // The stored copy of a document that is not shared, which removal should delete.
        string stored = Path.Combine(Path.GetDirectoryName(source), ab.Dokuments.Single().Dateiname);
        Assert.True(File.Exists(stored));

        int listed = -1;
        var t = new Timer { Interval = 100 };
        t.Tick += (_, __) =>
        {
            var view = Application.OpenForms.OfType<Inventory.View.DocumentsForms.DocumentsView>().FirstOrDefault();
            if (view == null) return;
            t.Stop();
            listed = view.DGVMain.RowCount;
            view.DGVMain.CurrentCell = view.DGVMain[0, 0];
            Find<Button>(view, "buttonRemove").PerformClick();
            view.Close();
        };
        t.Start();
        // Shows the documents window. The timer counts its rows, removes the selected document and
        // closes it before this call returns.
        Inventory.View.DocumentsForms.DocumentsController.Show(ab);

        Assert.Equal(1, listed);
        Assert.Empty(ab.Dokuments);
        // Unlike the shared case, removing the only reference also deletes the file.
        Assert.False(File.Exists(stored));
    }

    [Fact]
    public void PositionsCatalog_ReadsSegmentsPricesAndGroups()
    {
        // The child segment 002 under segment 01 is addressed as "01.002", the id that the group
        // Standard also lists.
        var mgr = Inventory.Positions.ImportXml.LoadFromString(@"<welbebex><Positions><ProjectName>Kanal</ProjectName><Elements>
  <Segment><Id>01</Id><Title>Reinigung</Title><Children>
    <Segment><Id>002</Id><Title>Spuelen</Title><PositionData><Description>HD</Description><Quantity>3.5</Quantity><Unit>m</Unit><UnitPrice>12.40</UnitPrice><TotalTax percent=""19"" /></PositionData></Segment>
  </Children></Segment></Elements>
  <PositionGroups><Group><Name>Standard</Name><Positions><id>01.002</id></Positions></Group></PositionGroups></Positions></welbebex>");
        var data = mgr.GetSegmentData("01.002");
        // Quantity 3.5 m at 12.40 each, with 19 % tax read from the percent attribute.
        Assert.Equal(("Spuelen", 3.5, "m", 12.4, 19.0), (data.Title, data.Quantity, data.UnitOfMeasurement, data.UnitPrice, data.VatPercent));
        Assert.Equal("Kanal", mgr.ProjectName);
        Assert.Equal("Standard", mgr.Groups.Single().Name);
    }

    [Fact]
    public void F1_TogglesTheColumnHelpOfTheGridInUse()
    {
        Installation.Make();
        using var answers = AnswerDialogs();
        var form = ShowWithFile(Data("kanal.xml"));
        var main = Find<Inventory.View.MainDataControl.MainDataView>(form, "mainDataView").DataGridViewMain;
        // Invokes OnEnter so the main grid counts as the grid in use.
        typeof(Control).GetMethod("OnEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(main, new object[] { EventArgs.Empty });
        // Reads the form's private help filter and feeds it messages directly, without going
        // through the message loop.
        var help = (IMessageFilter)typeof(FormMain).GetField("columnHelpManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        // Builds an F1 key message with no window handle.
        var f1 = Message.Create(IntPtr.Zero, 0x0101, (IntPtr)Keys.F1, IntPtr.Zero);

        // The first F1 is consumed and opens exactly one help picture form, and the second F1
        // closes it.
        Assert.True(help.PreFilterMessage(ref f1));
        Assert.Single(Application.OpenForms.OfType<Inventory.View.ColumnNameHelp.HelpFormPictureBox>());
        help.PreFilterMessage(ref f1);
        Application.DoEvents();
        Assert.Empty(Application.OpenForms.OfType<Inventory.View.ColumnNameHelp.HelpFormPictureBox>());
        form.Close();
    }
}
