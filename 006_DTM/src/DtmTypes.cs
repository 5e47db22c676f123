using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace DTM
{
    /// <summary>How a DTM is drawn. The values are stored in drawings ("NN|..."): keep them.</summary>
    public enum DrawType
    {
        None = 0,
        Lines = 1,
        Faces = 2,
        PolyFaceMesh = 3,
        SubDMesh = 4,
        ConvexHull = 5,
        Grid = 6,
        Isolines = 7
    }

    /// <summary>The operation chosen in the DTM dialog and run by MyCommands.CommandDtm.</summary>
    public enum DtmOperation
    {
        None,
        DelaunayTriangulation,
        Draw,
        Drape,
        FlipEdge,
        ExportXml,
        ImportXml,
        CreateSlope,
        MarkLine,
        MarkIsolinePoint,
        DtmIntersection,
        CalculateMass,
        PointNumbering,
        FaceNumbering,
        ImportReb,
        ExportReb,
        ExportReadable,
        TriangleSideLengthMark,
        TriangleAreaMark,
        TriangleSlopeMarkText,
        TriangleSlopeMarkColor,
        TriangleMiddleHeightMark
    }

    /// <summary>The labelling chosen in the mark dialog.</summary>
    public enum MarkDialogOperation
    {
        None,
        PointNumbering,
        FaceNumbering,
        MarkPoint,
        MarkLine,
        TriangleSideLength,
        TriangleArea,
        TriangleSlopeText,
        TriangleSlopeColor,
        TriangleMiddleHeight
    }

    /// <summary>One line of the DTM list.</summary>
    public class DtmObjectInfo
    {
        public string Name { get; set; }
        public int NumberOfVertices { get; set; }
        public int NumberOfTriangles { get; set; }
    }

    /// <summary>Colours of the mass report drawn in the drawing.</summary>
    public static class DTMColors
    {
        public static Color Entity => Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public static Color Text => Color.FromColorIndex(ColorMethod.ByLayer, 256);
    }

    public static class DtmExtensions
    {
        /// <summary>Measured points come as named blocks; anonymous blocks (names "*...": hatches, dimensions, groups) are not points.</summary>
        public static bool IsValidName(this BlockReference blockReference) =>
            !string.IsNullOrEmpty(blockReference.Name) && !blockReference.Name.StartsWith("*");

        public static Point3d ToPoint3d_Em(this TriangleNet.Data.Vertex vertex) => new Point3d(vertex.X, vertex.Y, vertex.Z);

        public static TriangleDtm ToTriangleDtm_Em(this TriangleNet.Data.Triangle triangle) => new TriangleDtm(triangle.P0, triangle.P1, triangle.P2);
    }
}

namespace DTM.DTM.CreateDTM
{
    /// <summary>Which of the two terrains a created DTM follows (top or bottom), and by its higher or lower points.</summary>
    public enum AlignmentPosition
    {
        TopMax,
        TopMin,
        BottomMax,
        BottomMin
    }
}

namespace DTM.DTM.Save
{
    /// <summary>ASCII export columns; the declaration order is the default column order.</summary>
    public enum ASCIIColumns
    {
        ColumnX,
        ColumnY,
        ColumnZ,
        Name
    }

    public enum ASCIIExportFormat
    {
        XYZ,
        CSV
    }
}

namespace DTM.Save
{
    /// <summary>Line kind of REB record 49, written as its digit (the reader takes '1' as boundary).</summary>
    public enum DA49LineType
    {
        Breakline = 0,
        Boundary = 1
    }
}

namespace DTM.Calculations
{
    /// <summary>A slope: Value = |Δz| / plan length, ValuePercent the same in %.</summary>
    public class Slope
    {
        public Slope(double value) { Value = value; }
        public double Value { get; }
        public double ValuePercent => Value * 100;
    }

    public static class SlopeCalculation
    {
        public static Slope Calculate(Point3d p1, Point3d p2)
        {
            double length = new Point2d(p1.X, p1.Y).GetDistanceTo(new Point2d(p2.X, p2.Y));
            return new Slope(length == 0 ? 0 : System.Math.Abs(p2.Z - p1.Z) / length);
        }
    }
}
