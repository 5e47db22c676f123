/*
 * Converts whole structures between the LandXML and DA40 models, axis by axis and section by
 * section. Each section is dispatched by its runtime type to the line, curve or clothoide
 * converter, and a section of any other type is skipped without error. LandXML to DA40 adds the
 * sections straight to the axis list. DA40 to LandXML creates each LandXMLAxis with the given
 * IndexManager and adds sections through AddSection. Axis name, number, length and stations are
 * copied, except that an axis coming from DA40 gets a name generated from its index.
 */
using FileConverter.Axis.Models;
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;
using FileConverter.Services.Converters.LandXML_DA40.SectionConverters;

namespace FileConverter.Services.Converters
{
    internal class DA40Converter
    {
        public DA40Structure LandXMlToDA40(LandXMLStructure landxml)
        {
            DA40Structure structure = new DA40Structure();

            foreach (var landxmlAxis in landxml.Axes)
            {
                DA40Axis axis = this.LandXMlToDA40(landxmlAxis);
                structure.Axes.Add(axis);
            }

            return structure;
        }

        public DA40Axis LandXMlToDA40(LandXMLAxis axis)
        {
            // AxisNumber becomes AxisIndex; the section list starts empty and is filled below in
            // source order.
            DA40Axis newAxis = new DA40Axis { AxisName = axis.AxisName, AxisIndex = axis.AxisNumber, Length = axis.Length, StationStart = axis.StationStart, StationEnd = axis.StationEnd };

            var lineConvrA = new LineConverter();
            var curveConvrA = new CurveConverter();
            var clothoideConvrA = new ClothoideConverter();

            foreach (var section in axis.Sections)
            {
                if (section is LandXMLSectionLine line)
                {
                    var da40Line = lineConvrA.Convert(line);
                    newAxis.Sections.Add(da40Line);
                }

                if (section is LandXMLSectionCurve curve)
                {
                    var da40Curve = curveConvrA.Convert(curve);
                    newAxis.Sections.Add(da40Curve);
                }

                if (section is LandXMLSectionSpiral clothoide)
                {
                    var da40Clothoide = clothoideConvrA.Convert(clothoide);
                    newAxis.Sections.Add(da40Clothoide);
                }
            }

            return newAxis;
        }

        public LandXMLStructure DA40ToLandXML(DA40Structure da40, IndexManager indexManager)
        {
            LandXMLStructure landXMLStructure = new LandXMLStructure("");

            foreach (var da40Axis in da40.Axes)
            {
                // The axis name is built from the DA40 index; for example, index 3 gives "From
                // DA40 - 3".
                LandXMLAxis axis = new LandXMLAxis(indexManager)
                {
                    AxisName = $"From DA40 - {da40Axis.AxisIndex}",
                    AxisNumber = da40Axis.AxisIndex,
                    Length = da40Axis.Length,
                    StationStart = da40Axis.StationStart,
                    StationEnd = da40Axis.StationEnd
                };
                // The axis is added to the structure before its sections are converted, so the
                // structure already holds it if a converter throws, such as the clothoide
                // converter when the start and end tangents do not meet.
                landXMLStructure.Axes.Add(axis);

                // New converter instances are made for each axis; they have no fields, so reusing
                // them would give the same results.
                var lineConvr = new LineConverter();
                var curveConvr = new CurveConverter();
                var clothoideConvr = new ClothoideConverter();

                foreach (var section in da40Axis.Sections)
                {
                    if (section is DA40Line line)
                    {
                        LandXMLSectionLine landXMLLine = lineConvr.Convert(line);
                        axis.AddSection(landXMLLine);
                    }

                    if (section is DA40Curve curve)
                    {
                        LandXMLSectionCurve landXMLCurve = curveConvr.Convert(curve);
                        axis.AddSection(landXMLCurve);
                    }

                    if (section is DA40Clothoide clotoide)
                    {
                        LandXMLSectionSpiral landXMLSpiral = clothoideConvr.Convert(clotoide);
                        axis.AddSection(landXMLSpiral);
                    }
                }
            }

            return landXMLStructure;
        }
    }
}
