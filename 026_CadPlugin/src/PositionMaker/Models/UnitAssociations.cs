/*
 * Maps unit names to Unit values, ignoring case because every name is lowercased. SetUnit replaces
 * the whole set of names for one unit, and GetUnit returns Unit.NotAUnit for any name that is not
 * mapped.
 */
using Inventory.Positions.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Models
{
	internal class UnitAssociations
	{
		public void SetUnit(Unit unit, string[] strings)
		{
			// The matching entries are copied to a list before their keys are removed, so the
			// dictionary is not changed while it is being enumerated.
			var current = units.Where(x => x.Value == unit).ToList();
			foreach (var item in current)
				units.Remove(item.Key);
			foreach (var item in strings)
				units[item.ToLower()] = unit;
		}

		public Unit GetUnit(string p) 
		{
			string lower = p.ToLower();
			var out_Unit = Unit.NotAUnit;
			if (units.ContainsKey(lower))
				out_Unit = units[lower];
			return out_Unit;
		}

		private Dictionary<string, Unit> units = new Dictionary<string, Unit>();
	}
}
