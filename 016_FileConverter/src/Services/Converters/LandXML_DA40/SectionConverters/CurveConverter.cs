/*
 * Converts circular curve sections between DA40, which stores a radius, and LandXML, which stores
 * a diameter and a centre. Toward LandXML the centre is placed one radius from StartPoint, along
 * the start direction turned toward the inside of the curve.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.DA40;
using FileConverter.Services.Converters.DA40.SectionConverters.Core;
using System;
using Teigha.Geometry;

namespace FileConverter.Services.Converters.LandXML_DA40.SectionConverters
{
    internal class CurveConverter : ConverterBase
    {
        public LandXMLSectionCurve Convert(DA40Curve l)
        {
            LandXMLSectionCurve section = new LandXMLSectionCurve();

            FillLandXML(l, section);

            section.Diameter = l.Radius * 2;
            section.Rotation = l.Rotation;

            // Clockwise turns the start tangent by -90 degrees toward the centre, counter-clockwise
            // by +90.
            double rotation = section.Rotation == Models.LandXML.Rotation.Clockwise ? -90 : 90;
            Vector3d centerDirection = CADGraphicsConverter.ToCADVector(CADGraphicsConverter.FromCADVector(section.StartDirection).Rotate(MyUtilities.Geometry.Vector3d.ZAxis, rotation)).GetNormal();

            // For example, start (0,0), direction (1,0), counter-clockwise and radius 50 turn the
            // direction to (0,1), which puts the centre at (0,50).
            section.Center = section.StartPoint.Add(centerDirection * l.Radius);

            return section;
        }

        public DA40Curve Convert(LandXMLSectionCurve s)
        {
            DA40Curve section = new DA40Curve();

            FillDA40(s, section);

            section.Radius = s.Diameter / 2;
            section.Rotation = s.Rotation;

            return section;
        }
    }
}
