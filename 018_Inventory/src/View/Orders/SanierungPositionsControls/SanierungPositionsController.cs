/*
 * Keeps a position-picking view in step with the currently selected object and Massnahme, and
 * records in PositionAssociations which catalogue positions belong to each object/Massnahme pair.
 * An XML catalogue, loaded from the saved path or one the user picks, fills a PositionsManager
 * plus a built-in "[All positions]" group. When the selected object or Massnahme changes, the
 * stored group for the pair is looked up, selected in the view, and its listed and ticked
 * positions are refreshed. Picking a group in the view replaces the pair's associations, while
 * ticking one position adds or removes only that entry.
 */
using Inventory.Positions;
using Inventory.Positions.Definitions;
using MyLog;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.Orders.SanierungPositionsControls
{
    internal class SanierungPositionsController
	{
		private ISanierungPositionsControl view;
		private Isybau2015.Identifikation iden;
		private ICurrentData currentData;
		private Inventory.Positions.Definitions.PositionGroup selectedGroup;
		private Inventory.Positions.Definitions.PositionGroup defaultAllPositionsGroup;
		private Inventory.Positions.PositionsManager manager;
		/// <summary>
		/// True only while GroupChanged should replace the pair's stored positions, as when the
		/// user picks a group; other calls to GroupChanged only refresh the view.
		/// </summary>
		private bool resetMassnahmeAssociations = false;
		/// <summary>
		/// Set once a catalogue with at least one group has loaded; until then manager may be null
		/// and no default associations are seeded.
		/// </summary>
		private bool IsDataLoaded = false;

		public Isybau2015.Orders.Positions.OrderPositions PositionAssociations { get; private set; }

		public SanierungPositionsController(ISanierungPositionsControl v, Isybau2015.Identifikation id, ICurrentData data)
		{
			view = v;
			iden = id;
			currentData = data;

			// Associations are kept per order, taken from the current order's Auftragskennung.
			PositionAssociations = id.OrdersPositions.GetOrderPositions(data.CurrentOrder.Auftragskennung);

			currentData.SelectedObjectChanged += Data_SelectedObjectChanged;
			currentData.SelectedMassnahmeChanged += Data_SelectedMassnahmeChanged;

			string file = id.OrdersPositions.PositionsFile;
			if (!string.IsNullOrEmpty(file))
			{
				// Runs before the view's events are subscribed below, so view updates made during
				// loading reach none of this controller's handlers.
				LoadSavedPositionFile(file);
			}

			// The flag is raised only for this call, so a user-chosen group clears and refills the
			// pair's positions while later calls only display them.
			v.GroupChanged += (e) =>
			{
				resetMassnahmeAssociations = true;
				GroupChanged(e);
				resetMassnahmeAssociations = false;
			};
			v.PositionSelectionStateChanged += PositionSelectionStateChanged;

			CheckCurrentObjectAssociation();
		}

		public void LoadPositionsFile()
		{
			LoadPositionFileByUser();
		}

		private void PositionSelectionStateChanged(PositionSelectionEventArgs obj)
		{
			if (obj.IsSelected)
			{
				// A newly ticked position is filed under the group already stored for the pair.
				string group = PositionAssociations.GetMassnahmeGroup(currentData.SelectedObjectId, currentData.SelectedMassnahmeName);
				PositionAssociations.AddPositions(
					currentData.SelectedObjectId,
					currentData.SelectedMassnahmeName,
					group,
					obj.Segment.GetPositionId());
			}
			else
				PositionAssociations.RemovePositions(currentData.SelectedObjectId, currentData.SelectedMassnahmeName, obj.Segment.GetPositionId());
		}

		private void Data_SelectedObjectChanged()
		{
			if (currentData.SelectedObject == null)
			{
				// With no object selected, GroupChanged(null) disables the groups and empties the
				// position list.
				GroupChanged(null);
			}
			else
			{
				CheckCurrentObjectAssociation();
				string group = PositionAssociations.GetMassnahmeGroup(currentData.SelectedObjectId, currentData.SelectedMassnahmeName);
				view.SetSelectedGroup(group);

				GroupChanged(group);
			}
		}

		private void CheckCurrentObjectAssociation()
		{
			if (currentData.SelectedObject == null || currentData.SelectedMassnahme == null) return;

			if (!IsDataLoaded) return;

			string objId = currentData.SelectedObjectId;
			string massnahme = currentData.SelectedMassnahmeName;

			// A pair with no stored group is seeded with the first group name, always "[All
			// positions]", and every position id in the catalogue, so it starts with all positions
			// ticked.
			if (string.IsNullOrEmpty(PositionAssociations.GetMassnahmeGroup(objId, massnahme)))
			{
				PositionAssociations.AddPositions(
					objId,
					massnahme,
					GetAllGroupNames().First(),
					manager.GetAllSegmentData().Select(x => x.GetPositionId()).ToArray());
			}
		}

		private void Data_SelectedMassnahmeChanged()
		{
			if (currentData.SelectedObject == null || currentData.SelectedMassnahme == null)
			{
				GroupChanged(null);
			}
			else
			{
				CheckCurrentObjectAssociation();
				var group = PositionAssociations.GetMassnahmeGroup(currentData.SelectedObjectId, currentData.SelectedMassnahmeName);
				view.SetSelectedGroup(group);

				GroupChanged(group);
			}
		}


		private void GroupChanged(string groupName)
		{
			if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(currentData.SelectedMassnahmeName))
			{
				view.DisableGroups();
				selectedGroup = null;
				view.SetPositions(null);
			}
			else
			{
				if (resetMassnahmeAssociations)
				{
					// Existing entries are removed first, so the group's positions added below
					// replace them rather than merging.
					PositionAssociations.RemoveAllPositionsForMassnahme(currentData.SelectedObjectId, currentData.SelectedMassnahme.BezeichnungMassnahme);
				}

				string massnahmeName = currentData.SelectedMassnahmeName;
				selectedGroup = GetGroup(groupName);
				// An unknown name, or a missing catalogue, leaves an empty list; in reset mode the
				// removal above has already happened.
				if (selectedGroup == null)
				{
					view.SetPositions(null);
					return;
				}

				if (resetMassnahmeAssociations)
				{
					PositionAssociations.AddPositions(
						currentData.SelectedObjectId,
						massnahmeName,
						groupName,
						selectedGroup.Positions.ToArray());
				}

				// Ids that the catalogue cannot resolve come back as null segment data and are
				// dropped before display.
				var positions = selectedGroup.Positions.Select(x => manager.GetSegmentData(x));
				view.SetPositions(positions.Where(x => x != null).ToArray());
				view.SetSelectedPositions(PositionAssociations.GetMassnahmePositions(currentData.SelectedObjectId, massnahmeName));
			}
		}

		IEnumerable<string> GetAllGroupNames()
		{
			// Built-in first entry, which GetGroup maps to defaultAllPositionsGroup rather than a
			// catalogue group.
			yield return "[All positions]";

			foreach (var v in manager.Groups.Select(x => x.Name)) yield return v;
		}

		Inventory.Positions.Definitions.PositionGroup GetGroup(string groupName)
		{
			if (groupName == "[All positions]") return defaultAllPositionsGroup;
			
			// Without a loaded catalogue there is no group to find.
			return manager?.Groups.FirstOrDefault(x => x.Name == groupName);
		}

		/// <summary>
		/// Returns a non-null list: an unknown group name yields an empty list.
		/// </summary>
		IEnumerable<string> GetGroupPositions(string group)
		{
			List<string> v = null;

			if(group == "[All positions]")
			{
				var x = manager.GetAllSegmentData();
				v = x.Select(u => u.GetPositionId()).ToList();
			}
			else
			{
				var g = manager.Groups.FirstOrDefault(x => x.Name == group);
				if (g != null) v = g.Positions.ToList();
			}

			if (v == null) v = new List<string>();
			return v;
		}

		private void LoadPositionsFromFile(string fileName)
		{
			manager = ImportXml.LoadFromFile(fileName);
			// A null manager and a catalogue with zero groups both count as a failed load.
			if ((manager?.Groups?.Count ?? 0) == 0)
			{
				MyTraceSource.Warning("Positions file failed to load.");

				view.DisableGroups();
				view.ClearFileName();
				IsDataLoaded = false;
			}
			else
			{
				resetMassnahmeAssociations = true;

				// Holds the id of every segment in the catalogue, so selecting it shows the whole
				// catalogue.
				defaultAllPositionsGroup = new Inventory.Positions.Definitions.PositionGroup(
					"[All positions]");
				defaultAllPositionsGroup.AddPositions(manager.GetAllSegmentData().Select(x => x.GetPositionId()).ToArray());

				view.SetGroupNames(GetAllGroupNames());

				view.SetFileName(fileName);

				// The path is stored with the identification, so the next controller built for it
				// reloads the same file.
				iden.OrdersPositions.PositionsFile = fileName;

				resetMassnahmeAssociations = false;

				IsDataLoaded = true;
			}
		}

		private void LoadSavedPositionFile(string fileName)
		{
			LoadPositionsFromFile(fileName);
			if (!IsDataLoaded) return;

			string group = PositionAssociations.GetMassnahmeGroup(currentData.SelectedObjectId, currentData.SelectedMassnahmeName);

			GroupChanged(group);
		}

		private void LoadPositionFileByUser()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "XML files (*.xml)|*.xml";
			dialog.CheckFileExists = true;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// All associations of the selected object are dropped before the new catalogue
				// loads.
				PositionAssociations.RemoveAllMassnahmes(currentData.SelectedObjectId);
				LoadPositionsFromFile(dialog.FileName);

				// Selects the "[All positions]" entry in the view after loading.
				view.SetSelectedGroup(GetAllGroupNames().First());
			}
		}
	}
}
