/*
 * Draws the left and right outline of a vehicle's swept path as polylines on the outline layer,
 * using the point lists held by an OutlineCalculator. Each side has a processed polyline that only
 * ever gets points appended and a current polyline whose points are replaced. Draw updates both
 * sides step by step by remembering how many points it already wrote. Redraw rewrites every
 * polyline from the calculator's full lists, so Draw must have created them first. Delete erases
 * all four entities and resets the counters, so a later Draw starts again from scratch.
 */
using Bricscad.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.OutlineCalculations;

namespace Autotrack.Models.Drawing.NonVehicleDrawers
{
    public class OutlineDrawer : NonVehicleDrawer
    {
		private SingleSide leftSide;
		private SingleSide rightSide;

		private OutlineCalculator calculator { get; }

		private Teigha.Colors.Color red;
		private Teigha.Colors.Color blue;
		private Teigha.Colors.Color purple;

		private QueuedData leftQueue = new QueuedData();
		private QueuedData rightQueue = new QueuedData();

		class QueuedData
		{
			public List<Point2d> CurrentPoints { get; set; }
			public List<Point2d> ProcessedPoints { get; } = new List<Point2d>();
		}

		/// <summary>
		/// Drawing state for one side: the ids of its two polylines and how many points each held
		/// at the last draw, used to skip or append work.
		/// </summary>
		class SingleSide : IDisposable
		{
			public ObjectId ProcessedPlId { get; set; } = ObjectId.Null;
			public int ProcessedCount { get; set; } = 0;
			public ObjectId CurrentPlId { get; set; } = ObjectId.Null;
			public int CurrentCount { get; set; } = 0;
			public Point2d LastFrontPoint { get; set; } = new Point2d();

			/// <summary>
			/// Erases both polylines and resets ids and counts, so the next drawOneSide creates
			/// fresh entities and appends every processed point again.
			/// </summary>
			public void Delete(Document doc)
			{
				doc.Erase(ProcessedPlId, CurrentPlId);
				ProcessedPlId = ObjectId.Null;
				CurrentPlId = ObjectId.Null;
				ProcessedCount = 0;
				CurrentCount = 0;
			}

			public void Dispose()
			{ }
		}


		public OutlineDrawer(Vehicle v, OutlineCalculator outline) : base(v)
        {
			calculator = outline;
			red = Teigha.Colors.Color.FromColor(System.Drawing.Color.Red);
			blue = Teigha.Colors.Color.FromColor(System.Drawing.Color.Purple);
			purple = Teigha.Colors.Color.FromColor(System.Drawing.Color.Blue);
			leftSide = new SingleSide();
			rightSide = new SingleSide();
        }

		/// <summary>
		/// Creates a separate 0.40 polyline from the given points, red when no color is passed; its
		/// id is not kept, so Delete does not erase it.
		/// </summary>
		public void DrawPolyline(TransactionWrapper tw,
            IEnumerable<Point2d> points, System.Drawing.Color? color = null)
        {
            Polyline pl = tw.CreateEntity<Polyline>();
            pl.LineWeight = LineWeight.LineWeight040;
            pl.Color = Color.FromColor(color ?? System.Drawing.Color.Red);
            pl.AddPoints(points);
        }

		public override void Delete(Document doc)
		{
			leftSide.Delete(doc);
			rightSide.Delete(doc);
		}

		public override void Dispose()
		{}

		/// <summary>
		/// Relies on Draw having already set all four polyline ids; only the processed counts are
		/// updated here, while the current counts stay as Draw left them.
		/// </summary>
		public void Redraw(TransactionWrapper tw)
		{
			Polyline pl;
			// Left Processed
			pl = tw.GetObjectWrite<Polyline>(leftSide.ProcessedPlId);
			pl.ReplacePoints(calculator.ProcessedPointsLeft);
			leftSide.ProcessedCount = calculator.ProcessedPointsLeft.Count;
			pl.DowngradeOpen();
			// Right Processed
			pl = tw.GetObjectWrite<Polyline>(rightSide.ProcessedPlId);
			pl.ReplacePoints(calculator.ProcessedPointsRight);
			rightSide.ProcessedCount = calculator.ProcessedPointsRight.Count;
			pl.DowngradeOpen();
			// Left current
			pl = tw.GetObjectWrite<Polyline>(leftSide.CurrentPlId);
			pl.ReplacePoints(calculator.CurrentPointsLeft);
			pl.DowngradeOpen();
			// Right current
			pl = tw.GetObjectWrite<Polyline>(rightSide.CurrentPlId);
			pl.ReplacePoints(calculator.CurrentPointsRight);
			pl.DowngradeOpen();
		}

		public override void Enqueue()
		{
		}

		public override void Draw(TransactionWrapper tw)
		{
			drawOneSide(tw, leftSide, calculator.ProcessedPointsLeft, calculator.CurrentPointsLeft);
			drawOneSide(tw, rightSide, calculator.ProcessedPointsRight, calculator.CurrentPointsRight);
		}

		/// <summary>
		/// Returns early when both counts and the last current point match what was drawn last
		/// time. Example: if 10 processed points were drawn and the calculator now has 13, only the
		/// last 3 are appended.
		/// </summary>
		private void drawOneSide(TransactionWrapper tw, SingleSide p,
			IReadOnlyList<Point2d> processedPoints,
			IReadOnlyList<Point2d> currentPoints)
		{
			int ppCount = processedPoints.Count;
			int cpCount = currentPoints.Count;
			// Holds the last point of the current list, or a default point when the list is empty;
			// comparing it with LastFrontPoint catches movement when the counts stay equal.
			Point2d? cpFirst = currentPoints.LastOrDefault();
			if (p.ProcessedCount == ppCount &&
				p.CurrentCount == cpCount &&
				cpFirst != null && cpFirst == p.LastFrontPoint)
			{ 
				return;
			}

			// ---------- DRAW Processed ---------

			Polyline pl;
			if (p.ProcessedPlId.IsNull)
			{
				pl = tw.CreateEntity<Polyline>(getSettings().Layers.Outline);
				pl.Color = purple;
				pl.LineWeight = LineWeight.LineWeight035;
				p.ProcessedPlId = pl.Id;
			}
			else
				pl = tw.GetObjectWrite<Polyline>(p.ProcessedPlId);
			// Skipping the already drawn count appends only new points, which assumes the
			// calculator's processed list only grows between calls.
			IEnumerable<Point2d> missing = processedPoints.Skip(p.ProcessedCount);
			if (missing.Any())
				pl.AddPoints(missing);
			pl.DowngradeOpen();

			// ---------- DRAW Current ---------

			if (p.CurrentPlId.IsNull)
			{
				pl = tw.CreateEntity<Polyline>(getSettings().Layers.Outline);
				pl.Color = Color.FromColor(System.Drawing.Color.Orange);
				p.CurrentPlId = pl.Id;
			}
			else
				pl = tw.GetObjectWrite<Polyline>(p.CurrentPlId);
			// The current polyline is rewritten only when there are at least two points; with
			// fewer it keeps its previous vertices.
			if (currentPoints.Count >= 2)
				pl.ReplacePoints(currentPoints);
			pl.DowngradeOpen();

			// Stored only after both polylines are updated, so the early-return check compares
			// against what is actually drawn.
			p.ProcessedCount = ppCount;
			p.CurrentCount = cpCount;
			p.LastFrontPoint = cpFirst ?? new Point2d();
		}

		/// <summary>
		/// Yields no ids, so the outline polylines are not reported to callers.
		/// </summary>
		public override IEnumerable<ObjectId> GetObjectIds()
		{
			yield break;
		}
	}
}
