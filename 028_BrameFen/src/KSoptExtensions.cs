/*
 * Declares the public class KSoptExtensions with no members; the using directives bring in the CAD
 * database, geometry and network namespaces.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using BricscadApp = Bricscad.ApplicationServices.Application;
using BricscadDb = Teigha.DatabaseServices;
using BrameFen.Networks;
using BrameFen.CADModels;

namespace BrameFen
{
    public class KSoptExtensions
    {
    }
}
