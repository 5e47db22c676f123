using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using SlopeMarker.Models;
using SlopeMarker.Samples;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;

namespace SlopeMarker.Models;

internal class PolylinePair
{
	public ObjectId Id1 { get; }
	public ObjectId Id2 { get; }

	public PolylinePair(ObjectId id1, ObjectId id2)
	{
		Id1 = id1;
		Id2 = id2;
	}
}

/// <summary>
/// Represents a box that will be drawn in the drawing with all the created stuff inside.
/// All polylines are saved as a group of 2 (to be able to sample them later).
/// </summary>
class GroupDisplayed : Group
{
	public override bool MarkSlope { get; }
	/// <summary>
	/// Top left from its assigned box.
	/// </summary>
	public Point3d TopLeft => new(Box.MinPoint.X, Box.MaxPoint.Y, 0);
	public double Width => Box.MaxPoint.X - Box.MinPoint.X;
	public double Height => Box.MaxPoint.Y - Box.MinPoint.Y;
	/// <summary>
	/// Box of the group, that is assigned. It can be bigger than the actual content.
	/// </summary>
	public Extents3d Box { get; private set; }
	/// <summary>
	/// Box that surround the content the actual content.
	/// </summary>
	public Extents3d BoxActual { get; private set; }

	/// <summary>
	/// All polyline pairs. Every polyline pair has to have sampled points that are all at the same distance because
	/// it resembles a path along some slope.
	/// </summary>
	public IEnumerable<PolylinePair> PolylinesPairs => _polylinePairs;
	public IEnumerable<ObjectId> SinglePolylines => _singlePolylines;
	/// <summary>
	/// Poly line the is used to represent some sort of border of the group.
	/// </summary>
	public ObjectId BorderPolyline { get; private set; }
	public IEnumerable<ObjectId> Other => _otherEntities;

	private readonly List<PolylinePair> _polylinePairs = [];
	private readonly List<ObjectId> _singlePolylines = [];
	private readonly List<ObjectId> _otherEntities = [];
	private bool isBoxSet = false;

	public GroupDisplayed(SourceGroup source, bool markSlope = true) : base(source)
	{
		MarkSlope = markSlope;
	}

	public void AddOther(params ObjectId[] ids)
	{
		_otherEntities.AddRange(ids);
	}

	/// <summary>
	/// The first box replaces the default extents instead of merging with them, so the origin is
	/// not pulled into the group's bounds.
	/// </summary>
	private void AddBox(Extents3d box)
	{
		if (!isBoxSet)
		{
			Box = box;
			isBoxSet = true;
		}
		else
		{
			Box = Merge(Box, box);
		}
	}

	/// <summary>
	/// Both boxes are merged first, so the group box grows by the union of the pair in a single
	/// step.
	/// </summary>
	public void AddPolylinePair(ObjectId id1, ObjectId id2, Extents3d box1, Extents3d box2)
	{
		var box = box1;
		box = Merge(box, box2);
		AddBox(box);
		_polylinePairs.Add(new PolylinePair(id1, id2));
	}

	public void AddPolyline(ObjectId id, Extents3d box)
	{
		AddBox(box);
		_singlePolylines.Add(id);
	}

	private void AddBorder(ObjectId id, Extents3d box)
	{
		AddBox(box);
		BorderPolyline = id;
	}

	/// <summary>
	/// Returns the smallest extents covering both inputs; Z is always flattened to 0.
	/// </summary>
	public static Extents3d Merge(Extents3d e1, Extents3d e2)
	{
		var minDelegate = (double a1, double a2) => a1 < a2 ? a1 : a2;
		var maxDelegate = (double a1, double a2) => a1 > a2 ? a1 : a2;

		var minX = minDelegate(e1.MinPoint.X, e2.MinPoint.X);
		var minY = minDelegate(e1.MinPoint.Y, e2.MinPoint.Y);
		var maxX = maxDelegate(e1.MaxPoint.X, e2.MaxPoint.X);
		var maxY = maxDelegate(e1.MaxPoint.Y, e2.MaxPoint.Y);

		return new Extents3d(new Point3d(minX, minY, 0), new Point3d(maxX, maxY, 0));
	}

	/// <summary>
	/// Moves every owned entity, including the border and labels, by the offset from the current
	/// top left, then shifts Box by the same vector so later reads stay in sync with the drawing.
	/// </summary>
	private void MoveAllTo(TransactionWrapper tw, Point3d topLeft)
	{
		var vect = TopLeft.GetVectorTo(topLeft);

		var all = PolylinesPairs.SelectMany(x => new[] { x.Id1, x.Id2 })
			.Concat(SinglePolylines)
			.Concat(Other)
			.Concat([BorderPolyline])
			.Where(x => !x.IsNull)
			.ToList();
		var transformMatrix = Matrix3d.Displacement(vect);
		foreach (var id in all)
		{
			var e = tw.GetObjectWrite<Entity>(id);
			e.TransformBy(transformMatrix);
		}

		Box = new Extents3d(Box.MinPoint.Add(vect), Box.MaxPoint.Add(vect));
	}

	/// <summary>
	/// Places the group into specific position. The position will be adjusted if the assigned desired size is smaller than the content size.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="desiredTopLeft"></param>
	/// <param name="desiredWidth"></param>
	/// <param name="desiredHeight"></param>
	public void SetPosition(TransactionWrapper tw, Point3d desiredTopLeft, double desiredWidth, double desiredHeight, bool drawBorder = true)
	{
		//First of all get dimensions.
		var maxP = Box.MaxPoint;
		var minP = Box.MinPoint;
		var width = maxP.X - minP.X;
		var height = maxP.Y - minP.Y;
		var dWidth = desiredWidth;
		var dHeight = desiredHeight;
		// Adjust width/height to content, the content can't be smaller than the content.
		if (dWidth < width)
		{
			dWidth = width;
		}
		if (dHeight < height)
		{
			dHeight = height;
		}
		// Content is centred in the desired cell: a 10 wide content in a 14 wide cell gets xDisp
		// 2.
		var xDisp = (dWidth - width) / 2;
		var yDisp = (dHeight - height) / 2;
		// Only a guard, since the widths were already raised to at least the content size.
		if (xDisp < 0)
		{
			xDisp = 0;
		}
		if (yDisp < 0)
		{
			yDisp = 0;
		}
		// The POINT from desiredTopLeft that is used as anchor. All else get related to it.
		var newTopLeft = desiredTopLeft.Add(new Vector3d(xDisp, -yDisp, 0));
		// Then create the actual box or the box around the content, not including the desired size.
		BoxActual = new Extents3d(new Point3d(newTopLeft.X, newTopLeft.Y - height, 0), new Point3d(newTopLeft.X + width, newTopLeft.Y, 0));
		// BoxActual is computed from the old size before the move; it does not depend on Box.
		MoveAllTo(tw, newTopLeft);
		// Finally create a border, if needed, starting the anchor at desiredTopLeft and ending at xDisp + Width and yDisp + Height to bake sure the desired size is met.
		if (drawBorder)
		{
			//Label with this name.
			var dtl = desiredTopLeft;
			var borderPl = tw.CreateEntity<Polyline>();
			borderPl.AddPoints(
			new Point2d(dtl.X, dtl.Y),
			new Point2d(dtl.X + dWidth, dtl.Y),
			new Point2d(dtl.X + dWidth, dtl.Y - dHeight),
			new Point2d(dtl.X, dtl.Y - dHeight)
			);
			// The label height scales with the cell, 3% of its height, so text stays proportional
			// for any box size.
			borderPl.Closed = true;
			var label = tw.CreateEntity<DBText>();
			label.TextString = Source.Name;
			label.Height = dHeight * 0.03;
			label.Position = new Point3d(dtl.X, dtl.Y - 1 * label.Height, 0);
			// Adding the border widens Box to the whole cell, so Width and Height after this
			// include the padding.
			AddBorder(borderPl.Id, borderPl.GeometricExtents);
			_otherEntities.Add(label.Id);
		}
	}
}
