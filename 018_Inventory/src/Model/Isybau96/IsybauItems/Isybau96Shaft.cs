/*
 * Holds one Isybau96 shaft as up to three parts. Shaft1 carries status, center X/Y and DmpZ,
 * Shaft2 carries shape, cover and Aufbau sizes and SmpZ, and Shaft3 only a name. The converter
 * needs Shaft1 and Shaft2 together for a shaft's second point, its depth and the placement of pipe
 * ends.
 */
using Inventory.Model.Isybau96.IsybauItems;

namespace Inventory.Model.Isybau96.IsybauItems
{
	class Isybau96Shaft : Isybau96Item
	{
		/// <summary>
		/// As for pipes, takes the first non-null name from Shaft1, Shaft2 and Shaft3, and
		/// otherwise throws.
		/// </summary>
		public override string Name => Shaft1?.Name ?? Shaft2?.Name ?? Shaft3.Name ?? throw new MyExceptions.NullReferenceException();

		public Isybau96Shaft1 Shaft1 { get; set; }
		public Isybau96Shaft2 Shaft2 { get; set; }
		public Isybau96Shaft3 Shaft3 { get; set; }
	}

	class Isybau96Shaft1
	{
		public string Name { get; set; }

		public int Status { get; set; } = -1;
		/// <summary>
		/// meters
		/// </summary>
		public double CenterX { get; set; }
		/// <summary>
		/// meters
		/// </summary>
		public double CenterY { get; set; }

		/// <summary>
		/// meters
		/// </summary>
		public double DmpZ { get; set; }
	}

	/// <summary>
	/// The size fields default to -1, meaning unset. The converter tests only the two widths before
	/// creating Aufbau or Abdeckung.
	/// </summary>
	class Isybau96Shaft2
	{
		public string Name { get; set; }

		/// <summary>
		/// Defaults to Rund, so a Shaft2 without an explicit shape yields GeoObjektart 1.
		/// </summary>
		public ShaftShape Shape { get; set; } = ShaftShape.Rund;
		/// <summary>
		/// meters
		/// </summary>
		public double DeckelBreite { get; set; } = -1;
		/// <summary>
		/// meters
		/// </summary>
		public double DeckelLaenge { get; set; } = -1;
		/// <summary>
		/// meters
		/// </summary>
		public double AufbauBreite { get; set; } = -1;
		/// <summary>
		/// meters
		/// </summary>
		public double AufbauLaenge { get; set; } = -1;
		/// <summary>
		/// meters
		/// </summary>
		public double SmpZ { get; set; }
	}

	class Isybau96Shaft3
	{
		public string Name { get; set; }
	}

}
