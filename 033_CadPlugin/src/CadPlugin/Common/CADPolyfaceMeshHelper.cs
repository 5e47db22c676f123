/*
 * Splits a polyface mesh into its individual faces by exploding its geometry into a temporary
 * collection and keeping only the Face objects; all other exploded objects are dropped. The
 * results are gathered into a list, so the explode runs once per call.
 */
using System.Collections.Generic;

using Bricscad.ApplicationServices;

using Teigha.DatabaseServices;

using Exception = System.Exception;
using MethodAccessException = System.MethodAccessException;

namespace CadPlugin.Common;

public static class CADPolyfaceMeshHelper
{
    public static IEnumerable<Face> GetFaces(this PolyFaceMesh mesh, Transaction tr)
    {
        List<Face> result = new();
        DBObjectCollection explodedCollection = new();
        mesh.ExplodeGeometry(explodedCollection);
        foreach (DBObject obj in explodedCollection)
        {
            if (obj is Face face)
                result.Add(face);
        }

        return result;
    }
}
