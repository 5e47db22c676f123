/*
 * Reads the main 3D polyline's vertices, plus an optional terrain polyline's vertices, and has one
 * path-type object auto-assign point types, fit the terrain and build the loaded points. While
 * that runs, each PointChanged value is passed to a TempMarker at the matching vertex. The marker
 * is disposed when ManuallyDeleteMarker is set or an exception escapes; otherwise it stays until
 * DeleteMarker is called.
 */
using System.Windows;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

public class AutoSelection : PointsSelection
{
    public IPointsRuleCheck RuleMgr { get; }

    /// <summary>
    /// loadMgr serves both as the base class's loadingMgr and as RuleMgr, so a single object
    /// receives the rule calls and the final ProcessPoints call.
    /// </summary>
    public AutoSelection(Document doc, ObjectId polyline3dId, IPathType loadMgr, ObjectId? terrainpl3dId = null) :
        base(doc, polyline3dId, loadMgr, terrainpl3dId)
    {
        RuleMgr = loadMgr;
    }

    public override IEnumerable<ILoadedPoints> GetPoints()
    {
        List<Point3d>? sourcePoints;
        List<Point3d>? terrainPoints = null;
        using(var tw = doc.StartTransaction())
        {
            var pl3d = tw.GetObjectRead<Polyline3d>(mainPoly3dId)!;
            sourcePoints = pl3d.GetPoints(tw).ToList();
            if(terrainPoly3dId!=ObjectId.Null)
            {
                pl3d = tw.GetObjectRead<Polyline3d>(terrainPoly3dId)!;
                terrainPoints = pl3d.GetPoints(tw).ToList();
            }
            tw.Commit();
        }

        IEnumerable<ILoadedPoints>? result = null;
        bool exceptionThrown = false;
        // e.Index is used as an index into sourcePoints, so the indices the rule object raises are
        // taken as vertex positions of the main polyline; a null NewValue leaves the marker
        // unchanged.
        Action<PointTypeChangedEventArgs> onPointChanged = e => { if (e.NewValue != null) mainPathMarker!.ApplyValue(e.Index, sourcePoints[e.Index], e.NewValue.Value); };

        try
        {
            mainPathMarker= new(doc, true);
            mainPathMarker.Initialize();
            // The subscription is in place before getPoints, so changes raised during assignment
            // reach the marker, which therefore has to exist first.
            RuleMgr.PointChanged += onPointChanged;
            result = getPoints(sourcePoints, terrainPoints);
        }
        catch(Exception)
        {
            exceptionThrown = true;
            throw;
        }
        finally
        {
            RuleMgr.PointChanged -= onPointChanged;
            if(ManuallyDeleteMarker || exceptionThrown)
            {
                mainPathMarker.Dispose();
                mainPathMarker = null;
            }
        }

        return result;
    }

    // The WPF message box in a method of its own, so that the selection runs where WPF is missing (Mono).
    private static void showTerrainNotUsed() => MessageBox.Show("Terrain points do not match main points (RAP, SMP2 or SMP)!\nTerrain is not used.");

    private IEnumerable<ILoadedPoints> getPoints(List<Point3d> points, List<Point3d>? terrainPoints=null)
    {
        RuleMgr.InitializePoints(points);

        RuleMgr.AutoAssign();

        if(terrainPoints != null)
        {
            // A false result shows a message and logs a warning, and processing then continues
            // without terrain.
            var terrainUsed = RuleMgr.TryUseTerrain(terrainPoints);
            if(!terrainUsed)
            {
                showTerrainNotUsed();
                MyLog.MyTraceSource.Warning("Provided terrain points do not fit main points.");
            }
        }

        var res = loadingMgr.ProcessPoints();

        return res;
    }
}
