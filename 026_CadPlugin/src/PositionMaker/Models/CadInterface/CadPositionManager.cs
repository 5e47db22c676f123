/*
 * Shows the main dialog and measures drawing objects when the dialog asks for it. Start wires the
 * controller's SelectObjects event to a handler that picks a measuring group by the requested kind
 * and prompts the user for a filtered selection. The handler then sums the selection inside a
 * transaction and writes the count and sum back into the event args, all while the modal dialog
 * stays open.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups;
using CadPlugin.PositionMaker.Views.MainView;
using Teigha.DatabaseServices;

namespace CadPlugin.PositionMaker.Models.CadInterface
{
	internal class CadPositionManager
	{	
		public static void Start(Document doc)
		{
			var view = new MainForm();
			var c = new MainController(view);
			c.SelectObjects += e => Ctrl_SelectObjects(e, doc);
			
			view.ShowDialog();
		}

		/// <summary>
		/// Results travel back only through obj. A cancelled prompt or a group kind with no case
		/// here leaves TotalObjectsSelected and TotalSum unchanged.
		/// </summary>
		private static void Ctrl_SelectObjects(SelectObjectsEventArgs obj, Document doc)
		{
			Database db = doc.Database;
			Editor ed = doc.Editor;

			ISelectionGroup? adapter = null;
			string message = "";
			switch (obj.Group)
			{
				case CadObjectGroup.Count:
					adapter = new CountingGroup();
					break;

				case CadObjectGroup.Length:					
					adapter = new LengthGroup();
					break;
				
				case CadObjectGroup.Area:
					adapter = new AreaGroup();
					break;

				case CadObjectGroup.Volume:
					adapter = new VolumeGroup();
					break;
			}

			if (adapter == null) return;

			ed.WriteMessage(message + "\n");
			// The adapter's filter decides which entities the selection prompt accepts.
			PromptSelectionResult psr = ed.GetSelection(adapter.GetFilter());

			if (psr.Status == Bricscad.EditorInput.PromptStatus.OK)
				using (TransactionWrapper tr = doc.StartTransaction(true))
				{
					ObjectId[] ids = psr.Value.GetObjectIds();
					double total = adapter.PerformCalculation(tr, ids);

					obj.TotalObjectsSelected = ids.Length;
					obj.TotalSum = total;
				}
		}
	}
}
