/*
 * Converts one alignment file into other formats. It loads either a LandXML file or a D40 file
 * into one LandXML structure; for a D40 source it can add the profiles of a D21 file. It then
 * creates an export folder beside the source. For each axis it can draw the axis into the active
 * drawing, and it writes one file per requested export type. One IndexManager is shared by loading
 * and drawing.
 */
using Bricscad.ApplicationServices;
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;
using FileConverter.Services.Converters;
using FileConverter.Services.DA40;
using FileConverter.Services.Formats;

namespace FileConverter
{
    /// <summary>
    /// What Convert reads, draws and writes.
    /// </summary>
    public class ConversionParameters
    {
        public FileType SourceType { get; set; }
        public bool DrawAxisPolyline { get; set; }
        public bool DrawDiagnostics { get; set; }
        /// <summary>The LandXML file, or the D40 file of a Format021 source.</summary>
        public string FullFilePath { get; set; }
        /// <summary>The D21 file of a Format021 source.</summary>
        public string SecondaryFilePath { get; set; }
        /// <summary>
        /// Duplicate types are ignored when files are written.
        /// </summary>
        public List<FileType> ExportTypes { get; set; } = new();
    }

    public class ExportedFile
    {
        public string ExportFilePath { get; set; }
    }

    public class AxisResult
    {
        public IEnumerable<ExportedFile> ExportFiles { get; set; }
    }

    public class ConversionResult
    {
        public bool Success { get; set; }
        public string ExportDirectory { get; set; }
        public IEnumerable<AxisResult> Axes { get; set; }
    }

    /// <summary>
    /// The library's entry: reads the source, optionally draws its axes into the active drawing and
    /// writes each axis in every requested export type into a folder beside the source.
    /// </summary>
    public class MyCommands
    {
        public ConversionResult Convert(ConversionParameters p)
        {
            // The same index manager goes to the loader or converter and to every DrawManager, so
            // loading and drawing share it.
            var indexManager = new IndexManager();
            LandXMLStructure landxml;

            if (p.SourceType == FileType.LandXML)
            {
                landxml = new LandXMLLoader().LoadFromFile(p.FullFilePath, indexManager);
            }
            else
            {
                // A D40 file alone, or with its D21 profile given as the secondary file.
                var da40 = new DA40Import().Import(Application.DocumentManager.MdiActiveDocument, p.FullFilePath);
                // Any source type other than LandXML is read as a D40 file through the active
                // drawing document.
                landxml = new DA40Converter().DA40ToLandXML(da40, indexManager);

                // The D21 file is optional. Without it the axes keep only what the D40 conversion
                // produced.
                if (!string.IsNullOrEmpty(p.SecondaryFilePath))
                {
                    var profiles = new DA21Import().Import(p.SecondaryFilePath);
                    // Every profile read from the D21 file is added to every axis, not matched to
                    // a single axis.
                    foreach (var axis in landxml.Axes)
                        foreach (var profile in profiles)
                            axis.Profiles.AddProfile(profile);
                }
            }

            // For a source "road.xml", the folder "road_Export" is created beside it.
            // CreateDirectory also succeeds when the folder already exists, so earlier exports
            // with the same names are overwritten.
            string exportDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(p.FullFilePath)), Path.GetFileNameWithoutExtension(p.FullFilePath) + "_Export");
            Directory.CreateDirectory(exportDir);

            var axes = new List<AxisResult>();
            foreach (var axis in landxml.Axes)
            {
                if (p.DrawAxisPolyline)
                    LandXMLDrawer.Draw(Application.DocumentManager.MdiActiveDocument, axis, new DrawManager(indexManager, p.DrawDiagnostics));

                // The axis number keeps file names apart, so axis 3 of "road.xml" gives
                // "road_Export/road_3" plus the extension of each type.
                string baseName = Path.Combine(exportDir, Path.GetFileNameWithoutExtension(p.FullFilePath) + "_" + axis.AxisNumber);
                var files = new List<ExportedFile>();

                foreach (var type in p.ExportTypes.Distinct())
                {
                    string file;
                    switch (type)
                    {
                        case FileType.LandXML:
                            file = baseName + ".xml";
                            // Each LandXML export holds just this one axis, under the source file
                            // name.
                            var single = new LandXMLStructure(landxml.SourceFileName);
                            single.Axes.Add(axis);
                            new LandXMLExport().SaveToFile(single, file);
                            break;
                        case FileType.D40:
                            file = baseName + ".040";
                            DA40Axis da40Axis = new DA40Converter().LandXMlToDA40(axis);
                            new DA40Export().Export(da40Axis, file);
                            break;
                        case FileType.D21:
                            file = baseName + ".021";
                            new DA21Export().Export(axis, file);
                            break;
                        default:
                            // A type other than LandXML, D40 or D21 throws and ends the whole
                            // conversion. Files already written stay on disk.
                            throw new NotSupportedException($"Export to {type} is not supported");
                    }

                    files.Add(new ExportedFile { ExportFilePath = file });
                }

                axes.Add(new AxisResult { ExportFiles = files });
            }

            // Success only means that at least one axis was found. A source with no axes gives
            // false, while the empty export folder still exists.
            return new ConversionResult { Success = axes.Count > 0, ExportDirectory = exportDir, Axes = axes };
        }
    }
}
