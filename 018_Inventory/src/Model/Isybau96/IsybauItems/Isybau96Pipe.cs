/*
 * Holds one Isybau96 pipe as up to three separately read parts. Pipe1 carries the connected shaft
 * names, heights, profile kind and diameters, Pipe2 carries status, drainage kind and material,
 * and Pipe3 only a name. Integer fields default to -1 so the converter can tell unset values
 * apart.
 */
using Inventory.Model.Isybau96.IsybauItems;

namespace Inventory.Model.Isybau96.IsybauItems
{
	class Isybau96Pipe : Isybau96Item
	{
		/// <summary>
		/// Uses the first non-null name among Pipe1, Pipe2 and Pipe3, in that order, and throws
		/// when none supplies one.
		/// </summary>
		public override string Name => Pipe1?.Name ?? Pipe2?.Name ?? Pipe3.Name ?? throw new MyExceptions.NullReferenceException();

		public Isybau96Pipe1 Pipe1 { get; set; }
		public Isybau96Pipe2 Pipe2 { get; set; }
		public Isybau96Pipe3 Pipe3 { get; set; }
	}

	class Isybau96Pipe1
	{ 
		public string Name { get; set; }

		public string StartShaft { get; set; }
		public string EndShaft { get; set; }

		/// <summary>
		/// meters
		/// </summary>
		public double StartHeight { get; set; }

		/// <summary>
		/// meters
		/// </summary>
		public double EndHeight { get; set; }

		/// <summary>
		/// mm
		/// </summary>
		public int DiameterHorizontalMM { get; set; } = -1;
		/// <summary>
		/// mm
		/// </summary>
		public int DiameterVerticalMM { get; set; } = -1;

		public int ProfilArt { get; set; } = -1;
	}

	class Isybau96Pipe2
	{
		public string Name { get; set; }

		public int Status { get; set; } = -1;
		public string EntwaesserungsArt { get; set; }
		public string Material { get; set; }
	}

	class Isybau96Pipe3
	{
		public string Name { get; set; }
	}
}
