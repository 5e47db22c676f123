/*
 * Imports a DA40 text file into a structure of axes. Every file line is parsed into line data, and
 * each two adjacent lines of the same axis are turned into a section by the reader that accepts
 * the start line. The sections are then grouped by axis number. Each group becomes an axis whose
 * start and end stations come from its first and last sections and whose length is the sum of its
 * section lengths.
 */
using Bricscad.ApplicationServices;
using FileConverter.Models.DA40;
using FileConverter.Services.Converters.LandXML_DA40.Loaders;
using FileConverter.Services.DA40.Models.Loaders.Core;
using Teigha.Geometry;

namespace FileConverter.Services.DA40;

internal class DA40Import
{
    public DA40Structure Import(Document doc, string fileName)
    {
        var lines = LoadLines(fileName);
        var sections = LoadSections(lines);
        var result = CreateStructure(sections);
        return result;
    }

    private static DA40Structure CreateStructure(List<(int Axis, DA40Section Section)> sections)
    {
        var result = new DA40Structure();
        // GroupBy keeps the axes in the order their numbers first appear and keeps the sections in
        // file order, so First and Last give the start and the end of each axis.
        var groups = sections.GroupBy(x => x.Axis);
        foreach (var group in groups)
        {
            var list = group.Select(x => x.Section).ToList();
            // For sections of 120 and 80, the axis length is 200, however far apart the stations
            // are.
            var length = list.Sum(x => x.Length);
            var stationStart = list.First().StartStation;
            var stationEnd = list.Last().EndStation;
            var axis = new DA40Axis
            {
                AxisIndex = group.Key,
                Export = true,
                StationStart = stationStart,
                StationEnd = stationEnd,
                Length = length,
            };
            
            axis.Sections.AddRange(list);
            result.Axes.Add(axis);
        }

        return result;
    }

    private static List<(int Axis, DA40Section Section)> LoadSections(List<DA40FileLineData> lines)
    {
        // The three predicates split on whether the radius and the clothoid parameter are zero.
        // Line needs both zero, arc needs a nonzero radius with a zero parameter, and clothoid
        // needs a nonzero parameter.
        var loaders = new DA40Read[]
        {
            new DA40LineRead(), new DA40ArcRead(), new DA40ClothoideRead()
        };

        var result = new List<(int, DA40Section)>();
        // Each section is built from a line and the one after it in the same axis, so an axis of N
        // lines gives N-1 sections. A file with fewer than two lines gives no sections.
        for (var i = 0; i < lines.Count - 1; i++)
        {
            var current = lines[i];
            var next = lines[i + 1];
            if (current.Axis != next.Axis)
            {
                continue;
            }
            // The reader is chosen from the start line alone. The next line only supplies the end
            // station, direction, point and the section length.
            var loader = loaders.FirstOrDefault(x => x.IsMySection(current));
            if (loader == null)
            {
                // The index in the message counts from zero over all parsed lines.
                throw new DA40FormatException($"Reader for line {i} not found!");
            }
            var section = loader.ReadSection(current, next);
            // The section is assigned to the axis of its start line. A pair whose two lines belong
            // to different axes is not read as a section.
            result.Add((current.Axis, section));
        }

        return result;
    }

    private static List<DA40FileLineData> LoadLines(string fileName)
    {
        var dataLines = File.ReadAllLines(fileName);
        var result = new List<DA40FileLineData>();
        for (var i = 0; i < dataLines.Length; i++)
        {
            var line = dataLines[i];
            // The zero-based line index is passed to the reader together with the text.
            var reader = new DA40LineReader(line, i);
            var dad = new DA40FileLineData
            {
                Axis = reader.GetAxisNumber(),
                Station = reader.GetStation(),
                Length = reader.GetLength(),
                Radius = reader.GetRadius(),
                ClothoideA = reader.GetClothoideA(),
                Direction = reader.GetDirection().To2d(),
                Point = reader.GetPoint().To2d()
            };
            result.Add(dad);
        }
        
        // Debug.WriteLine is conditional on the DEBUG symbol, so release builds emit nothing here.
        System.Diagnostics.Debug.WriteLine($"Loaded {dataLines.Length} lines.");

        return result;
    }
}
