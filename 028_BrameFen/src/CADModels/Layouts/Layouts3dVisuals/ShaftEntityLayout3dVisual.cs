/*
 * Represents one shaft as a single 3D solid: a cylinder running from SMP along Z for the total
 * depth less the cone height, with an eccentric cone cut out of it. Refresh reuses the stored
 * solid, or creates one on the helper's layer and tags it with the network and shaft ids. It then
 * rebuilds the geometry through CreateShaftWithCone, which opens its own transaction inside the
 * outer one. DeleteFromDrawing, RefreshColors and GetEntities act on the stored ObjectId, where
 * ObjectId.Null means not drawn.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using BrameFen.CADModels.Layouts.Entities;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts.Layouts3dVisuals;

internal class ShaftEntityLayout3dVisual : ShaftEntity
{
    public ObjectId Solid3d { get; private set; }

    public bool IsDrawn => Solid3d != ObjectId.Null;

    public ShaftEntityLayout3dVisual(int shaftId, LayoutHelper helper) : base(shaftId, helper)
    {

    }

    public void SetExisting(ObjectId solidId)
    {
        Solid3d = solidId;
    }

    public override void DeleteFromDrawing()
    {
        if (!IsDrawn)
            return;

        Helper.Doc.Erase(Solid3d); // self erasing
        Solid3d = ObjectId.Null;
    }

    public override void Refresh(SewageElements.Shaft sh)
    {
        var doc = Helper.Doc;

        using var tr = doc.StartTransaction();

        Solid3d solid;
        // An existing solid is opened for write and reshaped in place, so its id and XData
        // persist. Only a newly created solid gets XData, written inside this transaction.
        if (IsDrawn)
            solid = tr.GetObjectWrite<Solid3d>(Solid3d);
        else
        {
            solid = tr.CreateEntity<Solid3d>(Helper.LayerName);
            Solid3d = solid.ObjectId;
            Helper.XData.SaveData(tr, solid, new NetworkEntityData(Helper.NetworkId, sh.Id));
        }

        // A diameter below 0.001, such as 0, is replaced by 0.1, so the cylinder sweep never gets
        // a zero diameter.
        var shaftDiameter = sh.Diameter < 0.001 ? 0.1 : sh.Diameter;
        List<MyUtilities.Geometry.Point3d> points = new() { sh.CenterSMP, sh.CenterDMP };
        CreateShaftWithCone(solid, CADGraphicsConverter.ToCADPoint(sh.CenterSMP), CADGraphicsConverter.ToCADPoint(sh.CenterDMP), shaftDiameter, sh.DiameterCover, sh.ConeDepth, sh.TotalDepth);

        solid.Color = Helper.GetColor(sh);

        tr.Commit();
    }

    private void CreateShaftWithCone(Solid3d solid3d, Point3d smp, Point3d dmp, double bottomDiameter, double topDiameter, double coneHeight, double totalDepth)
    {
        using var tr = Helper.Doc.StartTransaction();

        // Define the down vector relative to SMP
        var downVector = new Vector3d(0, 0, totalDepth); // Down vector for SMP
        // The cone starts where the depth vector, shortened by coneHeight along its own direction,
        // ends. Example: totalDepth 3 with coneHeight 0.6 gives (0,0,2.4), and totalDepth -3 gives
        // (0,0,-2.4).
        var coneTopOffset = downVector.Add(downVector.GetNormal().Negate() * coneHeight); // To define plane

        // Calculate the position of the cone's top (relative to SMP)
        var coneTop = smp.Add(coneTopOffset);

        // Define the centerline for the base cylinder (cylinder goes down the shaft)
        var centerPoints = new List<MyUtilities.Geometry.Point3d>
    {
        CADGraphicsConverter.FromCADPoint(smp),     // SMP (shaft cylinder base)
        CADGraphicsConverter.FromCADPoint(coneTop)  // Bottom of the cylinder/cone base
    };

        // Create the base shaft using CylinderAlongPath
        bottomDiameter = Math.Round(bottomDiameter, 3);
        // Both diameters are rounded to three decimals, for example 0.12345 becomes 0.123, before
        // they reach the cylinder and the cone.
        topDiameter = Math.Round(topDiameter, 3);

        var baseShaft = CADSolid3dHelper.CreateCylinderAlongPath(tr, centerPoints, bottomDiameter, solid3d);

        // Create the cutting cone using CreateEccentricCutCone
        var cuttingCone = CADSolid3dHelper.CreateEccentricCutCone(tr, coneTop, smp.Add(downVector), bottomDiameter, topDiameter);

        // Perform the Boolean subtraction
        try
        {
            // The cone runs from coneTop to SMP plus the full depth vector, tapering from
            // bottomDiameter to topDiameter. If the subtraction throws, the error is logged to the
            // trace source and to debug output, and the transaction is still committed.
            baseShaft.BooleanOperation(BooleanOperationType.BoolSubtract, cuttingCone);
        }
        catch (Exception ex)
        {
            var msg = "Visual3d Shaft: failed creating Cone";
            MyLog.MyTraceSource.Error(msg);
            System.Diagnostics.Debug.WriteLine(msg);
        }


        // Save the changes to the drawing
        tr.Commit();
    }

    /// <summary>
    /// Recolors only, and returns at once when nothing is drawn.
    /// </summary>
    public override void RefreshColors(SewageElements.Shaft s)
    {
        if (!IsDrawn)
            return;

        using var tr = Helper.Doc.StartTransaction();
        var solid = tr.GetObjectWrite<Solid3d>(Solid3d);
        solid.Color = Helper.GetColor(s);

        tr.Commit();
    }

    public override ElementEntities GetEntities(int id)
    {
        var entitiess = new ElementEntities();

        if (IsDrawn)
        {
            entitiess.Entities.Add(Solid3d);
        }

        return entitiess;
    }
}
