/*
 * Writes a LandXMLStructure to a LandXML file. Under a new root it adds an Alignments element and
 * one Alignment per axis, each with a CoordGeom child holding the sections. When an axis has
 * profiles, it also gets a Profile/ProfAlign child holding them. Numbers are written through
 * ToStringInvariant(9), and the tree is saved only after every axis is written.
 */
using FileConverter.Loaders.LandXML;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Models.LandXML.Profiles;
using FileConverter.Services.LandXML.Loaders;
using System;
using System.Linq;
using System.Xml.Linq;

namespace FileConverter.Services.Formats
{
    internal class LandXMLExport
    {
        public void SaveToFile(LandXMLStructure landxml, string fileName)
        {
            XmlWrapper xml = new XmlWrapper();

            // One writer per section kind; each section goes to the first writer whose SectionType
            // matches its own.
            ExportBase[] sectionExporters = new ExportBase[]
            {
                new LineExport(),
                new CurveExport(),
                new SpiralExport(),
            };

            var axesEl = xml.AddChild(xml.Root, "Alignments");

            foreach (var axis in landxml.Axes)
            {
                XElement axisEl = xml.AddChild(axesEl, "Alignment");
                var geomEl = xml.AddChild(axisEl, "CoordGeom");

                xml.AddAttribute(axisEl, "name", axis.AxisName);
                xml.AddAttribute(geomEl, "name", axis.AxisName);
                xml.AddAttribute(axisEl, "length", axis.Length.ToStringInvariant(9));
                xml.AddAttribute(axisEl, "staStart", axis.StationStart.ToStringInvariant(9));
                // The axis number goes only into the free-text "desc" attribute, for example
                // "Index: 3".
                xml.AddAttribute(axisEl, "desc", $"Index: {axis.AxisNumber}");

                if (axis.Profiles.Profiles.Count > 0)
                {
                    var profileEl = xml.AddChild(axisEl, "Profile");
                    var pvisEl = xml.AddChild(profileEl, "ProfAlign");

                    foreach (var p in axis.Profiles.Profiles)
                    {
                        string name;

                        // Unknown profile types are written as "PVI".
                        switch (p.Profile)
                        {
                            case LandXMLProfileType.PVI:
                                name = "PVI";
                                break;
                            case LandXMLProfileType.CircCurve:
                                name = "CircCurve";
                                break;
                            case LandXMLProfileType.ParaCurve:
                                name = "ParaCurve";
                                break;
                            default:
                                name = "PVI";
                                break;
                        }

                        // The element text is the station, one space, then the height.
                        var value = p.Station.ToStringInvariant(9) + " " + p.Height.ToStringInvariant(9);

                        var pEl = xml.AddChild(pvisEl, name, value);

                        // Circular curves also carry radius and length, parabolic curves carry
                        // only length, and PVI elements get no attributes.
                        if (p.Profile == LandXMLProfileType.CircCurve)
                        {
                            xml.AddAttribute(pEl, "radius", p.Radius);
                            xml.AddAttribute(pEl, "length", p.Length);
                        }

                        if (p.Profile == LandXMLProfileType.ParaCurve)
                        {
                            xml.AddAttribute(pEl, "length", p.Length);
                        }
                    }
                }

                foreach (var section in axis.Sections)
                {
                    var exp = sectionExporters.FirstOrDefault(x => x.SectionType == section.SectionType);

                    // A section with no matching writer is left out of the file, and only a debug
                    // message records it.
                    if (exp == null)
                    {
                        System.Diagnostics.Debug.WriteLine("Exporter not found");
                        continue;
                    }

                    exp.SaveSection(xml, section, geomEl);
                }
            }

            // save
            xml.Root.Save(fileName);
        }
    }
}
