/*
 * Maintains a leader polyline from the block reference's insertion point to its annotation. When
 * the block has a bounding box, Refresh draws a two-vertex line from the insertion point to the
 * nearest corner or edge midpoint of the box. Otherwise it draws a three-vertex line from the
 * insertion point to an underline under the first visible, non-empty attribute. The static
 * RefreshWithBox and RefreshWithUnderline take any polyline and offsets, and the instance refresh
 * methods delegate to them.
 */
using GeometryExtensions;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BlocksAttributes.C123Blocks
{
  public class C123LeaderLine : C123BlockElementBase<Polyline>
  {
    private Polyline LeaderLine => Entity!;

    protected override string Description => "LeaderLine";

    protected override string NOD123BlockElementName => C123Block.WELBEBEXBlock_Leader;

    public C123LeaderLine(C123Block block, DBDictionary currentBlock) : base(block, currentBlock)
    {
    }

    public override void Refresh()
    {
      if (!DoesExist) return;

      if (!LeaderLine.IsWriteEnabled)
        LeaderLine.UpgradeOpen();

      LeaderLine.LayerId = block.TransactionData.GetLayerObjectId(block.LeaderLayerName);

      if (block.BoundingBoxExists)
        refreshWithBox();
      else
        refreshWithUnderline();
    }

    protected override Polyline createEntity()
    {
      Polyline entity = new()
      {
        LayerId = block.TransactionData.GetLayerObjectId(block.LeaderLayerName),
        ColorIndex = 256 // ColorByLayer
      };
      return entity;
    }

    public static void RefreshWithBox(Polyline leader, Polyline box, Point3d center3d)
    {
      if (!leader.IsWriteEnabled)
        leader.UpgradeOpen();

      Point2d target = default;
      Point2d center = new(center3d.X, center3d.Y);
      double min = 0;
      for (int i = 0; i < 2 * 4; i++)
      {
        // i / 2 is integer division, so i = 0..7 gives parameters 0, 0.5, 1, … 3.5, which are each
        // box corner and each segment midpoint. For example, i = 3 gives 1 + 0.5 = 1.5, the
        // midpoint between vertices 1 and 2.
        Point3d p = box.GetPointAtParameter(i / 2 + (i % 2) / 2.0);
        Point2d bp = new(p.X, p.Y);
        double d = Math.Abs(bp.GetDistanceTo(center));
        if (i == 0)
        {
          min = d;
          target = bp;
          continue;
        }
        if (min > d)
        {
          min = d;
          target = bp;
        }
      }
      // target is always set at i = 0, so it stays default only when the nearest candidate is
      // exactly (0,0). In that case a point offset by 0.5 in X and Y from the center is used.
      if (target == default)
        target = new(center.X + 0.5, center.Y + 0.5);

      // After both inserts at index 0, vertex 0 is target and vertex 1 is center. The old vertices
      // follow and are trimmed to leave two.
      leader.AddVertexAt(0, center);
      leader.AddVertexAt(0, target);
      while (leader.NumberOfVertices > 2)
        leader.RemoveVertexAt(leader.NumberOfVertices - 1);

      leader.Elevation = center3d.Z;
    }


    private void refreshWithBox()
    {
      Polyline box = block.BoundingBox;
      RefreshWithBox(LeaderLine, box, BlockReference.Position);
    }

    /// <summary>
    /// Expects at least three vertices: the center at 0 and the underline ends at 1 and 2. It
    /// shifts the center by moveCenter and both ends by moveUnderline, inserts the three new
    /// vertices in front, and trims the old ones.
    /// </summary>
    public static void RefreshWithUnderline(Polyline leader, Vector2d moveCenter, Vector2d moveUnderline)
    {
      if (!leader.IsWriteEnabled)
        leader.UpgradeOpen();

      Point2d p10 = leader.GetPoint2dAt(1);
      Point2d p21 = leader.GetPoint2dAt(2);

      // After the swap, p10 is the left end and p21 the right end.
      if (p10.X > p21.X)
        (p10, p21) = (p21, p10);

      Point2d p0 = leader.GetPoint2dAt(0);

      p0           = p0.Add(moveCenter);
      p10          = p10.Add(moveUnderline);
      p21          = p21.Add(moveUnderline);

      leader.AddVertexAt(0, p0);
      // The leader enters the underline from the end facing the center. For example, with the
      // center at x = 10 and the underline running from x = 2 to x = 6, 6 < 10, so the order is
      // center, 6, 2.
      if(p21.X < p0.X)
      {
        leader.AddVertexAt(1, p21);
        leader.AddVertexAt(2, p10);
      }
      else
      {
        leader.AddVertexAt(1, p10);
        leader.AddVertexAt(2, p21);
      }
      while (leader.NumberOfVertices > 3)
        leader.RemoveVertexAt(leader.NumberOfVertices - 1);
    }

    void refreshWithUnderline()
    {
      if (!LeaderLine.IsWriteEnabled)
        LeaderLine.UpgradeOpen();

      Point2d p0 = new(BlockReference.Position.X, BlockReference.Position.Y);

      C123Block.Extents extents = C123Block.FindBlockReferenceAttributesExtents(BlockReference, block.TransactionData.Transaction);
      AttributeReference? visibleAttr = null;
      foreach (ObjectId attributeId in BlockReference.AttributeCollection)
      {
        if (block.TransactionData.Transaction.GetObject(attributeId, OpenMode.ForRead) is AttributeReference attr
          && attr.Visible
          && !string.IsNullOrEmpty(attr.TextString))
        {
          visibleAttr = attr;
          break;
        }
      }

      // bw, the width of the attribute extents, plus an offset of 0.3 text heights gives the
      // underline length.
      double bw = extents.RightX-extents.LeftX;
      // Without a visible, non-empty attribute, only the layer was changed and the vertices stay
      // as they were.
      if (visibleAttr == null)
        return;
      double textHeight = visibleAttr.Height;
      double offset = textHeight*0.3;
      // Point3d visibleAttr.Position
      Vector2d p2 = new(visibleAttr.Position.X, visibleAttr.Position.Y);
      // Trick here: we rotate THE UNITY (x-axis based) INSTEAD of the offset
      Vector2d p2d = new(bw+offset, 0.0);
      // The underline vector follows the block rotation. With rotation 0, bw = 10 and a text
      // height of 2, offset is 0.6 and p2d is (10.6, 0).
      p2d = p2d.RotateBy(this.BlockReference.Rotation);
      Vector2d r2d = new(p2d.X, p2d.Y);
      // Rotating by 225° gives a shift of length offset down and to the left of the underline
      // direction. In the example above it is about (-0.424, -0.424), so from an attribute at the
      // origin the underline runs from (-0.424, -0.424) to (10.176, -0.424).
      r2d = r2d.RotateBy(225.DegToRad());
      r2d = r2d.GetNormal();
      r2d = r2d.MultiplyBy(offset);
      p2 += r2d;

      Point2d result1 = new(p2d.X + p2.X, p2d.Y+p2.Y);
      Point2d result2 = new(p2.X, p2.Y);
      // Leader works vertice = { center, underline1, underline2 }

      LeaderLine.AddVertexAt(0, p0);
      LeaderLine.AddVertexAt(1, result2);
      LeaderLine.AddVertexAt(2, result1);
      // With zero moves, this call only orders the underline ends relative to the center and trims
      // the old vertices that now sit after index 2.
      RefreshWithUnderline(LeaderLine, new Vector2d(), new Vector2d());
      LeaderLine.Elevation = this.BlockReference.Position.Z;
    }
  }
}
