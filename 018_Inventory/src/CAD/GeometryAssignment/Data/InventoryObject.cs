/*
 * Abstract base that wraps one ISYBAU AbwassertechnischeAnlagen record, fixed at construction,
 * which subclasses read from and write geometry back into. Subclasses supply the object kind, the
 * geo-object kind and the rule for assigned geometry.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.CAD.GeometryAssignment.Data
{
	public abstract class InventoryObject
	{
		public abstract int ObjektArt { get; }
		/// <summary>
		/// Identifiziert das Objekt aus der Datenbank ISYBAU 2015.
		/// </summary>
		public AbwassertechnischeAnlagen AbwasserObject { get; private set; }



		public abstract string GeoobjektArt { get; set; }

		public abstract bool IsGeometryAssigned { get; }

		public string Name { get; set; }

		/// <summary>
		/// True only when the record already holds both a Geometrie and its GeometrieDaten.
		/// </summary>
		public bool GeometryExists => AbwasserObject.Geometrie != null && AbwasserObject.Geometrie.GeometrieDaten != null;


		public InventoryObject(AbwassertechnischeAnlagen ab)
		{
			AbwasserObject = ab;
		}



	}
}
