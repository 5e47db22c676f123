using System;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.ReferenceTables.G;
using Isybau2015.ReferenceTables.U;

namespace Isybau2015.IsybauStructure.Duplicates
{
	/// <summary>
	/// Key of one sewer object: its name and its kind ("Kante" for pipes, "Knoten" for shafts).
	/// A master key and a status key of the same object are equal.
	/// </summary>
	public abstract class DataElementId
	{
		public string Name { get; protected set; }
		public string TypeString { get; protected set; }
		/// <summary>Code list text of the record's type (G100 Objektart / U103 Anlagentyp).</summary>
		public string Subtype { get; protected set; }

		public override bool Equals(object obj) => obj is DataElementId o && o.Name == Name && o.TypeString == TypeString;

		public override int GetHashCode() => ((Name ?? "") + "|" + TypeString).GetHashCode();

		public override string ToString() => Name + " (" + TypeString + ")";
	}

	public class MainDataElementId : DataElementId
	{
		public MainDataElementId(AbwassertechnischeAnlagen ab)
		{
			Name = ab.Objektbezeichnung;
			TypeString = ab.Objektart == AbwassertechnischeAnlagen.Objektarts.Pipe ? "Kante" : ab.Objektart == AbwassertechnischeAnlagen.Objektarts.Shaft ? "Knoten" : "";
			Subtype = G100.Instance.GetValue(ab.Objektart.ToString());
		}
	}

	public class StatusDataElementId : DataElementId
	{
		public StatusDataElementId(InspizierteAbwassertechnischeAnlagen iab)
		{
			Name = iab.Objektbezeichnung;
			TypeString = iab.Anlagentyp == 1 || iab.Anlagentyp == 2 ? "Kante" : iab.Anlagentyp == 3 || iab.Anlagentyp == 4 ? "Knoten" : "";
			Subtype = U103.Instance.GetValue(iab.Anlagentyp.ToString());
		}
	}

	/// <summary>
	/// One conflict: two records of the same object and the fields where the user picks a value.
	/// </summary>
	public class DuplicateData
	{
		public DataElementId Id { get; private set; }
		public DateTime? InspectionDate { get; private set; }
		public IList<FieldSelector> Fields { get; private set; }

		public DuplicateData(DataElementId id, DateTime? inspectionDate, List<FieldSelector> fields)
		{
			Id = id;
			InspectionDate = inspectionDate;
			Fields = fields;
		}
	}
}
