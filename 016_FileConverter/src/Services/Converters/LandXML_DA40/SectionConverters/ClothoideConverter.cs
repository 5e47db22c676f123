/*
 * Converts clothoide sections between DA40 and LandXML. Toward LandXML it copies A and the length,
 * and it marks radii below 0.0001 as infinite. It places the PI at the intersection of the start
 * and end tangent lines and stores the absolute angle between those tangents as Theta. The reverse
 * direction copies only A, both radii and the rotation.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.DA40;
using FileConverter.Services.Converters.DA40.SectionConverters.Core;
using System;
using Teigha.Geometry;

namespace FileConverter.Services.Converters.LandXML_DA40.SectionConverters
{
    internal class ClothoideConverter : ConverterBase
    {
        public LandXMLSectionSpiral Convert(DA40Clothoide l)
        {
            var section = new LandXMLSectionSpiral();

            FillLandXML(l, section);

            section.ClothoideParameters.A = l.A;
            section.ClothoideParameters.L = l.Length;
            // A radius under 0.0001, including zero or any negative value, is flagged as infinite
            // while its number is still stored.
            section.ClothoideParameters.SetStartRadius(l.StartRadius, l.StartRadius < 0.0001);
            section.ClothoideParameters.SetEndRadius(l.EndRadius, l.EndRadius < 0.0001);
            section.Rotation = l.Rotation;

            Line2d lineA = new Line2d(section.StartPoint.To2d(), section.StartPoint.Add(section.StartDirection).To2d());
            Line2d lineB = new Line2d(section.EndPoint.To2d(), section.EndPoint.Add(section.EndDirection).To2d());

            var points = lineA.IntersectWith(lineB);
            // Parallel or coincident tangents give no single intersection, so the PI cannot be
            // placed and the conversion stops with a DA40Exception.
            if (points.Length != 1)
                throw new DA40Exception("Clothoide data is not valid! Start and End direction do not have intersection");

            section.PI = points[0].To3d();

            var theta = section.StartDirection.GetAngleTo(section.EndDirection);
            theta = Math.Abs(theta);
            section.ClothoideParameters.Theta = (theta);

            return section;
        }

        public DA40Clothoide Convert(LandXMLSectionSpiral s)
        {
            DA40Clothoide section = new DA40Clothoide();

            FillDA40(s, section);

            section.A = s.ClothoideParameters.A;
            section.StartRadius = s.ClothoideParameters.StartRadius;
            section.EndRadius = s.ClothoideParameters.EndRadius;
            section.Rotation = s.Rotation;

            return section;
        }
    }
}
