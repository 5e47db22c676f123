/*
 * Maintains a solid, non-associative hatch on the hatch layer that fills the block's attribute
 * boundary. Its colour is a static value shared by every instance, chosen when the first instance
 * is built and passed when the layer is looked up. Refresh replaces all loops with one polyline
 * loop built from the boundary points. Create does nothing while UseHatch is false.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BlocksAttributes.C123Blocks
{
  public class C123BoundingBoxHatch : C123BlockElementBase<Hatch>
  {
    private static Color hatchColor;
    private Hatch hatch => Entity!;

    public static bool UseHatch = true;

    public C123BoundingBoxHatch(C123Block block, DBDictionary currentBlock) : base(block, currentBlock)
    {
      // colorSet is static, so only the first construction sets hatchColor and calls
      // GetLayerObjectId with it. Because useLightColor is fixed to true, the light colour is
      // always the one chosen.
      if (!colorSet)
      {
        bool useLightColor = true;
        if (useLightColor)
          hatchColor = Color.FromRgb(254, 254, 254);
        else
          hatchColor = Color.FromRgb(33, 40, 48);
        colorSet = true;
        block.TransactionData.GetLayerObjectId(block.HatchLayerName, hatchColor);
      }
    }

    protected override string Description => "BoundingBox Hatch";

    protected override string NOD123BlockElementName => C123Block.WELBEBEXBlock_Hatch;

    public override void Refresh()
    {
      if (!DoesExist) return;

      var polyline = block.BoundingBox;

      hatch.UpgradeOpen();

      // Removing every existing loop first keeps repeated refreshes from stacking boundaries.
      while (hatch.NumberOfLoops > 0)
        hatch.RemoveLoopAt(0);

      hatch.Associative = false;
      hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");

      Point2dCollection points = new(block.AttributeBoundary);

      // One zero bulge per vertex makes every loop edge straight, which assumes AttributeBoundary
      // has four points.
      DoubleCollection bulges = new(new double[4]); // 0,0,0,0

      hatch.AppendLoop(HatchLoopTypes.Polyline, points, bulges);
      hatch.LayerId = block.TransactionData.GetLayerObjectId(block.HatchLayerName, hatchColor);

      // The fill is recomputed after the loop change.
      hatch.EvaluateHatch(true);
      hatch.Elevation= BlockReference.Position.Z;
    }

    protected override Hatch createEntity()
    {
      Hatch hatch = new();

      hatch.ColorIndex = 256; // ColorByLayer
      hatch.LayerId = block.TransactionData.GetLayerObjectId(block.HatchLayerName, hatchColor);

      return hatch;
    }

    public override void Create()
    {
      if (!UseHatch)
        return;

      base.Create();
    }

    static bool colorSet = false;
  }
}
