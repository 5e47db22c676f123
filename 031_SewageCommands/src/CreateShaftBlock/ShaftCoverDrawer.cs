/*
 * Inserts the cover block reference for a shaft, offset from the shaft position. The offset runs
 * along +X, unless SelectAlignmentPolyline has stored a polyline. In that case it points from the
 * position toward the closest point on that curve. If the drawing lacks the cover block
 * definition, it is loaded from file before insertion.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands.CreateShaftBlock;

public class ShaftCoverDrawer
{
    public string CoverBlockName => "Schacht_Abdeckung";
    /// <summary>
    /// Stays Null until a pick succeeds, and a cancelled pick keeps the previous value.
    /// </summary>
    ObjectId alignmentPolylineId = ObjectId.Null;

    static bool blockInitialized = false;
    public ShaftCoverDrawer()
    {
        if (blockInitialized) return;
        blockInitialized = true;
    }

    void checkBlockLoaded(TransactionWrapper tw)
    {
        if (tw.Bt[CoverBlockName].IsNull)
            BlockLoader.LoadBlockFromFile(tw.Database, CoverBlockName);
    }

    public void SelectAlignmentPolyline()
    {
        var doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        string msg = "Polylinie wählen:";
        Bricscad.EditorInput.PromptEntityOptions opt = new Bricscad.EditorInput.PromptEntityOptions(msg);
        msg = "Dies ist keine Polylinie!";
        opt.SetRejectMessage(msg);
        // Only these three polyline classes can be picked; any other entity gets the reject
        // message.
        opt.AddAllowedClass(typeof(Polyline), true);
        opt.AddAllowedClass(typeof(Polyline2d), true);
        opt.AddAllowedClass(typeof(Polyline3d), true);
        opt.AllowNone = false;
        var result = doc.Editor.GetEntity(opt);
        if (result.Status != Bricscad.EditorInput.PromptStatus.OK) return;
        this.alignmentPolylineId = result.ObjectId;
    }

    public BlockReference CreateCover(TransactionWrapper tw, string shaftName, double diameter, Point3d position)
    {
        double offset = .5;
        // For diameter 1.0 the offset length is 0.5 - 0.1 - 0.25 = 0.15.
        var vec = new Vector3d(diameter / 2 - .1 - offset/2.0, 0, 0);
        var pos = position.Add(vec);
        if (!this.alignmentPolylineId.IsNull)
        {
            var pline = tw.GetObjectRead<Curve>(this.alignmentPolylineId, false);
            if (pline != null)
            {
                var intersection = pline.GetClosestPointTo(position, false);
                // Z is dropped so the cover moves only in plan. A position lying on the curve
                // gives a zero vector and keeps the +X offset.
                var intVec = position.GetVectorTo(intersection).GetWithZ(0);
                if (!intVec.IsZeroLength())
                    pos = position.Add(intVec.GetNormal() * vec.Length);
            }
        }

        // Makes sure the definition exists so the block table lookup below finds it.
        this.checkBlockLoaded(tw);
        var coverR = KBlock.Helpers.CreateBlock(tw, tw.Db, shaftName, pos, tw.Bt[this.CoverBlockName]);
        return coverR;
    }
}
