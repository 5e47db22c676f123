/*
 * Traces a vehicle's position over time as one polyline on the trace layer. Enqueue samples the
 * position source into a buffer. Draw creates the polyline on first use, appends the buffered
 * points and clears the buffer, so the geometry changes only inside a transaction. Delete erases
 * the polyline and empties the buffer, so the next Draw starts a new trace.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
	public class PathTracer : NonVehicleDrawer
	{
		private ObjectId polylineId;

		private List<Point2d> queue { get; } = new List<Point2d>();

		private Color color;
		private IPositionSource positionSource;


		public PathTracer(Vehicle vehicle, IPositionSource position, Color? color = null) : base(vehicle)
		{
			this.color = color ?? Color.FromColor(System.Drawing.Color.OrangeRed);
			positionSource = position; 
		}

		/// <summary>
		/// Converts a WPF color through its R, G and B channels only; alpha is dropped.
		/// </summary>
		public PathTracer(Vehicle vehicle, IPositionSource position, System.Windows.Media.Color color) 
			: this(vehicle, position, Color.FromColor(System.Drawing.Color.FromArgb(color.R, color.G, color.B)))
		{ }

		/// <summary>
		/// Creates the polyline with the stored color on the first call and records its id; later
		/// calls open that same polyline for writing.
		/// </summary>
		private Polyline initialize(TransactionWrapper tw)
		{
			Polyline pl = null;
			if (polylineId.IsNull)
			{
				pl = tw.CreateEntity<Polyline>(getSettings().Layers.Trace);
				pl.Color = color;
				polylineId = pl.ObjectId;
			}
			else
			{
				pl = tw.GetObjectWrite<Polyline>(polylineId);
			}
			return pl;
		}

		public override void Enqueue()
		{
			Point2d position = positionSource.GetPosition(Vehicle);
			queue.Add(position);
		}

		public override void Draw(TransactionWrapper tw)
		{
			Polyline pl = initialize(tw);
			pl.AddPoints(queue);
			queue.Clear();
		}

		/// <summary>
		/// Updates the pen of the path polyline
		/// </summary>
		/// <param name="doc">the document to access for transactions.</param>
		public virtual void UpdateColor(Document doc, System.Drawing.Color newColor)
		{
			// The new color is stored even when no polyline exists yet, so a later initialize uses
			// it.
			color = Color.FromColor(newColor);
			if (polylineId.IsNull)
				return;
			using (TransactionWrapper tw = doc.StartTransaction(commitOnDispose: true))
			{
				Entity entity = tw.GetObjectWrite<Entity>(polylineId);
				entity.Color = color;
			}
		}

		public override void Delete(Document doc)
		{
			if (polylineId.IsNull) return;
			doc.Erase(polylineId);
			queue.Clear();
			polylineId = ObjectId.Null;
		}

		public override IEnumerable<ObjectId> GetObjectIds()
		{
			if (polylineId.IsNull) yield break;
			yield return polylineId;
		}

		public override void Dispose()
		{
		}
	}
}
