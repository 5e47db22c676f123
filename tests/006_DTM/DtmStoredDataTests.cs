/*
 * Checks that DTM data stored as text or as a file reads back as written. This covers a terrain's
 * and the manager's memento strings, a REB file with more than 9999 triangles, the slope colour
 * bands kept in the settings and the label text height. InCulture runs one call under a named
 * culture and restores the old one, so a value written with a German decimal comma can be read
 * back under the test's own culture. Internal types and settings are reached by reflection.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using DTM;
using DTM.DTM.Markings.Coloring;
using DTM.DTM.Models;
using DTM.Save;
using Xunit;

namespace Tests.DTM
{
    /// <summary>The terrains' stored text, the stored slope colour bands and the label settings read back as written.</summary>
    [Collection("CadHost")]
    public class DtmStoredDataTests
    {
        /// <summary>
        /// The previous culture is put back in finally, so a failing assertion does not leave de-DE
        /// in place for later tests.
        /// </summary>
        static T InCulture<T>(string name, System.Func<T> run)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { return run(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void TerrainWrittenOnAGermanSystemReadsBackItsMaxBreaklineLength()
        {
            var data = InCulture("de-DE", () =>
            {
                var m = new MementoDtmObject { Name = "dtm1", MaxBreaklineLength = 2.5, DrawTypeValue = DrawType.None };
                // Under de-DE, 2.5 formats as "2,5". Data is then read back below, after the
                // culture has been restored.
                m.ConvertToString();
                return m.Data;
            });
            var back = new MementoDtmObject { Data = data };
            back.ConvertFromString();
            Assert.Equal("dtm1", back.Name);
            Assert.Equal(2.5, back.MaxBreaklineLength);
        }

        [Fact]
        public void DrawingWithoutTerrainsReadsBack()
        {
            // what is stored once the last terrain is deleted: no terrain, no active one ("-1")
            var m = new MementoDtmManager { MementoObjectList = new List<MementoDtmObject>(), ActiveDtmName = "-1" };
            m.ConvertToString();
            var back = new MementoDtmManager { Data = m.Data };
            back.ConvertFromString();
            Assert.Empty(back.MementoObjectList);
            Assert.Equal("-1", back.ActiveDtmName);
        }

        [Fact]
        public void RebOfASurfaceWithMoreThan9999TrianglesReadsBackEveryTriangle()
        {
            var reb = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dtm many triangles.reb");
            // 10001 triangles with keys 1 to 10001, all on the same three vertices. The last key
            // is checked after reading back.
            var dtm = new DtmObject { Name = "dtm1", Vertices = new Dictionary<int, Teigha.Geometry.Point3d> { [0] = new Teigha.Geometry.Point3d(0, 0, 1),
                [1] = new Teigha.Geometry.Point3d(10, 0, 2), [2] = new Teigha.Geometry.Point3d(0, 10, 3) },
                Triangles = Enumerable.Range(1, 10001).ToDictionary(i => i, i => new TriangleDtm(0, 1, 2)) };
            var settings = new RebExportSettings();
            // One horizon, named like the terrain, is set to export under the name 1.
            settings.Horizonts.Add(new RebHorizont { ShouldExport = true, Name = "dtm1", ExportName = "1" });
            new MementoReb().ConvertToReb(reb, new List<DtmObject> { dtm }, settings);
            var back = new MementoReb();
            back.ConvertFromReb(reb);
            var triangles = back.MementoRebDataList[0].Triangles;
            Assert.Equal(10001, triangles.Count);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { triangles[10001].P0, triangles[10001].P1, triangles[10001].P2 });
        }

        [Fact]
        public void StoredSlopeColourBandsAreLoadedWhole()
        {
            var asm = typeof(DtmObject).Assembly;
            // Settings.Default is read by reflection. Its CurrentColor is saved here and put back
            // in finally, with Load run again so later tests see the original bands.
            var settings = asm.GetType("DTM.Properties.Settings").GetProperty("Default", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            var currentColor = settings.GetType().GetProperty("CurrentColor");
            var manager = asm.GetType("DTM.DTM.Markings.Coloring.ColorSourceManager");
            var before = currentColor.GetValue(settings);
            try
            {
                // Three bands starting at 0, 20 and 40; Load must keep all three.
                currentColor.SetValue(settings, "{\"Ranges\":[{\"Start\":0.0,\"Color\":\"10, 10, 200\"},{\"Start\":20.0,\"Color\":\"10, 200, 10\"},{\"Start\":40.0,\"Color\":\"140, 200, 10\"}]}");
                manager.GetMethod("Load").Invoke(null, null);
                var current = (TriangleSlopeColorSource)manager.GetProperty("Current").GetValue(null);
                Assert.Equal(new[] { 0d, 20, 40 }, System.Linq.Enumerable.Select(current.Ranges, r => r.Start));
            }
            finally
            {
                currentColor.SetValue(settings, before);
                manager.GetMethod("Load").Invoke(null, null);
            }
        }

        [Fact]
        public void LabelSettingsReadADecimalPointAndADecimalCommaOnAGermanSystem()
        {
            var formatter = new TextFormatter();
            var type = typeof(DtmObject).Assembly.GetType("DTM.DTM.ViewModels.TextSettingsViewModel");
            // The view model is built on the formatter, so setting its TextHeight text changes
            // formatter.TextHeight.
            var model = System.Activator.CreateInstance(type, formatter);
            var height = type.GetProperty("TextHeight");
            InCulture("de-DE", () =>
            {
                // Under de-DE both "0.5" and "0,25" are expected to parse, and HasErrors stays
                // false afterwards.
                height.SetValue(model, "0.5");
                Assert.Equal(0.5, formatter.TextHeight);
                height.SetValue(model, "0,25");
                Assert.Equal(0.25, formatter.TextHeight);
                return 0;
            });
            Assert.False((bool)type.GetProperty("HasErrors").GetValue(model));
        }
    }
}
