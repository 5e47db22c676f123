/*
 * Keeps at most one floating linetype toolbar form and routes its buttons to LinetypeCommands
 * calls on the active drawing. Run hides and disables the form while a command runs and shows it
 * again afterwards. Some commands also set a flag, so the CommandFinished event shows and focuses
 * the form once more. Closing the form clears the static reference, and the next ToolbarShow
 * builds a new form.
 */
using System;
using CadPlugin.LinetypeToolbars;
using CadPlugin.LinetypeToolbars.ToolbarSettings;
using BricadApplications = Bricscad.ApplicationServices.Application;
using BricadDocument = Bricscad.ApplicationServices.Document;
using BricadExtentions = Bricscad.ApplicationServices.CADDocumentExtensions;

namespace CadPlugin.Commands;

/// <summary>
/// Static state behind the floating linetype toolbar, the twin of HatchToolbar: one toolbar form
/// at a time, rebuilt after it closes; it is hidden while one of its commands runs.
/// </summary>
public class LinetypeToolbar
{
	/// <summary>
	/// Null while no toolbar form exists; reset when the form closes or the application quits.
	/// </summary>
	private static CadPlugin.LinetypeToolbars.Toolbar? linetypeToolbar;
	/// <summary>
	/// Set only by Run for commands passed with marksCommand true; cleared by the CommandFinished
	/// handler.
	/// </summary>
	private static bool commandInProgress;

	public static void ApplicationInitialized()
	{
		if (Properties.LinetypeToolbar.Default.ToolbarOpened)
			MyCommands.LinetypeToolbarShow();
	}

	public static void ToolbarShow()
	{
		if (linetypeToolbar == null)
		{
			linetypeToolbar = new Toolbar();
			linetypeToolbar.LinetypeSelected += data => Run(doc => LinetypeCommands.LinetypeDataSelected(doc, data));
			linetypeToolbar.CreateTable += () => Run(LinetypeCommands.CreateLinetypeTable);
			linetypeToolbar.DeleteTable += () => Run(LinetypeCommands.DeleteTable);
			linetypeToolbar.AppendAreaToTable += () => Run(LinetypeCommands.AddAreaToTable);
			linetypeToolbar.RemoveAreaFromtTable += () => Run(LinetypeCommands.RemoveAreaFromTable);
			linetypeToolbar.AreaToSelection += () => Run(LinetypeCommands.AreaToSelection, true);
			linetypeToolbar.AllAreasToSelection += () => Run(LinetypeCommands.AllAreasToSelection, true);
			linetypeToolbar.AreaTablesToSelection += () => Run(LinetypeCommands.AreaTablesToSelection, true);
			linetypeToolbar.SaveTableToCSV += () => Run(LinetypeCommands.ExportTable, true);
			linetypeToolbar.TableSettings += TableSettingsView.ShowTable;
			linetypeToolbar.TopMost = false;
			linetypeToolbar.FormClosed += (_, __) => linetypeToolbar = null;
			// Hands focus back to the open drawing when the pointer leaves the toolbar.
			linetypeToolbar.MouseLeave += (_, __) =>
			{
				if (BricadApplications.DocumentManager.MdiActiveDocument != null)
					BricadExtentions.SetFocus(BricadApplications.DocumentManager.MdiActiveDocument);
			};
			BricadApplications.BeginQuit += (_, __) =>
			{
				linetypeToolbar?.Close();
				linetypeToolbar = null;
			};
			// Owned by the main window, so it stays above that window without being top-most.
			linetypeToolbar.Show(BricadApplications.MainWindow);
			LinetypeCommands.CommandFinished += doc =>
			{
				if (commandInProgress)
				{
					commandInProgress = false;
					ShowToolbar(doc);
				}
			};
		}
		else if (!linetypeToolbar.Visible)
			ShowToolbar(BricadApplications.DocumentManager.MdiActiveDocument!);
	}

	/// <summary>Runs a toolbar command on the active drawing with the toolbar hidden and disabled, and shows it again after.</summary>
	private static void Run(Action<BricadDocument> command, bool marksCommand = false)
	{
		// Taken before the command runs, so the toolbar is shown again over this drawing.
		var doc = BricadApplications.DocumentManager.MdiActiveDocument;
		linetypeToolbar!.Enabled = false;
		linetypeToolbar.Visible = false;
		commandInProgress = marksCommand;
		try
		{
			command(doc);
		}
		finally
		{
			// In finally, so the toolbar comes back even when the command throws.
			ShowToolbar(doc);
		}
	}

	private static void ShowToolbar(BricadDocument doc)
	{
		// The form may have been closed meanwhile, e.g. on quit; then nothing is shown.
		if (linetypeToolbar == null)
			return;
		linetypeToolbar.Enabled = true;
		linetypeToolbar.Visible = true;
		BricadExtentions.SetFocus(doc);
	}

	public static void ExportExtensionDic(BricadDocument doc)
	{
		// A relative path, resolved against the current working directory; the file is opened only
		// when the export reports success.
		string path = "extensionDic_Linetype.xml";
		if (ExportExtensionDictionary.ExportToXML(doc, path))
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) { UseShellExecute = true });
	}
}
