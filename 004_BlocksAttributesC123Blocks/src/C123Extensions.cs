using Teigha.DatabaseServices;

namespace BlocksAttributes
{
    /// <summary>Number of decimal places within which a value counts as zero.</summary>
    public enum Precision
    {
        Decimal1 = 1,
        Decimal2 = 2,
        Decimal3 = 3,
        Decimal6 = 6
    }

    public static class C123Extensions
    {
        public static ObjectId GetObjectId(this Database db, long handleValue) => db.GetObjectId(false, new Handle(handleValue), 0);

        /// <summary>The handle held by the n-th value of the buffer.</summary>
        public static Handle GetHandle(this ResultBuffer rb, int index)
        {
            var value = rb.AsArray()[index].Value;
            return value is Handle h ? h : new Handle(Convert.ToInt64(value.ToString(), 16));
        }

        public static bool IsZero(this double d, Precision precision) => Math.Abs(d) < Math.Pow(10, -(int)precision);
    }
}

namespace GeometryExtensions
{
    using Teigha.Geometry;

    public static class PolylineExtensions
    {
        /// <summary>A straight vertex without widths.</summary>
        public static void AddVertexAt(this Polyline pline, int index, Point2d point) => pline.AddVertexAt(index, point, 0, 0, 0);

        public static double DegToRad(this int degrees) => degrees * Math.PI / 180;
    }
}
