using System.Collections.Generic;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace CadPlugin.PositionMaker.Models.CadInterface.SelectionGroups
{
	/// <summary>
	/// Which objects a selection of one group admits, and the quantity summed over the selected ones.
	/// </summary>
	interface ISelectionGroup
	{
		SelectionFilter GetFilter();
		double PerformCalculation(TransactionWrapper tw, IEnumerable<ObjectId> objects);
		string DisplayMessage { get; }
	}
}
