/*
 * Places the attribute text of block references on a circle around a center point. Each block's
 * text goes on the ray from the center through its insertion point, working in the XY plane.
 * ArrangeAttributes gets each block's attribute rectangle from GetAttributesRectangle. It then
 * moves the attributes so one corner of that rectangle lands on the circle and the text lies
 * outward.
 */
using _TALNORIOAttributes;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Bricscad.Runtime;
using Bricscad.EditorInput;
using Bricscad.ApplicationServices;
using static SewageCommands.Extensions;

namespace SewageCommands.Attributes;
public class AttributesManager
{
	public static void ArrangeAttributes(Transaction tr, IEnumerable<BlockReference> brs, Point3d center, double diameter)
	{
		center = new Point3d(center.X, center.Y, 0);
		Vector3d centerVector = center.GetAsVector();

		foreach (var br in brs)
		{
			Point3d insertionPoint = new Point3d(br.Position.X, br.Position.Y, 0);
			Vector3d centerToPoint = center.GetVectorTo(insertionPoint);
			Vector3d centerToPointVector = centerToPoint.GetNormal();
			// The unit direction is scaled by the full diameter, so center (0,0), block at (3,4)
			// and diameter 2 give the point (1.2,1.6).
			var distanceFromCenterVector = centerToPointVector.MultiplyBy(diameter * 1);

			Rectangle3d textRect = GetAttributesRectangle(tr, br);
			var AttPos = textRect.UpperLeft;
			// attWidth holds the rectangle's vertical extent and attHeight its horizontal extent;
			// the quadrant offsets below use them that way.
			double attWidth = textRect.UpperLeft.Y - textRect.LowerLeft.Y;
			double attHeight = textRect.UpperRight.X - textRect.UpperLeft.X;


			Vector3d withTextHeight1 = new();
			// The offset picks which corner lands on the circle: Q1 lower-left, Q2 lower-right, Q3
			// upper-right, otherwise upper-left. Directions lying on an axis fall into the last
			// branch.
			if (distanceFromCenterVector.X > 0 && distanceFromCenterVector.Y > 0)
			{
				//Q1
				withTextHeight1 = new Vector3d(0, attWidth, 0);

			}
			else if (distanceFromCenterVector.X < 0 && distanceFromCenterVector.Y > 0)
			{
				//Q2
				withTextHeight1 = new Vector3d(-attHeight, attWidth, 0);

			}
			else if (distanceFromCenterVector.X < 0 && distanceFromCenterVector.Y < 0)
			{
				//Q3
				withTextHeight1 = new Vector3d(-attHeight, 0, 0);
			}
			else
			{
				//Q4

				withTextHeight1 = new Vector3d(0, 0, 0);
			}

			distanceFromCenterVector = distanceFromCenterVector + withTextHeight1;

			Vector3d centerToPointVectorWithMultiply = centerVector + distanceFromCenterVector;
			// Target minus the current upper-left corner is the move that brings that corner onto
			// the target.
			Vector3d moveOffset = centerToPointVectorWithMultiply - AttPos.GetAsVector();
			br.MoveAttributes(tr, moveOffset);
		}
	}

    public static Rectangle3d GetAttributesRectangle(Transaction tr, BlockReference br, double padding = 0.5, bool useBlockRotation = true)
    {
		// The list holds this one block, so Item2 of its first entry is the block's padded
		// rectangle.
		var l = BlockAttributesFacade.GetBoundingBoxVertices(tr, new List<BlockReference>() { br }, padding);
		return l[0].Item2;

    }
}
