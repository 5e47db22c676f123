/*
 * Entry points for sewage network commands on the active drawing. They import a network from an
 * Isybau XML file, create one along a path, export the first stored network back to Isybau XML,
 * and start, edit or refresh work through KSoptController. Each network command builds a
 * DwgDataManager on the active document and saves networks through it. An import assigns an id,
 * prompts for a name, saves, and then opens the network for editing.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Isybau2015;

using Microsoft.Win32;

using MyExceptions;

using BrameFen.CADModels;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.Calculations;
using BrameFen.Controllers;
using BrameFen.Isybau;
using BrameFen.Networks;

using SharedUtilities.GlobalDependencyInjection;

using System;
using System.Linq;
using System.Windows.Forms;

using BricadApplications = Bricscad.ApplicationServices.Application;
using BricadCADEditorExtensions = Bricscad.ApplicationServices.CADEditorExtensions;

namespace CadPlugin.Commands;

internal class KsoptCommands
{
	/// <summary>
	/// Re-read on every access, so it always follows the current active document; callers
	/// null-forgive it.
	/// </summary>
	private static Document? doc => BricadApplications.DocumentManager.MdiActiveDocument;
	public static void CommandKSOPT_LoadIsybau()
	{
		// This is the WPF-style dialog, whose ShowDialog returns bool?; GetValueOrDefault treats
		// null the same as cancel.
		Microsoft.Win32.OpenFileDialog diag = new Microsoft.Win32.OpenFileDialog();
		diag.Filter = "XML files (*.xml)|*.xml";
		diag.CheckFileExists = true;
		if(diag.ShowDialog().GetValueOrDefault())
		{
			IsybauImport networkImport = new();
			SewageNetwork network = networkImport.LoadNetworkFromFile(diag.FileName);
			DwgDataManager mgr = new(doc!);
			// The id is assigned before naming, so a network with no name becomes, for example,
			// "Network 3" for id 3.
			mgr.AssignNetworkId(network);
			network.Name = string.IsNullOrEmpty(network.Name) ? $"Network {network.Id}" : network.Name;
			PromptStringOptions pso = new("Type network name:")
			{
				DefaultValue = network.Name,
				AllowSpaces = true
			};
			PromptResult r = doc!.Editor.GetString(pso);
			// If the prompt is cancelled, the default name is kept and the network is still saved.
			if(r.Status == PromptStatus.OK)
			{
				network.Name = r.StringResult;
			}
			mgr.SaveNetwork(network);
			KSoptController ctrl = new KSoptController();
			ctrl.EditSelected(doc!, network.Id);
		}
	}

	public static void CommandKSOPT_CreatePath()
	{
		var mgr = new DwgDataManager(doc!);
		var calc = new PathCalculation();
		var networkController = new NetworkController(mgr, calc);

		// The path creator comes from a factory registered in GlobalDI for this document. A null
		// result means no network was created, and nothing is drawn.
		SewageNetwork? network = networkController.CreateNewNetwork(
			pathManager: GlobalDI.Get<Func<Document, BrameFen.CADModels.MainPathCreator.ICreateMainPath>>().Invoke(doc!));

		if(network == null) return;

		DrawNetwork(doc!, network, mgr);
	}

	private static void DrawNetwork(Document doc, SewageNetwork network, DwgDataManager dataMgr)
	{
		PromptKeywordOptions pko = new PromptKeywordOptions("Select layout:");
		pko.Keywords.Add("2d");
		pko.Keywords.Add("3d");
		pko.Keywords.Add("v3d");
		// The default keyword is the one at index 1, "3d".
		pko.Keywords.Default = pko.Keywords[1].LocalName;
		pko.AllowArbitraryInput = false;
		var res = doc.Editor.GetKeywords(pko);
		if(res.Status != PromptStatus.OK) return;

		// Any answer other than 2d or v3d, compared in lower case, keeps the 3d layout.
		LayoutModes layout = LayoutModes.Layout3d;

		if(res.StringResult.ToLower() == "2d") layout = LayoutModes.Layout2d;
		if(res.StringResult.ToLower() == "v3d") layout = LayoutModes.Layout3dVisual;

		// The network is saved before it is made visible with the chosen layout.
		dataMgr.SaveNetwork(network);
		dataMgr.SetNetworkVisible(network, new DrawingSettings()
		{
			LayoutDraw = layout
		});

		BricadCADEditorExtensions.ZoomExtents(doc.Editor);
	}

	public static void CommandKSOPT_SaveIsybau()
	{
		var dataManager = new DwgDataManager(doc!);
		// Only the first listed network is exported. It is loaded by id before GetNetwork reads
		// it.
		if(!dataManager.NetworksInfo.Any())
		{
			doc!.Editor.WriteMessage("No networks exists!");
			return;
		}
		dataManager.LoadNetwork(dataManager.NetworksInfo.First().Id);
		SewageNetwork network = dataManager.GetNetwork(dataManager.NetworksInfo.First().Id);
		System.Windows.Forms.SaveFileDialog diag = new System.Windows.Forms.SaveFileDialog();
		diag.Filter = "XML files (*.xml)|*.xml";
		diag.OverwritePrompt = true;
		DialogResult res = diag.ShowDialog();

		if(res == DialogResult.OK)
		{
			try
			{
				IsybauExport export = new IsybauExport();
				Identifikation identifikation = export.FromNetwork(network);

				IsybauSave.SaveToXMLFile(diag.FileName, identifikation, true, true);
			}
			catch(Isybau2015.IsybauException e)
			{
				System.Windows.Forms.MessageBox.Show("Unable to export!" + e.ToStringData());
			}
		}
	}

	/// <summary>
	/// The Start methods and RefreshAllLS each create a fresh KSoptController. RefreshAllLS uses
	/// the active document, while the others use the document passed in.
	/// </summary>
	public static void StartKSoptNew(Document doc)
	{
		KSoptController controller = new KSoptController();
		controller.CreateNew(doc);
	}

	public static void StartKSoptNewFromBlocks(Document doc)
	{
		KSoptController controller = new KSoptController();
		controller.CreateNewFromBlocks(doc);
	}

	public static void StartKSoptEdit(Document doc)
	{
		KSoptController controller = new KSoptController();
		controller.EditExisting(doc);
	}

	public static void RefreshAllLS()
	{
		KSoptController controller = new KSoptController();
		controller.RefreshAllLS(doc!);
	}
}
