/*
 * Keeps a closed polyline on the box layer that outlines the block's attribute boundary. Create
 * comes from the base class. Refresh rewrites the four corners from block.AttributeBoundary and
 * sets the elevation to the block reference's Z.
 */
using GeometryExtensions;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BlocksAttributes.C123Blocks
{

  public class C123BoundingBox : C123BlockElementBase<Polyline>
  {
    private Polyline BoundingBox => Entity!;
    protected override string Description => "BoundingBox";
    protected override string NOD123BlockElementName => C123Block.WELBEBEXBlock_Box;
    public C123BoundingBox(C123Block block, DBDictionary currentBlock) : base(block, currentBlock)
    {
    }

    protected override Polyline createEntity()
    {
      Polyline entity = new Polyline();

      entity.LayerId = block.TransactionData.GetLayerObjectId(block.BoxLayerName);
      entity.ColorIndex = 256; // ColorByLayer
      entity.Closed = true;
      return entity;
    }

    public override void Refresh()
    {
      if (!DoesExist) return;

      BoundingBox.UpgradeOpen();
      BoundingBox.LayerId = block.TransactionData.GetLayerObjectId(block.BoxLayerName);

      // Each corner is inserted at index 0, so the four corners end up in front in reverse order
      // (3, 2, 1, 0) and push the old vertices behind them. The loop below then trims those old
      // vertices; a fresh polyline has none to trim. AttributeBoundary must hold at least four
      // points.
      BoundingBox.AddVertexAt(0, block.AttributeBoundary[0], 0, 0, 0);
      BoundingBox.AddVertexAt(0, block.AttributeBoundary[1], 0, 0, 0);
      BoundingBox.AddVertexAt(0, block.AttributeBoundary[2], 0, 0, 0);
      BoundingBox.AddVertexAt(0, block.AttributeBoundary[3], 0, 0, 0);

      while (BoundingBox.NumberOfVertices > 4)
        BoundingBox.RemoveVertexAt(BoundingBox.NumberOfVertices - 1);

      BoundingBox.Elevation = BlockReference.Position.Z;
      BoundingBox.DowngradeOpen();
    }
  }
}
