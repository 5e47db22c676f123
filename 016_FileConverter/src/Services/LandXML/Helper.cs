/*
 * Static helpers for LandXML text. They parse numbers with a comma or period, compare values
 * within one millimetre, and read and write points whose text lists Y before X.
 */
using System.Xml.Linq;
using Teigha.Geometry;

namespace FileConverter.Services.LandXML;

internal class Helper
{
    public static double ParseDoubleInvariant(string s)
    {
        // Replacing the comma lets "12,5" parse as 12.5 under the invariant culture.
        var str = s.Replace(',', '.');
        var result = str.ParseInvariantDouble();
        return result;
    }

    public static bool AreEqual(double d1, double d2)
    {
        var delta = 1E-3;//1mm
        // The tolerance is 1E-3, so 10.0004 and 10.0 are equal while 10.002 and 10.0 are not.
        var result = Math.Abs(d1 - d2) < delta;
        return result;
    }
    
    public static Point3d? LoadPointInvariant(string s)
    {
        if (string.IsNullOrEmpty(s)) {
            return null;
        }
        var items = s
            .Trim()
            .Split(' ');
        items = items
            .Where(t => !string.IsNullOrEmpty(t)).ToArray();
        var doubles = items
            .Select(t => t.Replace(",", "."))
            .Select(t => t.ParseInvariantDouble())
            .ToArray();
        var y = doubles[1];
        var x = doubles[0];
        var z = doubles.Length > 2 ? doubles[2] : 0;
        // The first number in the text becomes Y and the second X, so "5 3" gives X=3, Y=5. A
        // missing third value gives Z=0.
        return new Point3d(y, x, z);
    }
    
    public static string PointToString(Point3d p)
    {
        var xStr = p.X.ToStringInvariant();
        var yStr = p.Y.ToStringInvariant();
        var zStr = p.Z.ToStringInvariant();
        // Writing Y, X, Z mirrors LoadPointInvariant, so a written point reads back unchanged.
        var result = string.Join(" ", yStr, xStr, zStr);

        return result;
    }
}
