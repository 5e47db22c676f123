/*
 * Represents one pipe as a single 3D solid whose id is kept in Solid3d, where ObjectId.Null means
 * nothing is drawn. Refresh erases any previous solid and, in one transaction, sweeps the pipe's
 * cross-section profile along its segment vertices. It unites the swept pieces, colors the result,
 * and after committing tags it in XData with the network and pipe ids. RefreshColors,
 * DeleteFromDrawing and GetEntities work on the stored id. Two static builders instead sweep a
 * cylinder along sampled centre points into a given solid.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.Sewage;
using MyUtilities.Geometry;
using BrameFen.CADModels.Layouts.Entities;
using SewageUtilities.Geometry;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = Teigha.Geometry.Vector3d;
using Brx = Bricscad;
using Matrix3d = Teigha.Geometry.Matrix3d;

namespace BrameFen.CADModels.Layouts.Layouts3dVisuals;

internal class PipeEntityLayout3dVisual : PipeEntity
{
    public ObjectId Solid3d { get; private set; }

    public bool IsDrawn => 
        Solid3d != ObjectId.Null;

    public PipeEntityLayout3dVisual(int pipeId, LayoutHelper helper) : 
        base(pipeId, helper)
    { }

    public void SetExisting(ObjectId solid3d) =>
        Solid3d = solid3d;

    public override void DeleteFromDrawing() 
    {
        if (!IsDrawn)
            return;

        Helper.Doc.Erase(Solid3d); // self erasing
        Solid3d = ObjectId.Null;
    }

    public override void Refresh(SewageElements.Pipe pipe)
    {
        using (var tr = Helper.Doc.StartTransaction())
        {
            Solid3d solid;

            // The old solid is erased in the same transaction that builds its replacement. Solid3d
            // is reset at once, so if the build throws, the entity reports not drawn.
            if (IsDrawn) // delete old
            {
                solid = tr.GetObjectWrite<Solid3d>(Solid3d);
                solid.Erase();
                Solid3d = ObjectId.Null;
            }

            solid = Draw3dPipeUsingHelix(pipe, tr);
            Solid3d = solid.ObjectId;

            solid.Color = Helper.GetColor(pipe);

            tr.Commit();
        }

        // XData is written after the commit, through the overload that takes the document, and
        // links the new solid id to this network and pipe.
        Helper.XData.SaveData(Helper.Doc, Solid3d, new NetworkEntityData(Helper.NetworkId, pipe.Id));
    }

    /// <summary>
    /// Samples arcs into points, lifts every point by the pipe radius, and sweeps a cylinder of the
    /// pipe diameter along that path into the given solid.
    /// </summary>
    private static void Draw3dPipeUsingInterpolation(SewageElements.Pipe pipe, TransactionWrapper tr, Solid3d solid)
    {
        List<Point3d> points = new();
        SewageElements.PipeSegment lastSegment = null;
        foreach (var segment in pipe.Segments)
        {
            if (segment.IsArc)
            {
                var interpolation = CADGraphicsConverter.ToCADPoint(segment.Start.GetAs2d()).Interpolate(CADGraphicsConverter.ToCADPoint(segment.End.GetAs2d()), segment.Bulge, segment.Start.Z, segment.End.Z, 0.1);
                // The last sample of each arc is dropped, because the next segment's start, or the
                // end added after the loop, supplies that point. The pipe must have at least one
                // segment, since lastSegment.End is read after the loop.
                points.AddRange(interpolation.Take(interpolation.Count() - 1));
            }
            else
                points.Add(CADGraphicsConverter.ToCADPoint(segment.Start));

            lastSegment = segment;
        }

        points.Add(CADGraphicsConverter.ToCADPoint(lastSegment.End));

        // only center points, adding the radius for start/end angles
        IEnumerable<MyUtilities.Geometry.Point3d> pipeCenterPath = points.Select(x => CADGraphicsConverter.FromCADPoint(x));
        MyUtilities.Geometry.Vector3d pipeBottom = CADGraphicsConverter.FromCADVector(new Vector3d(0, 0, pipe.Radius));
        // Example: a path point at z 10.00 on a pipe of radius 0.15 becomes z 10.15.
        pipeCenterPath = pipeCenterPath.Select(x => x.Add(pipeBottom)).ToList();

        CADSolid3dHelper.CreateCylinderAlongPath(tr, pipeCenterPath, pipe.Diameter, solid);

    }

    /// <summary>
    /// Collects the same lifted points as the interpolation builder, but passes 0.5 as the
    /// interpolation argument and sweeps along a spline instead of a path.
    /// </summary>
    private static void Draw3dPipeUsingSPline(SewageElements.Pipe pipe, TransactionWrapper tr, Solid3d solid)
    {
        List<Point3d> points = new();
        SewageElements.PipeSegment lastSegment = null;
        foreach (var segment in pipe.Segments)
        {
            if (segment.IsArc)
            {
                var interpolation = CADGraphicsConverter.ToCADPoint(segment.Start.GetAs2d()).Interpolate(CADGraphicsConverter.ToCADPoint(segment.End.GetAs2d()), segment.Bulge, segment.Start.Z, segment.End.Z, 0.5);
                points.AddRange(interpolation.Take(interpolation.Count() - 1));
            }
            else
                points.Add(CADGraphicsConverter.ToCADPoint(segment.Start));

            lastSegment = segment;
        }

        points.Add(CADGraphicsConverter.ToCADPoint(lastSegment.End));

        // only center points, adding the radius for start/end angles
        IEnumerable<MyUtilities.Geometry.Point3d> pipeCenterPath = points.Select(x => CADGraphicsConverter.FromCADPoint(x));
        MyUtilities.Geometry.Vector3d pipeBottom = CADGraphicsConverter.FromCADVector(new Vector3d(0, 0, pipe.Radius));
        pipeCenterPath = pipeCenterPath.Select(x => x.Add(pipeBottom)).ToList();

        CADSolid3dHelper.CreateCylinderAlongSpline(tr, pipeCenterPath, pipe.Diameter, solid);
    }

    private Solid3d Draw3dPipeUsingHelix(SewageElements.Pipe pipe, TransactionWrapper tr)
    {
        #region Creating profiles and converting the pipe to neccessary points

        // Each segment adds its start point with its bulge, and the closing vertex is the last
        // segment's end with bulge 0. A pipe with n segments therefore gives n+1 vertices and
        // needs at least one segment.
        List<Pipe3dVisualDrawer.PipeVertex> pts = new();
        SewageElements.PipeSegment lastSegment = null;
        foreach (var segment in pipe.Segments)
        {
            pts.Add(new Pipe3dVisualDrawer.PipeVertex(CADGraphicsConverter.ToCADPoint(segment.Start), segment.Bulge));
            lastSegment = segment;
        }
        pts.Add(new Pipe3dVisualDrawer.PipeVertex(CADGraphicsConverter.ToCADPoint(lastSegment.End), 0));

        var profile = pipe.Parameters.Profile;
        // A pipe whose profile is Other is drawn with the Circle profile.
        if (profile == CadPlugin.Sewage.Pipe3dProfiles.PipeProfile.Other)
            profile = CadPlugin.Sewage.Pipe3dProfiles.PipeProfile.Circle;

        var profileCreator = CadPlugin.Sewage.Pipe3dProfiles.Pipe3dProfileManager.GetProfile(profile);

        IEnumerable<Solid3d> solids;

        // create pipe complex lines
        using (ComplexSolidEntitiesCollection cc = new())
        {            
            // The profile creator fills the complex entity collection from the pipe parameters. A
            // false result stops the refresh with an exception before anything is swept. The
            // collection is disposed when the using block ends.
            if (!profileCreator.CreateEntityBase(pipe.Parameters, cc))
                throw new NullReferenceException("Complex entity creation failed!");

            solids = Pipe3dVisualDrawer.DrawPipeSegments(tr, pipe.Diameter, cc, pts.ToArray());
        }
        
        #endregion

        // A displacement by the zero vector is the identity transform, so TransformBy leaves the
        // solid where the vertices put it.
        Matrix3d matrix = Matrix3d.Displacement(new Vector3d(0, 0, 0)); // do not use pipe depth here!

        Solid3d result;
        bool joinEachLine3d = true;
        if (joinEachLine3d)
        {
            // joinEachLine3d is fixed to true, so the swept pieces are united here into the one
            // solid that Refresh stores.
            result = CADSolid3dHelper.UnionSolids(tr, true, solids.ToArray());
            result.TransformBy(matrix);
        }
        else
        {
            result = tr.CreateEntity<Solid3d>();
            foreach (var item in solids)
                item.TransformBy(matrix);
        }
        
        // Takes the helper's layer name as it is at draw time.
        result.Layer = Helper.LayerName;

        return result;
    }

    /// <summary>
    /// Recolors the existing solid only and leaves its geometry and XData as they are.
    /// </summary>
    public override void RefreshColors(SewageElements.Pipe pipe)
    {
        if (!IsDrawn)
            return;

        using var tr = Helper.Doc.StartTransaction();
        var solid = tr.GetObjectWrite<Solid3d>(Solid3d);
        solid.Color = Helper.GetColor(pipe);

        tr.Commit();
    }

    public override void UpdatePipeDrawMode(PipeDrawMode newMode, SewageElements.Pipe p)
    {
        Refresh(p);
    }

    /// <summary>
    /// Returns at most one id, the stored solid, and ignores the id argument.
    /// </summary>
    public override ElementEntities GetEntities(int id)
    {
        var entities = new ElementEntities();
        if (IsDrawn)
            entities.Entities.Add(Solid3d);
        return entities;
    }
}
