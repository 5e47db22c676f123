/*
 * Reads a LandXML "Spiral" element into a spiral section. After the common data, it loads the PI
 * point and the clothoid parameters. Both end directions are derived from the PI: start to PI for
 * the start tangent and PI to end for the end tangent. The end station is taken as the start
 * station plus the clothoid length.
 */
using System.Xml.Linq;
using Teigha.Geometry;
using FileConverter.Axis.Format.LandXML.Models;
using FileConverter.Axis.Models;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Services.Formats;

namespace FileConverter.Services.LandXML.Loaders;

internal class SpiralImport : ImportBase
{
    public override string LocalName => "Spiral";

    public override LandXMLSection LoadSection(XmlWrapper xml, XElement el)
    {
        // Counter is inherited from ImportBase and is increased once for each spiral loaded.
        ++Counter;
        var section = new LandXMLSectionSpiral();
        LoadInternal(xml, el, section, false);

        // The PI child must be present, because .Value is taken without a check.
        var pi = xml.LoadPointYXZ(el, "PI").Value;

        var parameters = ClothoideParameterLoader.Load(xml, el);
        
        var dir = GetDirection(xml, el);
        
        LoadDirectionFromPI(section.StartPoint, section.EndPoint, pi, out var directionStart, out var directionEnd);

        // Each angle becomes a unit vector, so π/2 gives (0, 1).
        var vectorDirStart = new Vector2d(Math.Cos(directionStart), Math.Sin(directionStart));
        var vectorDirEnd = new Vector2d(Math.Cos(directionEnd), Math.Sin(directionEnd));
        
        section.Length = parameters.L;
        // The end station is computed rather than read, so a start of 100 and L=50 give 150.
        section.StationEnd = section.StationStart + parameters.L;
        section.PI = pi;
        section.ClothoideParameters = parameters;
        section.StartDirection = vectorDirStart.To3d();
        section.EndDirection = vectorDirEnd.To3d();
        section.Rotation = dir;

        return section;
    }

    private static void LoadDirectionFromAtt(XmlWrapper xml, XElement el, out double dirStart, out double dirEnd)
    {
        dirStart = xml.GetAttributeAsDouble(el, "dirStart");
        dirEnd = xml.GetAttributeAsDouble(el, "dirEnd");
    }
    
    private static void LoadDirectionFromPI(Point3d start, Point3d end, Point3d intersection, out double dirStart, out double dirEnd)
    {
        //направления считаются от оси OX
        //против часовой стрелки
        var vectorStart = start.GetVectorTo(intersection);
        var vectorEnd = intersection.GetVectorTo(end);

        dirStart = Vector3d.XAxis.FromCADVector().GetAngleRadXY(vectorStart.FromCADVector());
        // Both angles are measured from the same X axis, so they can be compared directly to get
        // the total deflection.
        dirEnd = Vector3d.XAxis.FromCADVector().GetAngleRadXY(vectorEnd.FromCADVector());
    }
}
