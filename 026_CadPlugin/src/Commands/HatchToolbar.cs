/*
 * Hosts one floating hatch toolbar window and routes each of its button events to a HatchCommands
 * operation on the active drawing. The static field holds the single instance. ToolbarShow builds
 * and wires it on first use, or re-shows it if hidden, and both its close handler and the
 * application's quit handler reset the field to null so that the next call builds a fresh window.
 * Most handlers hide and disable the toolbar, run their command, then show it again and return
 * focus to the drawing. Some also set commandInProgress, which the CommandFinished handler
 * consumes to show the toolbar once more.
 */
using CadPlugin.HatchToolbars;
using CadPlugin.HatchToolbars.ToolbarSettings;

using System;

using BricadApplications = Bricscad.ApplicationServices.Application;
using BricadDocument = Bricscad.ApplicationServices.Document;
using BricadExtentions = Bricscad.ApplicationServices.CADDocumentExtensions;
using BricadObjectId = Teigha.DatabaseServices.ObjectId;

namespace CadPlugin.Commands;

public class HatchToolbar
{
	/// <summary>
	/// The single toolbar instance. It is null until first shown, and again after the form closes
	/// or the application starts quitting. HideToolbar and ShowToolbar dereference it with the
	/// null-forgiving operator, so they assume it is set.
	/// </summary>
	private static CadPlugin.HatchToolbars.Toolbar? hatchToolbar;
	/// <summary>
	/// Set by some handlers before they run their command; HatchCommands_CommandFinished clears it
	/// and re-shows the toolbar only while it is set.
	/// </summary>
	private static bool commandInProgress;

	/// <summary>
	/// At startup, reopens the toolbar through MyCommands.HatchToolbarShow when the stored
	/// ToolbarOpened setting is true.
	/// </summary>
	public static void ApplicationInitialized()
	{
		bool toolbarOpened = Properties.HatchToolbar.Default.ToolbarOpened;
		if(toolbarOpened)
			MyCommands.HatchToolbarShow();
	}

	public static void ToolbarShow()
	{
		if(hatchToolbar == null)
		{
			hatchToolbar = new Toolbar();
			hatchToolbar.HatchSelected += HatchToolbar_CreateAttribute;
			hatchToolbar.CreateTable += HatchToolbar_CreateTable;
			hatchToolbar.DeleteTable += HatchToolbar_DeleteTable;
			hatchToolbar.AppendAreaToTable += HatchToolbar_AppendAreaToTable;
			hatchToolbar.RemoveAreaFromtTable += HatchToolbar_RemoveAreaFromtTable;
			hatchToolbar.AreaToSelection += HatchToolbar_AreaToSelection;
			hatchToolbar.AllAreasToSelection += HatchToolbar_AllAreasToSelection;
			hatchToolbar.AreaTablesToSelection += HatchToolbar_AreaTablesToSelection;
			hatchToolbar.SaveTableToCSV += HatchToolbar_SaveTableToCSV;
			hatchToolbar.TableSettings += HatchToolbar_TableSettings;
			hatchToolbar.TopMost = false;
			// Clearing the field on close makes the next ToolbarShow build a new window instead of
			// reusing the closed one.
			hatchToolbar.FormClosed += delegate(object? _, System.Windows.Forms.FormClosedEventArgs __)
			{
				hatchToolbar = null;
			};
			hatchToolbar.MouseEnter += delegate(object? _, EventArgs __)
			{
			};
			// Leaving the toolbar hands keyboard focus back to the active drawing, if one is open.
			hatchToolbar.MouseLeave += delegate(object? _, EventArgs __)
			{
				if(BricadApplications.DocumentManager.MdiActiveDocument != null)
					BricadExtentions.SetFocus(BricadApplications.DocumentManager.MdiActiveDocument);
			};
			// Subscribed again each time a new toolbar is created; on quit it closes whichever
			// toolbar is current.
			BricadApplications.BeginQuit += delegate(object _, EventArgs __)
			{
				if(hatchToolbar != null)
					hatchToolbar.Close();
				hatchToolbar = null;
			};

			// Shown modeless, with the CAD main window as its owner.
			hatchToolbar.Show(BricadApplications.MainWindow);

			// Like the BeginQuit handler, this subscription is added on every creation of a new
			// toolbar.
			HatchCommands.CommandFinished += HatchCommands_CommandFinished;
		}
		else if(!hatchToolbar.Visible)
			ShowToolbar(BricadApplications.DocumentManager.MdiActiveDocument!);
	}

	/// <summary>
	/// obj is the document the finished command ran in; the toolbar is refocused on it.
	/// </summary>
	private static void HatchCommands_CommandFinished(BricadDocument obj)
	{
		if(commandInProgress)
		{
			commandInProgress = false;
			ShowToolbar(obj);
		}
	}

	public static void ExportExtensionDic(BricadDocument doc)
	{
		string path = "extensionDic_Hatch.xml";
		// The XML is written to a relative path; only when ExportToXML reports success is the file
		// opened through the shell with its default program.
		if(ExportExtensionDictionary.ExportToXML(doc, path))
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) { UseShellExecute = true });
	}

	public static void HatchToolbar_AreaTablesToSelection()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		commandInProgress = true;
		try
		{
			HatchCommands.AreaTablesToSelection(doc);
		}
		finally
		{
		}
	}

	public static void HatchToolbar_AllAreasToSelection()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		commandInProgress = true;
		try
		{
			HatchCommands.AllAreasToSelection(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	public static void HatchToolbar_AreaToSelection()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		commandInProgress = true;
		try
		{
			HatchCommands.AreaToSelection(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	private static void HatchToolbar_SaveTableToCSV()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		commandInProgress = true;
		try
		{
			HatchCommands.ExportTable(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	/// <summary>
	/// Opens the table settings view without hiding or disabling the toolbar.
	/// </summary>
	private static void HatchToolbar_TableSettings()
	{
		try
		{
			TableSettingsView.ShowTable();
		}
		finally
		{
		}
	}

	public static void HatchToolbar_RemoveAreaFromtTable()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		try
		{
			HatchCommands.RemoveAreaFromTable(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	public static void HatchToolbar_AppendAreaToTable()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		try
		{
			HatchCommands.AddAreaToTable(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	public static void HatchToolbar_DeleteTable()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		try
		{
			HatchCommands.DeleteTable(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	public static void HatchToolbar_CreateTable()
	{
		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		try
		{
			HatchCommands.CreateHatchTable(doc);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	/// <summary>
	/// Wired to HatchSelected: the chosen SingleHatchData goes to HatchDataSelected for the active
	/// document.
	/// </summary>
	private static void HatchToolbar_CreateAttribute(SingleHatchData data)
	{
		var doc = BricadApplications.DocumentManager.MdiActiveDocument;
		HideToolbar(doc);
		try
		{
			HatchCommands.HatchDataSelected(doc, data);
		}
		finally
		{
			ShowToolbar(doc);
		}
	}

	/// <summary>
	/// Both flags are set here, and ShowToolbar reverses both.
	/// </summary>
	private static void HideToolbar(BricadDocument doc)
	{
		hatchToolbar!.Enabled = false;
		hatchToolbar!.Visible = false;
	}

	/// <summary>
	/// Re-enables and shows the toolbar and focuses doc. When objs is given, those entities also
	/// become the implied selection.
	/// </summary>
	private static void ShowToolbar(BricadDocument doc, System.Collections.Generic.IEnumerable<BricadObjectId>? objs = null)
	{
		hatchToolbar!.Enabled = true;
		hatchToolbar!.Visible = true;
		BricadExtentions.SetFocus(doc);

		if(objs != null)
			SelectEntities(objs);
	}

	private static void SelectEntities(System.Collections.Generic.IEnumerable<BricadObjectId> objects)
	{
		if(objects == null) return;

		BricadDocument doc = BricadApplications.DocumentManager.MdiActiveDocument;
		var ed = doc.Editor;
		// The implied selection is first cleared with an empty array, then set to the given ids,
		// and SelectImplied reads it back.
		var emp = new BricadObjectId[] { };
		ed.SetImpliedSelection(emp);

		var arr = System.Linq.Enumerable.ToArray(objects);
		ed.SetImpliedSelection(arr);
		var res = ed.SelectImplied();
	}
}
