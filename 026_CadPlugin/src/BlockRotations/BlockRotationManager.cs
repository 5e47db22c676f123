/*
 * Rotates one block reference live while its angle is edited. The constructor takes a BlockState
 * snapshot, loads the current angle in degrees into the model and starts a polling loop.
 * UpdateAngle only sets a flag. Every 50 ms the loop applies the angle at most once, so several
 * quick changes are merged into one update. Dispose ends the loop on its next tick.
 */
using System;
using System.Threading.Tasks;
using Bricscad.ApplicationServices;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.BlockRotations;

internal class BlockRotationManager : IDisposable
{
    public Point3d ReferencePoint { get; private set; }

    private Document doc;
    private ObjectId blockId;
    private BlockRotateViewModel model;
    private BlockState state;
    private bool isDisposed = false;
    private bool recalculateFlag;

    public BlockRotationManager(Document doc, ObjectId blockId, BlockRotateViewModel model)
    {
        this.doc = doc;
        this.blockId = blockId;
        this.model = model;
        state = BlockState.Create(doc, blockId);
        // Runs synchronously only until its first await, so the constructor continues straight
        // away.
        UpdateRunner();

        using var tr = doc.StartTransaction(true);
        var br = tr.GetObjectWrite<BlockReference>(blockId);
        ReferencePoint = br.Position;
        model.AngleDeg = Calculations.RadiansToDegrees(br.Rotation);
    }

    private async void UpdateRunner()
    {
        while (!isDisposed)
        {
            await Task.Delay(50);
            if (isDisposed) return;

            if (recalculateFlag)
            {
                recalculateFlag = false;
                Recalculate();
            }
        }
    }

    private void Recalculate()
    {
        // Starting from the snapshot each time keeps the rotation from adding up over repeated
        // updates.
        state.Restore();

        using var tr = doc.StartTransaction(true);
        var br = tr.GetObjectWrite<BlockReference>(blockId);
        var deg = model.AngleDeg;
        // In aligned mode the model angle is converted relative to the alignment source before it
        // is applied.
        if (model.IsAlignedTo) deg = model.AlignmentSource.GetAngleRelativeToObject(deg);
        var p = BlockRotationParameters.CreateRotateTo(deg, model.IsSymbolRotated, model.IsAttributeRotated);
        br.Rotate(tr, p);
    }

    public void UpdateAngle()
    {
        recalculateFlag = true;
    }

    public void ResetRotation()
    {
        state.Reset();
        model.AngleDeg = 0;
    }

    public void Dispose()
    {
        isDisposed = true;
    }
}
