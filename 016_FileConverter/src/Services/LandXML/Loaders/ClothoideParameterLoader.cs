/*
 * Reads the clothoid parameters of a LandXML spiral element from its attributes. It reads the two
 * end radii, where "INF" marks a tangent end, then the length, the constant A and theta. The order
 * of the calls is required, because the constant falls back to a value computed from the radii and
 * the length already loaded.
 */
using System.Xml.Linq;
using FileConverter.Axis.Models;
using FileConverter.Services.Formats;

namespace FileConverter.Services.LandXML.Loaders;

internal class ClothoideParameterLoader
{
    public static ClothoideParameters Load(XmlWrapper xml, XElement el)
    {
        var result = new ClothoideParameters();
        LoadRadius(xml, el, result);
        LoadLength(xml, el, result);
        LoadConstant(xml, el, result);
        LoadTheta(xml, el, result);
        return result;
    }

    

    private static void LoadRadius(XmlWrapper xml, XElement el,  ClothoideParameters parameters)
    {
        var rStart = 0.0;
        var rEnd = 0.0;
        var isStartInfinity = false;
        var isEndInfinity = false;
        var attr = xml.GetAttribute(el, "radiusStart");
        // The exact text "INF" sets the infinity flag and leaves the radius at 0. Any other text
        // is parsed as a number.
        if (attr != "INF") rStart = xml.GetAttributeAsDouble(el, "radiusStart");
        else isStartInfinity = true;
        
        attr = xml.GetAttribute(el, "radiusEnd");
        if (attr != "INF") rEnd = xml.GetAttributeAsDouble(el, "radiusEnd");
        else isEndInfinity = true;

        // A radius that parses to positive infinity counts as infinite here, even though its
        // infinity flag stays false.
        if ((isStartInfinity || rStart == double.PositiveInfinity) && (isEndInfinity || rEnd == double.PositiveInfinity))
        {
            // With both ends infinite the curvature does not change along the spiral, and the
            // fallback formula for A would divide by zero.
            throw new NotSupportedException("Both radius can't be INF");
        }
        
        parameters.SetStartRadius(rStart, isStartInfinity);
        parameters.SetEndRadius(rEnd, isEndInfinity);
    }

    private static void LoadLength(XmlWrapper xml, XElement el, ClothoideParameters p)
    {
        var value = xml.GetAttributeAsDouble(el, "length");
        p.L = value;
    }

    private static void LoadConstant(XmlWrapper xml, XElement el, ClothoideParameters p)
    {
        // The constant is optional; without it A follows from the length and the end curvatures,
        // A² = L / |1/R2 - 1/R1|, with an INF radius as zero curvature.
        if (el.Attribute("constant") == null)
        {
            var k1 = p.IsStartRadiusInfinity ? 0 : 1 / p.StartRadius;
            var k2 = p.IsEndRadiusInfiniti ? 0 : 1 / p.EndRadius;
            // For L=100, an INF start radius and an end radius of 500, the curvatures are 0 and
            // 0.002, so A = √(100/0.002) ≈ 223.6.
            p.A = Math.Sqrt(p.L / Math.Abs(k2 - k1));
            return;
        }
        var value = xml.GetAttributeAsDouble(el, "constant");
        p.A = value;
    }

    private static void LoadTheta(XmlWrapper xml, XElement el, ClothoideParameters p)
    {
        var value = xml.GetAttributeAsDouble(el, "theta");
        p.Theta = value;
    }
}
