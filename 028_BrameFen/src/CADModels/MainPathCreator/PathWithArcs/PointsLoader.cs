/*
 * Checks that an id is set and refers to a Polyline3d, throwing ArgumentNullException or
 * ArgumentException otherwise, inside a committed read transaction, and returns a new list of
 * loaded points.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs;

internal class PointsLoader
{
    public IEnumerable<ILoadedPoints> LoadPoints(Document doc, ObjectId polyline3d, PointsSelection selectionMgr)
    {
        if (polyline3d.IsNull) throw new ArgumentNullException();

        List<ILoadedPoints> result= new();

        using (var tw = doc!.StartTransaction())
        {
            var pl3d = tw.GetObjectRead<Polyline3d>(polyline3d);
            if (pl3d == null) throw new ArgumentException("Provided object is not Polyline3d!");

            tw.Commit();
        }

        return result;
    }
}
