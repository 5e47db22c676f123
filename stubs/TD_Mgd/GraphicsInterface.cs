// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.GraphicsInterface): drawables and the world draw
// context. The stand-in has no screen: a draw records what was drawn.
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.GraphicsInterface
{
    public abstract class Drawable : RXObject
    {
        public virtual ObjectId Id => ObjectId.Null;
        public virtual bool IsPersistent => !Id.IsNull;
    }

    /// <summary>A text style for measuring texts; LoadStyleRec gives the style flags (none here).</summary>
    public class TextStyle
    {
        public string FileName { get; set; }
        public string BigFontFileName { get; set; }
        public double TextSize { get; set; }
        public double ObliquingAngle { get; set; }
        public double XScale { get; set; } = 1;
        public byte LoadStyleRec => 0;
    }

    public class WorldGeometry
    {
        readonly Stack<Matrix3d> transforms = new Stack<Matrix3d>();
        /// <summary>What was drawn, each with the model transform in force.</summary>
        public List<KeyValuePair<Drawable, Matrix3d>> Drawn { get; } = new List<KeyValuePair<Drawable, Matrix3d>>();
        public Matrix3d ModelTransform => transforms.Count == 0 ? Matrix3d.Identity : transforms.Peek();
        public bool Draw(Drawable d) { Drawn.Add(new KeyValuePair<Drawable, Matrix3d>(d, ModelTransform)); return true; }
        public bool PushModelTransform(Matrix3d m) { transforms.Push(ModelTransform * m); return true; }
        public bool PushModelTransform(Vector3d normal) => PushModelTransform(Matrix3d.PlaneToWorld(normal));
        public bool PopModelTransform() { if (transforms.Count > 0) transforms.Pop(); return true; }
        public bool Polyline(Point3dCollection points, Vector3d normal, System.IntPtr subEntityMarker) => true;
        public bool Polygon(Point3dCollection points) => true;
        public bool Circle(Point3d center, double radius, Vector3d normal) => true;
        public bool WorldLine(Point3d start, Point3d end) => true;
        public bool Text(Point3d position, Vector3d normal, Vector3d direction, double height, double width, double oblique, string message) => true;
    }

    public class SubEntityTraits
    {
        public short Color { get; set; }
        public Teigha.Colors.EntityColor TrueColor { get; set; }
        public ObjectId Layer { get; set; }
        public LineWeight LineWeight { get; set; }
    }

    public class WorldDraw
    {
        public WorldGeometry Geometry { get; } = new WorldGeometry();
        public SubEntityTraits SubEntityTraits { get; } = new SubEntityTraits();
        public bool RegenAbort => false;
    }

    public class ViewportDraw : WorldDraw { }
}

namespace Teigha.BoundaryRepresentation
{
    /// <summary>Stand-in for the BricsCAD .NET API: boundary representation of solids (not modelled).</summary>
    public enum ElementType { Face = 1, Edge = 2, Vertex = 3 }
}

namespace Teigha.ApplicationServices
{
    /// <summary>Stand-in for the BricsCAD .NET API: the platform-level application services namespace.</summary>
    public static class PlatformInfo { public static string Name => "CadHost stand-in"; }
}

namespace Teigha.DatabaseServices.Filters
{
    /// <summary>Stand-in for the BricsCAD .NET API: the namespace of spatial/layer filters (imported by callers, none used).</summary>
    internal static class FiltersNamespace { }
}
