/*
 * Builds, for one drawing database, a lookup from each main drawer type and each of its drawer
 * classes to the block name and folder used to draw it, and loads those blocks into the database.
 * Initialize2d or Initialize3d must run once before GetBlockPath gives any result. Initialize
 * first registers a fixed list of main drawer types. It then scans the executing assembly for
 * classes in each type's sibling Drawers namespace that implement an interface named
 * ICustomDrawer, and gives each an empty SingleBlock. A fixed table of Add calls then fills in
 * name and path for specific pairs and loads each block, with the 3d variant swapping only the
 * shaft blocks; GetBlockPath reads the shared nested dictionary and logs an error when no entry
 * exists.
 */
using Teigha.DatabaseServices;
using System.Collections.Generic;
using CadPlugin.Common;
using Database = Teigha.DatabaseServices.Database;
using System;
using System.Linq;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_09s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_10s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_11s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_12s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_13s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_15s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_16s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_17s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_18s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_19s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_20s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_21s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_22s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_23s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_24s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_25s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_26s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_27s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_28s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_29s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_31s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_33s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_34s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_35s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_36s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_37s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_38s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_39s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_40s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_41s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_50s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_51s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_08s;
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_42s;
using V_101_01s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s;
using V_101_02s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s;
using V_101_03s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s;
using V_101_08s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_08s;
using V_101_09s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_09s;
using V_101_10s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_10s;
using V_101_11s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_11s;
using V_101_12s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_12s;
using V_101_13s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_13s;
using V_101_14s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s;
using V_101_15s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_15s;
using V_101_16s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_16s;
using V_101_17s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_17s;
using V_101_18s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_18s;
using V_101_19s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_19s;
using V_101_20s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_20s;
using V_101_21s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_21s;
using V_101_22s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_22s;
using V_101_23s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_23s;
using V_101_24s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_24s;
using V_101_25s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_25s;
using V_101_26s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_26s;
using V_101_27s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_27s;
using V_101_28s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_28s;
using V_101_29s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_29s;
using V_101_31s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_31s;
using V_101_33s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_33s;
using V_101_34s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_34s;
using V_101_35s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_35s;
using V_101_36s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_36s;
using V_101_37s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_37s;
using V_101_38s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_38s;
using V_101_39s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_39s;
using V_101_40s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_40s;
using V_101_41s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_41s;
using V_101_42s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_42s;
using V_101_50s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_50s;
using V_101_51s = CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_51s;

namespace CadPlugin.Inventories.DrawerControllers
{
	/// <summary>
	/// One instance holds the mapping from one initialization. Initialize adds keys with
	/// Dictionary.Add, so calling Initialize2d and then Initialize3d, or either twice, on the same
	/// instance throws ArgumentException at the first duplicate key.
	/// </summary>
	class BlockAssociations
	{
		/// <summary>
		/// The outer key is a main drawer type such as V_101_01, the inner key a drawer class from
		/// its Drawers namespace, and the value the block assigned to that pair. GetBlockPath hands
		/// out the stored SingleBlock instance itself, so a caller that changes it changes the
		/// mapping.
		/// </summary>
		private Dictionary<System.Type, Dictionary<System.Type, SingleBlock>> types = new Dictionary<Type, Dictionary<Type, SingleBlock>>();
		/// <summary>
		/// Block reference for one drawer class, where Name is the block name and Path the folder
		/// passed to the loader. Both stay null for a drawer class that the reflection scan found
		/// but that no Add call in Initialize covered.
		/// </summary>
		public class SingleBlock
		{
			/// <summary>
			/// In Initialize this is always the fixed folder, which ends with a backslash.
			/// </summary>
			public string Path { get; set; }
			public string Name { get; set; }
		}
		/// <summary>
		/// Does nothing; types is already created by its field initializer and stays empty until
		/// Initialize2d or Initialize3d runs.
		/// </summary>
		public BlockAssociations()
		{
		}
		/// <summary>
		/// Block passed to the loader by every Initialize without getting an entry in types. It is
		/// public, static and writable, so a new value affects only Initialize calls made after the
		/// change, on every instance.
		/// </summary>
		public static string PolygonBlockName = "Bauwerk";

		/// <summary>
		/// Keeps the 2d shaft block names for V_101_01, V_101_02 and V_101_03.
		/// </summary>
		public void Initialize2d(Database db)
		{
			Initialize(db, false);
		}
		/// <summary>
		/// Same as Initialize2d, except those three shaft entries use the blocks named cylinder and
		/// quader.
		/// </summary>
		public void Initialize3d(Database db)
		{
			Initialize(db, true);
		}


		/// <summary>
		/// The order of steps matters: registration, then the reflection scan, then the Add calls,
		/// because Add indexes both dictionary levels and fails for any pair the first two steps
		/// did not create.
		/// </summary>
		private void Initialize(Database db, bool is3d)
		{
			// Only types in this assembly are scanned, so drawer classes defined elsewhere never
			// get entries.
			var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			var drawerType = GetType();
			// This value is replaced in the block below before it is used.
			var drawerNs = drawerType.Namespace + ".MainDrawers";
			// Registers 39 main drawer types, each with an empty inner dictionary; a type left out
			// here gets no drawer entries and GetBlockPath returns null for it.
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s.V_101_01), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_02s.V_101_02), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_03s.V_101_03), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_08s.V_101_08), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_09s.V_101_09), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_10s.V_101_10), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_11s.V_101_11), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_12s.V_101_12), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_13s.V_101_13), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s.V_101_14), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_15s.V_101_15), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_16s.V_101_16), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_17s.V_101_17), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_18s.V_101_18), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_19s.V_101_19), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_20s.V_101_20), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_21s.V_101_21), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_22s.V_101_22), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_23s.V_101_23), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_24s.V_101_24), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_25s.V_101_25), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_26s.V_101_26), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_27s.V_101_27), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_28s.V_101_28), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_29s.V_101_29), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_30s.V_101_30), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_31s.V_101_31), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_33s.V_101_33), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_34s.V_101_34), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_35s.V_101_35), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_36s.V_101_36), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_37s.V_101_37), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_38s.V_101_38), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_39s.V_101_39), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_40s.V_101_40), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_41s.V_101_41), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_42s.V_101_42), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_50s.V_101_50), new Dictionary<Type, SingleBlock>());
			types.Add(typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_51s.V_101_51), new Dictionary<Type, SingleBlock>());


			{
				// Derives the common parent namespace by cutting the last segment off V_101_01's
				// namespace, e.g. CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s
				// becomes CadPlugin.Inventories.DrawerControllers.MainDrawers.
				drawerNs = typeof(CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s.V_101_01).Namespace;
				var i = drawerNs.LastIndexOf('.');
				drawerNs = drawerNs.Substring(0, i);
			}
			// Contains is a substring test, so this keeps every class whose namespace includes the
			// parent namespace anywhere, including the nested Drawers namespaces; the exact match
			// below narrows it per main type.
			var allDrawerControllers = executingAssembly.GetTypes().Where(x => x.IsClass && x.Namespace != null && x.Namespace.Contains(drawerNs)).ToList();
			// Only the interface's simple name is used later, and GetInterface(string) matches by
			// name, so any interface called ICustomDrawer qualifies.
			var drawer = typeof(ICustomDrawer);
			foreach (var kvp in types)
			{
				// The drawer classes of a main type are expected in its namespace plus .Drawers,
				// e.g. CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_14s.Drawers for
				// V_101_14, where the Add calls below look for SBD, KOP and SBW.
				var tNs = kvp.Key.Namespace + ".Drawers";
				// The namespace comparison is exact, so classes in deeper sub-namespaces of
				// Drawers are not picked up.
				var thisDrawers = allDrawerControllers.Where(x => x.Namespace == tNs && x.GetInterface(drawer.Name) != null).ToArray();
				if (thisDrawers != null && thisDrawers.Length > 0)
				{
					// Each found class gets its own empty SingleBlock, so every drawer class of a
					// registered type has an entry even if no Add call assigns it a block.
					foreach (var td in thisDrawers)
						kvp.Value.Add(td, new SingleBlock());
				}
			}

			// Fills in the SingleBlock created by the scan rather than adding a new one, then
			// calls the loader. Calling it twice for the same pair overwrites Name and Path and
			// calls the loader again.
			var Add = new Action<Type, Type, string, string>((type, subtype, name, path) =>
			{
				var tv = types[type];
				// Throws KeyNotFoundException if the scan did not find subtype, for example a
				// class outside the matching Drawers namespace or one not implementing
				// ICustomDrawer.
				var sb = tv[subtype];
				sb.Name = name;
				sb.Path = path;
				// Called once per Add call, so a block name shared by several pairs, such as
				// Bauwerkspunkt, is passed to the loader repeatedly for the same database.
				CADBlockHelper.LoadBlockFromOutside(db, sb.Path, sb.Name);
			});
			// Every block, the polygon block included, comes from this one fixed folder; Add
			// stores it as each Path, so changing it moves every lookup.
			var ownPath = @"C:\Program Files\Common Files\TALNORIO Blöcke\";
			// blockName is reused for the shaft entries, whose names are the only ones that differ
			// between 2d and 3d.
			var blockName = PolygonBlockName;
			// Polygon
			CADBlockHelper.LoadBlockFromOutside(db, ownPath, blockName);

			#region Schachteinstieg / Standrohr

			// Schachteinstieg / Standrohr
			blockName = "RegelSchacht";
			// In 3d the V_101_01 shaft uses cylinder instead of RegelSchacht, while its cover DMP
			// keeps Schachtdeckel in both modes.
			if (is3d)
				blockName = "cylinder";
			// SMP and DMP must both be classes the scan found in V_101_01s.Drawers; otherwise this
			// call throws and ends Initialize, and no later block is loaded.
			Add(typeof(V_101_01), typeof(V_101_01s.Drawers.SMP), blockName, ownPath);

			// Schachtabdeckung
			Add(typeof(V_101_01), typeof(V_101_01s.Drawers.DMP), "Schachtdeckel", ownPath);
			#endregion
			#region Schachteinstieg / Standrohr Eckig

			// Schachteinstieg / Standrohr
			blockName = "Schacht_Eckig";
			// The rectangular variant swaps Schacht_Eckig for quader in 3d and keeps
			// Schachtdeckel_Eckig for the cover.
			if (is3d)
			{
				blockName = "quader";
			}
			// The drawer class names SMP and DMP repeat here but come from V_101_02s.Drawers, so
			// they are different keys with their own SingleBlock instances.
			Add(typeof(V_101_02), typeof(V_101_02s.Drawers.SMP), blockName, ownPath);

			// Schachtabdeckung
			Add(typeof(V_101_02), typeof(V_101_02s.Drawers.DMP), "Schachtdeckel_Eckig", ownPath);
			#endregion
			#region Schachteinstieg / Standrohr Kreis

			// Schachteinstieg / Standrohr
			blockName = "RegelSchacht";
			if (is3d)
				blockName = "cylinder";
			// V_101_03 repeats the V_101_01 shaft and cover choice and also maps SBW to
			// Bauwerkspunkt; all entries after this one use the same block in 2d and 3d.
			Add(typeof(V_101_03), typeof(V_101_03s.Drawers.SMP), blockName, ownPath);

			// Schachtabdeckung
			Add(typeof(V_101_03), typeof(V_101_03s.Drawers.DMP), "Schachtdeckel", ownPath);

			// Vorhandenes Bauwerk
			Add(typeof(V_101_03), typeof(V_101_03s.Drawers.SBW), "Bauwerkspunkt", ownPath);
			#endregion
			// Anschlusspunkt_HaltungAnschlusspunkt
			Add(typeof(V_101_08), typeof(V_101_08s.Drawers.AP), "Anschlusspunkt_Haltung", ownPath);

			// Anschlusspunkt
			Add(typeof(V_101_09), typeof(V_101_09s.Drawers.NN), "Anschlusspunkt", ownPath);

			// Anschlusspunkt_Grundstuecksentwaesserungsanlage
			Add(typeof(V_101_10), typeof(V_101_10s.Drawers.GA), "Anschlusspunkt", ownPath);

			// Anschlusspunkt_Regenabfluß
			Add(typeof(V_101_11), typeof(V_101_11s.Drawers.RA), "Anschlusspunkt", ownPath);

			// Anschlusspunkt_Straßeneinlauf
			Add(typeof(V_101_12), typeof(V_101_12s.Drawers.SE), "Anschlusspunkt_Strasseneinlauf", ownPath);

			// Rinne
			Add(typeof(V_101_13), typeof(V_101_13s.Drawers.ER), "Rinne", ownPath);

			// Bauwerkspunkt
			Add(typeof(V_101_14), typeof(V_101_14s.Drawers.SBD), "Bauwerkspunkt_Haupt", ownPath);
			// Bauwerkspunkt
			Add(typeof(V_101_14), typeof(V_101_14s.Drawers.KOP), "Bauwerkspunkt", ownPath);
			// Vorhandenes Bauwerk
			Add(typeof(V_101_14), typeof(V_101_14s.Drawers.SBW), "Bauwerkspunkt", ownPath);

			// Pumpwerkspunkt
			Add(typeof(V_101_15), typeof(V_101_15s.Drawers.SBD), "Bauwerkspunkt_Haupt", ownPath);
			// Bauwerkspunkt
			Add(typeof(V_101_15), typeof(V_101_15s.Drawers.KOP), "Bauwerkspunkt", ownPath);
			// Vorhandenes Bauwerk
			Add(typeof(V_101_15), typeof(V_101_15s.Drawers.SBW), "Bauwerkspunkt", ownPath);


			// Klaeranlage
			Add(typeof(V_101_16), typeof(V_101_16s.Drawers.ZLK), "Klaeranlage", ownPath);
			// Bauwerkspunkt
			Add(typeof(V_101_16), typeof(V_101_16s.Drawers.KOP), "Bauwerkspunkt", ownPath);
            // Bauwerkspunkt
            Add(typeof(V_101_17), typeof(V_101_17s.Drawers.SBD), "Bauwerkspunkt_Haupt", ownPath);
            // Bauwerkspunkt
            Add(typeof(V_101_17), typeof(V_101_17s.Drawers.KOP), "Bauwerkspunkt", ownPath);
            // Vorhandenes Bauwerk
            Add(typeof(V_101_17), typeof(V_101_17s.Drawers.SBW), "Bauwerkspunkt", ownPath);

			// Pumpe
			Add(typeof(V_101_18), typeof(V_101_18s.Drawers.Shared), "Pumpe", ownPath);

			// Düker
			Add(typeof(V_101_19), typeof(V_101_19s.Drawers.Shared), "Bauwerkspunkt", ownPath);

            // Regenmesseinrichtung
            Add(typeof(V_101_20), typeof(V_101_20s.Drawers.Shared), "Bauwerkspunkt", ownPath);

			// Bauwerkspunkt
			Add(typeof(V_101_21), typeof(V_101_21s.Drawers.Shared), "Bauwerkspunkt", ownPath);

            // Regenmesseinrichtung
            Add(typeof(V_101_22), typeof(V_101_22s.Drawers.Shared), "Bauwerkspunkt", ownPath);

			// Bauwerkspunkt
			Add(typeof(V_101_23), typeof(V_101_23s.Drawers.Shared), "Bauwerkspunkt", ownPath);
			// Vorhandenes Bauwerk
			Add(typeof(V_101_23), typeof(V_101_23s.Drawers.SBW), "Bauwerkspunkt", ownPath);

            // Graben
            Add(typeof(V_101_24), typeof(V_101_24s.Drawers.Shared), "Bauwerkspunkt", ownPath);


			// Gruben
			Add(typeof(V_101_25), typeof(V_101_25s.Drawers.Shared), "Bauwerkspunkt", ownPath);
			// Vorhandene Bauwerke
			Add(typeof(V_101_25), typeof(V_101_25s.Drawers.SBW), "Bauwerkspunkt", ownPath);

			// Schwimmteich
			Add(typeof(V_101_26), typeof(V_101_26s.Drawers.Shared), "Bauwerkspunkt", ownPath);

			// Anschlussbauwerk
			Add(typeof(V_101_27), typeof(V_101_27s.Drawers.Shared), "Bauwerkspunkt", ownPath);


			// Niederschlagsbehandlungsanlage
			Add(typeof(V_101_28), typeof(V_101_28s.Drawers.Shared), "Bauwerkspunkt", ownPath);
			

			// Zisterne
			Add(typeof(V_101_29), typeof(V_101_29s.Drawers.Shared), "Zisterne", ownPath);


			// Versickerungsanlage
			Add(typeof(V_101_31), typeof(V_101_31s.Drawers.Shared), "Versickerungsanlage", ownPath);
			// Vorhandene Bauwerke
			Add(typeof(V_101_31), typeof(V_101_31s.Drawers.SBW), "Bauwerkspunkt", ownPath);


            // Filteranlage
            Add(typeof(V_101_33), typeof(V_101_33s.Drawers.Shared), "Versickerungsanlage", ownPath);


			// Ende Leitung
			Add(typeof(V_101_34), typeof(V_101_34s.Drawers.Shared), "Rohrende_Verschlossen", ownPath);

            // Entwaesserungspunkt Gebaeude
            Add(typeof(V_101_35), typeof(V_101_35s.Drawers.Shared), "Entwaesserungspunkt_Gebaeude", ownPath);

            // Bodeneinlauf
            Add(typeof(V_101_36), typeof(V_101_36s.Drawers.Shared), "Bodenablauf", ownPath);
            
            // Gerinne_Zulauf
            Add(typeof(V_101_37), typeof(V_101_37s.Drawers.Shared), "Gerinne_Zulauf", ownPath);

            // Drainage
            Add(typeof(V_101_38), typeof(V_101_38s.Drawers.Shared), "Drainage", ownPath);

            // Gerinnepunkt
            Add(typeof(V_101_39), typeof(V_101_39s.Drawers.Shared), "Gerinnepunkt", ownPath);

            // Klappe
            Add(typeof(V_101_40), typeof(V_101_40s.Drawers.Shared), "Bauwerkspunkt", ownPath);

            // Meßgerät
            Add(typeof(V_101_41), typeof(V_101_41s.Drawers.Shared), "Bauwerkspunkt", ownPath);

			// Rückhaltung
			Add(typeof(V_101_42), typeof(V_101_42s.Drawers.Shared), "Bauwerkspunkt", ownPath);

            // Hofeinlauf
            Add(typeof(V_101_50), typeof(V_101_50s.Drawers.Shared), "Hofeinlauf", ownPath);

            // Gelaende Oberkante
            Add(typeof(V_101_51), typeof(V_101_51s.Drawers.Shared), "Gelaende_Oberkante", ownPath);
        }
		/// <summary>
		/// Returns the stored SingleBlock for the pair, or null after logging an error when the
		/// type is not registered, subtype is null, or subtype has no entry. A pair found by the
		/// scan but never given a block returns a SingleBlock with null Name and Path and logs
		/// nothing. Before Initialize every lookup returns null, and a null type throws from
		/// ContainsKey. Example: after Initialize2d, V_101_01 with V_101_01s.Drawers.SMP yields
		/// Name RegelSchacht and the fixed folder as Path.
		/// </summary>
		public SingleBlock GetBlockPath(Type type, Type subtype)
		{
			SingleBlock ret = null;
			// Both checks guard the indexers below, which would throw KeyNotFoundException on a
			// missing key.
			if (types.ContainsKey(type) && subtype != null)
			{
				var v = types[type];
				if (v.ContainsKey(subtype))
				{
					ret = v[subtype];
				}
			}
			// subtype?.Name keeps the log call from throwing when subtype was null, which is one
			// of the cases that reach this line.
			if (ret == null)
				MyLog.MyTraceSource.Error("No block found for type " + type.Name + " and subtype" + subtype?.Name);
			return ret;
		}
	}
}
