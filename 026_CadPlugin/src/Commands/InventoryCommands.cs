/*
 * Runs the inventory module as a modal form over a drawing and, when it ends with an import
 * action, draws its data into the document. StartCommand forces the SDI system variable to 1 while
 * the form is open. It restores the saved value either in the form's close handler or in the outer
 * catch. The static current field holds the document for the session, so AssignGeometry, passed to
 * RunFacade.PrepareForm as a callback, can build a CadManager on it. The second StartCommand
 * overload runs the module synchronously through RunFacade.Start with a given DataManager.
 */
using CadPlugin.Inventories;
using CadPlugin.Inventories.GeometryAssignment;
using CadPlugin.Inventories.GeometryAssignment.View;

using Inventory;
using Inventory.CAD;
using Inventory.CAD.CadToInventories.Datas;
using Inventory.CAD.GeometryAssignment.Data;

using MyLog;

using System;
using System.Diagnostics;
using System.Windows.Forms;

using BricadApplications = Bricscad.ApplicationServices.Application;
using BricadDocument = Bricscad.ApplicationServices.Document;

namespace CadPlugin.Commands;

internal class InventoryCommands
{
	/// <summary>
	/// The document of the running inventory session. StartCommand sets it, it is cleared when the
	/// session ends, and AssignGeometry reads it.
	/// </summary>
	private static BricadDocument current = null;
	public static void StartCommand(BricadDocument doc)
	{
		// Saved before any change, so the original value can be put back afterwards.
		object sdi = BricadApplications.GetSystemVariable("SDI");
		try
		{
			// An already open inventory form is brought forward instead of starting a second
			// session.
			if(RunFacade.ActiveForm != null)
			{
				RunFacade.ActiveForm!.Visible = true;
				RunFacade.ActiveForm.BringToFront();
				return;
			}

			current = doc;
			BricadApplications.SetSystemVariable("SDI", 1);
			// Runs on FormClosed. It hides the form, then under a document lock draws imported
			// data (only for ImportData) and queues a REGENALL. Last, it restores SDI and clears
			// current.
			Action<Form> inventoryFinished = (Form form) =>
			{
				form.Visible = false;
				using(doc.LockDocument())
				{
					if(RunFacade.PerformAction == InventoryAction.ImportData)
						InventoryManager.DrawData(doc, RunFacade.CadDrawingData!);

					// SendStringToExecute queues the command, so the regeneration runs after this
					// handler returns.
					doc.SendStringToExecute("._REGENALL\n", false, false, false);
				}
				BricadApplications.SetSystemVariable("SDI", sdi);
				current = null;
			};
			Form form = RunFacade.PrepareForm(AssignGeometry);
			form.FormClosed += (object? sender, FormClosedEventArgs _) => inventoryFinished((Form) sender!);
			try
			{
				form.ShowDialog();
			}
			catch(Exception e)
			{
				MyTraceSource.Error("Inventory crashed. " + e);
				form.Dispose();
				System.Windows.Forms.MessageBox.Show("Error happended which prevented commmand from finishing.\n Check log for details.", "TALNORIO Error");
			}
		}
		catch(Exception e)
		{
			MyTraceSource.Error("Error while running inventary module. " + e.Message);
			// SDI is restored here; on a normal close the finish handler restores it.
			BricadApplications.SetSystemVariable("SDI", sdi);
			current = null;
			doc.SendStringToExecute("._REGENALL \n", false, false, false);

			MessageBox.Show("Error with inventary! Form closed.", "",
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}

	/// <summary>
	/// Calls to this method are compiled in only when the TEST symbol is defined.
	/// </summary>
	[Conditional("TEST")]
	public static void GetDrawingDataFromInventory(BricadDocument doc, ref DisplayData data)
	{
		try
		{
			Form started = RunFacade.PrepareForm(null);
			started.ShowDialog();
		}
		catch
		{
			MessageBox.Show("Testing inventory failed!");
		}
		data = RunFacade.CadDrawingData!;
	}

	/// <summary>
	/// Hides the inventory form while the geometry form is shown modally, and re-shows it when that
	/// form closes. The CadManager built on current is disposed when this method returns.
	/// </summary>
	private static void AssignGeometry(DataManagerEventArgs data)
	{
		using var cad = new CadManager(current);
		MainForm geometryForm = new MainForm(cad);
		geometryForm.Initialize(data);
		RunFacade.ActiveForm!.Visible = false;
		geometryForm.FormClosed += delegate(object? _, FormClosedEventArgs __)
		{
			RunFacade.ActiveForm!.Visible = true;
			RunFacade.ActiveForm.BringToFront();
		};
		geometryForm.VisibleChanged += (object? _, EventArgs e) =>
		{
			// When the geometry form hides itself, focus goes to the drawing window.
			if(!geometryForm.Visible) current.Window.Focus();
		};
		geometryForm.ShowDialog(BricadApplications.MainWindow);
		geometryForm.Dispose();
	}

	public static void StartCommand(BricadDocument doc, DataManager mgr)
	{
		object sdi = BricadApplications.GetSystemVariable("SDI");
		BricadApplications.SetSystemVariable("SDI", 1);
		RunFacade.Start(mgr);
		if(RunFacade.PerformAction == InventoryAction.ImportData)
			InventoryManager.DrawData(doc, RunFacade.CadDrawingData!);
		BricadApplications.SetSystemVariable("SDI", sdi);
	}
}
