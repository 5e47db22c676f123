/*
 * Holds four 3D points: the start shaft centre, pipe outlet, pipe inlet and end shaft centre.
 */
using CadPlugin.Common;
using Teigha.Geometry;

namespace SewageCommands.CreatePipe
{
    internal class PipePoints
    {
        internal Point3d StartShaftCenter { get; set; }
        internal Point3d PipeOut { get; set; }
        internal Point3d PipeIn { get; set; }
        internal Point3d EndShaftCenter { get; set; }
    }
}
