/*
 * Carries the pipe and shaft sequences that CreateIsybau.CreateFromData converts; both stay null
 * until assigned.
 */
using System.Collections.Generic;

namespace Inventory.CAD.CadToInventories.Datas
{
	public class DataManager
	{
		public IEnumerable<Pipe> Pipes { get; set; }
		public IEnumerable<Shaft> Shafts { get; set; }


		public DataManager()
		{
		}


	}
}
