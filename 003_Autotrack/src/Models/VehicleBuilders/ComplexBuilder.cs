/*
 * Describes a whole vehicle combination: one leading TruckBuilder followed by an ordered list of
 * trailer builders. Name and Description raise PropertyChanged. Name is locked while
 * IsStandardVehicle is true. GetTotalLength sums each unit's length, telling each unit whether it
 * is a trailer and whether another unit follows it. PrepareCreate walks the units front to back,
 * giving each one the unit ahead of it. Equals compares only the truck and the trailers, in order.
 */
using Autotrack.Models.Standards;
using Autotrack.Models.VehicleBuilders.Builders;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Autotrack.Models.VehicleBuilders
{
	[Serializable]
	public class ComplexBuilder : IBuilder, INotifyPropertyChanged
	{
		/// <summary>
		/// Id holds UnsetId (-1) until a value is assigned.
		/// </summary>
		public const int UnsetId = -1;
		public const int StartIdStandard = 1;
		public const int StartIdNonStandard = 100;

		/// <summary>
		/// Setter is here only for <see cref="Serializer"/>, don't use this.
		/// </summary>
		[JsonIgnore]
		public int Id { get; set; } = UnsetId;

		[JsonIgnore]
		public bool IsStandardVehicle { get; set; } = false;


		private string blockName = null;

		/// <summary>
		/// Name of the vehicle may not match corresponding <see cref="BlockDataController"/>'s block name.
		/// </summary>
		public string BlockName
		{
			// Falls back to Name while no block name is stored; assigning null brings the fallback
			// back.
			get => blockName ?? Name;
			set => blockName = value;
		}


		public StandardVersion Standard { get; set; } = StandardVersion.NotStandard;


		private string name = "";
		public string Name
		{
			get => name;
			set
			{
				// While IsStandardVehicle is true, any assignment throws, even one with the same
				// value.
				if (IsStandardVehicle)
					throw new NotSupportedException($"Standard vehicle name can't be changed.");
				name = value;
				OnPropertyChanged();
			}
		}
		private string description = "";
		public string Description
		{
			get => description;
			set
			{
				description = value;
				OnPropertyChanged();
			}
		}

		public TruckBuilderBase TruckBuilder { get; set; }

		/// <summary>
		/// The trailer list is serialized through this private field, since the public property is
		/// get-only and ignored.
		/// </summary>
		[JsonProperty]
		private List<TrailerBuilderBase> _TrailerBuilders = new();

		[JsonIgnore]
		public List<TrailerBuilderBase> TrailerBuilders => _TrailerBuilders;

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		public double GetTotalLength()
		{
			double total = 0;

			// Worked case, a truck with two trailers: the truck gets (false, true), trailer 0 gets
			// (true, true) and trailer 1 gets (true, false). A missing truck adds 0.
			total += TruckBuilder?.Dimensions.GetLength(false, TrailerBuilders.Any()) ?? 0;
			for (int i = 0; i < _TrailerBuilders.Count; i++)
			{
				var trailer = _TrailerBuilders[i];
				total += trailer.Dimensions.GetLength(true, i + 1 < _TrailerBuilders.Count);
			}

			return total;
		}

		public override bool Equals(object? obj)
		{
			if (obj is not ComplexBuilder o) return false;

			// If exactly one side has a truck they are unequal; if both lack one, the comparison
			// moves on to the trailers.
			if ((TruckBuilder == null) != (o.TruckBuilder == null))
				return false;

			if (TruckBuilder != null && !TruckBuilder.Equals(o.TruckBuilder)) return false;

			if (TrailerBuilders.Count != o.TrailerBuilders.Count) return false;
			for (int i = 0; i < TrailerBuilders.Count; i++)
			{
				var t1 = _TrailerBuilders[i];
				var t2 = o._TrailerBuilders[i];

				if (!t1.Equals(t2)) return false;
			}

			return true;
		}

		public void PrepareCreate()
		{
			BuilderBase lastConfigurationCompleted = TruckBuilder;
			// Requires TruckBuilder to be set. The truck has no unit ahead of it, so it receives
			// null.
			TruckBuilder.BeforeCreate(null);
			foreach (var item in TrailerBuilders)
			{
				// The first trailer is handed the truck, the second the first trailer, and so on.
				item.BeforeCreate(lastConfigurationCompleted);
				lastConfigurationCompleted = item;
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public IBuilder DeepClone()
		{
			var t = Serializer.Clone(this);
			return t;
		}
	}
}
