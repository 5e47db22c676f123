using Autotrack.Helpers;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.Standards;
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using Newtonsoft.Json;

namespace Autotrack.Models.VehicleBuilders
{
	/// <summary>
	/// Base for one vehicle unit: axle layout, dimensions, outline and a JSON-based copy.
	/// </summary>
	[Serializable]
	public abstract class BuilderBase : IVehicleBuilder
	{
		private static int id = 0;

		/// <summary>
		/// The private list carries the axles in JSON. RearAxles is ignored by the serializer.
		/// </summary>
		[JsonConverter(typeof(BuilderConverter))]
		[JsonProperty]
		private List<RearAxleType> rearAxles;

		[JsonIgnore]
		public StandardVersion Standard { get; set; }

		/// <summary>
		/// Get inner-builder specific id.
		/// </summary>
		public string Id { get; }

		public string Name { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// The desirable number of builders nested within this one. 1 by default.
		/// In case of <see cref="ComplexBuilder"/>, appends nested builders count in standard version.
		/// </summary>
		public virtual int NumberOfBuilders => 1;

		public int FrontAxlesCount { get; set; }

		/// <summary>
		/// Type of axles located at the rear of the vehicle.
		/// </summary>
		[JsonIgnore]
		public IReadOnlyList<RearAxleType> RearAxles => rearAxles;

		/// <summary>
		/// All measurements related to the vehicle.
		/// </summary>
		public Dimensions Dimensions { get; set; }

		/// <summary>
		/// One front and one plain rear axle, default dimensions and the default geometry; each builder
		/// gets the next id.
		/// </summary>
		protected BuilderBase()
		{
			Id = (++id).ToString();
			rearAxles = new List<RearAxleType> { RearAxleType.SingleWheel };
			Dimensions = new Dimensions();
			FrontAxlesCount = 1;
			_Geometry = GetDefaultGeometry();
		}

		/// <summary>
		/// Geometry of the vehicle (shape).
		/// </summary>
		[JsonIgnore]
		protected Geometry Geometry => _Geometry;


		/// <summary>
		/// Add rear axle to the builder.
		/// </summary>
		/// <param name="at"></param>
		public void AddRearAxle(RearAxleType at)
		{
			// Ackermann is updated before the order check. If the check throws, the axle is
			// already in the list.
			rearAxles.Add(at);
			UpdateAckermann();
			checkRearWheelSetup();
		}

		/// <summary>
		/// Set builder rear axle type. Note: <see cref="PrimeMover"/>, for instance, doesn't let this function be used due to complexity, and new axle type can be added instead <see cref="AddRearAxle(RearAxleType)"/>,
		/// but with restrictions (rear most axle must be fixed, whereas all axles further ahead prefereably be steerable).
		/// </summary>
		/// <param name="ats"></param>
		public void SetRearAxles(params RearAxleType[] ats)
		{
			rearAxles.Clear();
			rearAxles.AddRange(ats);
			UpdateAckermann();
			checkRearWheelSetup();
		}

		public void ClearRearAxles()
		{
			rearAxles.Clear();
		}

		/// <summary>
		/// No rear axles, or all of them fixed: Ackermann wheelbase equals WheelBase. All
		/// steerable: the current value is only capped at the maximum. Mixed: it is set to the
		/// maximum.
		/// </summary>
		public void UpdateAckermann()
		{
			if (rearAxles.Count == 0)
			{
				Dimensions.AckermannWheelbase = Dimensions.WheelBase;
				return;
			}

			int numberOfFixedAxles = rearAxles.Count(x => x != RearAxleType.SingleWheelSteerable); //Fixed and DoubleWheel will be treated as fixed axles, thus count them, not steerables.
			if (numberOfFixedAxles == rearAxles.Count)
			{
				Dimensions.AckermannWheelbase = Dimensions.WheelBase;
				return;
			}

			var rearAxleOffsets = ComplexBuilderFactory.AxleOffset(rearAxles.Count, Dimensions.RearTireLength);
			double maxCenterOfAckermann = CalculateMaxAckermannWheelbase(Dimensions.WheelBase, rearAxleOffsets, numberOfFixedAxles);

			if (numberOfFixedAxles == 0)
			{
				if (Dimensions.AckermannWheelbase > maxCenterOfAckermann) Dimensions.AckermannWheelbase = maxCenterOfAckermann;
			}
			else
				Dimensions.AckermannWheelbase = maxCenterOfAckermann;

		}

		/// <summary>
		/// The nadir is the midpoint between the first offset and the offset of the last fixed
		/// axle. This relies on fixed axles filling the first entries. For example, offsets [0.7,
		/// 0, -0.7] with 2 fixed give a nadir of 0.35, and a wheelbase of 5.9 gives 5.55. With no
		/// fixed axles, the nadir is the first offset. Offsets must not be empty.
		/// </summary>
		public static double CalculateMaxAckermannWheelbase(double wheelbase, double[] offsets, int numberOfFixedAxles)
		{
			double maxHitchOffset = offsets[0];
			double minHitchOffset = numberOfFixedAxles > 0 ? offsets[numberOfFixedAxles - 1] : maxHitchOffset;
			double nadir = minHitchOffset + (maxHitchOffset - minHitchOffset) / 2;

			// A negative nadir would put the centre ahead of the front axle, so it throws
			// ArithmeticException.
			if (nadir < 0)
				throw new ArithmeticException("Center of ackermann can be either equal to wheelbase distance, or less.");

			//Find distance between nadir and front axle
			return wheelbase - nadir;
		}

		/// <summary>
		/// Ensures all steerable axle types(<see cref="SingleWheelSteerable"/>) are AFTER non-steerables.
		/// For example, executing code in format like
		/// <code>AddRearAxle(RearAxles.Fixed); AddReaxAxle(RearAxles.SingleWheelSteerable); AddRearAxle(RearAxles.Fixed);</code>
		/// will throw an error.
		/// If that is the case, trailer won't be able to use ackermann steering.
		/// In fact, it isn't possible to design vehicle with setup like that in any case...
		/// </summary>
		private void checkRearWheelSetup()
		{
			bool isSteerableAxleDoneAdding = false;
			for (int i = 0; i < rearAxles.Count; i++)
			{
				if (rearAxles[i] == RearAxleType.SingleWheelSteerable)
				{
					isSteerableAxleDoneAdding = true;
				}
				else if (isSteerableAxleDoneAdding && rearAxles[i] != RearAxleType.SingleWheelSteerable)
					throw new InvalidOperationException("Fixed wheel can't be behind steerable wheel!");
			}
		}

		public Geometry GetGeometry() => Geometry;

		/// <summary>
		/// NOTE: Not copy of Geometry!
		/// </summary>
		/// <param name="g"></param>
		public void AssignGeometry(Geometry g)
		{
			_Geometry = g;
		}

		protected virtual Geometry GetDefaultGeometry() => new RectangleGeometry();

		[JsonProperty]
		private Geometry _Geometry;

		/// <summary>
		/// Method to be called before attempting to start creating a vehicle. <paramref name="previousBuilder"/> is parsed when creating a nested building within <see cref="ComplexBuilder"/>.
		/// </summary>
		/// <param name="previousBuilder"></param>
		public virtual void BeforeCreate(BuilderBase previousBuilder)
		{
		}

		/// <summary>
		/// Get front axle wheel position relative to vehicle's front axle's centerpoint.
		/// </summary>
		/// <param name="axleIndex"></param>
		/// <param name="side"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentException"></exception>
		public Vector2d GetFrontWheelPosition(int axleIndex, Side side)
		{
			// The index must be below FrontAxlesCount.
			if (axleIndex + 1 > FrontAxlesCount)
				throw new ArgumentException($"Axle index {axleIndex} is out of range (total front axles {FrontAxlesCount})");

			Vector2d y1 = Vector2d.YAxis;
			// Unit vector across the vehicle. Left and Right get opposite signs.
			Vector2d xAxis = y1.Rotate(((side == Side.Right ? -1 : 1) * 90));

			var axleOffsets = ComplexBuilderFactory.AxleOffset(FrontAxlesCount, Dimensions.FrontTireLength);
			// Axle offset along Y, plus half the axle width sideways. A 2.25 axle width gives
			// 1.125 to each side.
			Vector2d wheelPosition = (y1 * axleOffsets[axleIndex]).Add(xAxis * (Dimensions.FrontAxleWidth / 2));

			return wheelPosition;
		}


		/// <summary>
		/// Get rear axle wheel position relative to vehicle's front axle's centerpoint.
		/// </summary>
		/// <param name="axleIndex"></param>
		/// <param name="side"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentException"></exception>
		public Vector2d GetRearWheelPosition(int axleIndex, Side side)
		{
			if (axleIndex + 1 > RearAxles.Count)
				throw new ArgumentException($"Axle index {axleIndex} is out of range (total rear axles {RearAxles.Count})");

			Vector2d y1 = Vector2d.YAxis;
			Vector2d xAxis = y1.Rotate(((side == Side.Right ? -1 : 1) * 90));

			var axleOffsets = ComplexBuilderFactory.AxleOffset(RearAxles.Count, Dimensions.RearTireLength);
			// The rear axle group is centred WheelBase behind the front axle centre. WheelBase 5.9
			// with offset 0.7 gives Y = -5.2.
			Vector2d wheelPosition = (y1 * (-Dimensions.WheelBase + axleOffsets[axleIndex])).Add(xAxis * (Dimensions.RearAxleWidth / 2));
			return wheelPosition;
		}

		/// <summary>
		/// Reference equality from object. ComplexBuilder.Equals therefore matches units only when
		/// they are the same instances.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Copy through a JSON round trip, so only serialized members survive. Standard is
		/// JsonIgnore and is not carried over.
		/// </summary>
		protected T Clone<T>()
			where T : class
		{
			var json = Serializer.Serialize(this);
			var t = Serializer.Deserialize<T>(json);

			return t;
		}

		public abstract Drawing.VehicleDrawers.VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle frontVehicle = null);

		public abstract CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition);

		public abstract Vehicle CreateVehicle(Geometry gm, CurrentPosition position);

		public abstract IBuilder DeepClone();
	}
}
