/*
 * Reads a LandXML file into a LandXMLStructure. Each Alignment under Alignments becomes an axis
 * numbered from 1. Its CoordGeom children become sections through the matching reader, and its
 * ProfAlign children become profiles. After the profiles load, the radii of parabolic profile
 * curves are worked out from their neighbours, and diagnostic drawings of them are added to the
 * active CAD document.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using FileConverter.Helpers;
using FileConverter.Loaders.LandXML;
using FileConverter.Loaders.LandXML.Core;
using FileConverter.Models.LandXML;
using FileConverter.Models.LandXML.Profiles;
using FileConverter.Services.LandXML.Loaders;
using FileConverter.Services.LandXML.ProfileLoaders;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using DBTransaction = global::TransactionWrapper;

namespace FileConverter.Services.Formats
{
    internal class LandXMLLoader
    {
        /// <summary>
        /// Filled by LoadFromFile and read by LoadSections, so the static section methods rely on
        /// LoadFromFile having run first. Each call replaces the list with fresh readers whose
        /// Counters start at zero.
        /// </summary>
        static List<ImportBase> loaders;

        public LandXMLStructure LoadFromFile(string filePath, IndexManager indexManager)
        {
            loaders = new List<ImportBase>()
            {
                new LineImport(),
                new CurveImport(),
                new SpiralImport(),
            };

            LandXMLStructure landxml = new LandXMLStructure(Path.GetFileName(filePath));

            XmlWrapper xml = new XmlWrapper(filePath);

            // Finds every Alignment element under the root's Alignments elements, with names
            // qualified by the file's default namespace.
            var axesEl = xml.GetFirstChildren("Alignments", "Alignment");

            for (int i = 0; i < axesEl.Count; i++)
            {
                var axisEl = axesEl[i];
                // LandXML indexing start from 1 (0 is None/selectAll)
                var axis = new LandXMLAxis(indexManager);

                landxml.Axes.Add(axis);

                axis.AxisNumber = i + 1;
                // A missing name attribute throws here, as does a missing length attribute on the
                // next line.
                axis.AxisName = axisEl.Attribute("name").Value;
                axis.Length = xml.GetAttributeAsDouble(axisEl, "length");

                LoadSections(xml, axisEl, axis);
                LoadProfiles(xml, axisEl, axis);
            }

            return landxml;
        }

        private static void LoadSections(XmlWrapper xml, XElement axisEl, LandXMLAxis axis)
        {
            // Only the first CoordGeom is read; an alignment without one throws from First().
            var alignmentsEl = xml.GetFirstChildren(axisEl, "CoordGeom").First().Elements().ToList();

            for (int i = 0; i < alignmentsEl.Count; i++)
            {
                var childEl = alignmentsEl[i];

                // Every reader is tried on each child, and children are added in file order. Since
                // the readers' local names differ, at most one loads a given child, and a child
                // matching none adds no section.
                foreach (var loader in loaders)
                {
                    if (loader.IsLocalNameMatch(childEl) == false)
                    {
                        System.Diagnostics.Debug.WriteLine($"No loader found for ({childEl.Name})");
                        continue;
                    }

                    // 1. LOAD SECTION
                    var section = loader.LoadSection(xml, childEl);
                    // 2. INSERT SECTION
                    axis.AddSection(section);
                }
            }
        }

        private static void LoadProfiles(XmlWrapper xml, XElement axisEl, LandXMLAxis axis)
        {
            // If there is no ProfAlign under Profile, the axis gets no profiles and the
            // parabolic-curve pass is skipped.
            var profilesEl = xml.GetFirstChildren(axisEl, "Profile", "ProfAlign");

            if (profilesEl == null || profilesEl.Count == 0)
                return;

            var profiles = profilesEl.First().Elements().ToList();

            ProfileImport loader = new ProfileImport();

            for (int i = 0; i < profiles.Count; i++)
            {
                var childEl = profiles[i];
                var profile = loader.Load(xml, childEl);

                // Elements that ProfileImport can't read come back null and are skipped.
                if (profile == null)
                {
                    System.Diagnostics.Debug.WriteLine($"No loader found for Profile (" + childEl.Name.LocalName + ")");
                    continue;
                }

                axis.Profiles.AddProfile(profile);
            }

            CalculateParaCurveRadius(axis.Profiles.Profiles);
        }

        /// <summary>
        /// A ParaCurve's radius is computed from the previous and next profile entries, so each
        /// ParaCurve must sit between two others. One in the first or last position throws
        /// NotSupportedException.
        /// </summary>
        private static void CalculateParaCurveRadius(IReadOnlyList<LandXMLProfile> profiles)
        {
            List<ParaCurveDiagnostics> diagnostics = new();

            for (int i = 0; i < profiles.Count; i++)
            {
                var profile = profiles[i];

                if (profile.Profile == LandXMLProfileType.ParaCurve)
                {
                    if (i == 0 || (i + 1) == profiles.Count)
                    {
                        throw new System.NotSupportedException("ParaCurve can't be first or last!");
                    }

                    var prev = profiles[i - 1];
                    var next = profiles[i + 1];

                    var diag = ParaCurveRadiusCalculator.Calculate(prev, profile, next);
                    diagnostics.Add(diag);
                }
            }

            // Draws in the active document, not one tied to the file: a gray polyline through all
            // profile points, with station as X and height as Y, plus each curve's diagnostic
            // drawing.
            using (DBTransaction db = Application.DocumentManager.MdiActiveDocument.StartTransaction(true))
            {
                List<Point2d> points = profiles.Select(x => new Point2d(x.Station, x.Height)).ToList();

                Polyline mainPl = db.CreateEntity<Polyline>();
                mainPl.AddPoints(points);
                mainPl.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Gray);

                List<string> layers = new List<string>();

                for (int i = 0; i < diagnostics.Count; i++)
                {
                    var e = diagnostics[i];

                    // The layers of every diagnostic except the first are collected and frozen;
                    // the first diagnostic's layer is not added to that list.
                    if (i > 0)
                    {
                        layers.Add(e.Layer);
                    }

                    e.Draw(db);
                }

                CADLayerHelper.SetLayersFrozenState(db.Doc, true, layers.ToArray());
            }
        }
    }
}
