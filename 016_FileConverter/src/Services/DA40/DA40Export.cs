/*
 * Writes the horizontal sections of one axis as DA40 lines. Each section goes to the first writer
 * that claims its type, which fills a buffer with the section's start values. The line data is
 * copied out of that buffer, and the last section is also written once more with its end values. A
 * second pass formats each line-data item with the section line generator, so N sections give N+1
 * lines.
 */
using FileConverter.Services.Converters.LandXML_DA40.Loaders;
using FileConverter.Services.DA40.Models.Loaders.Core;
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;

namespace FileConverter.Services.DA40;

internal class DA40Export
{
    public void Export(DA40Axis axis, string fileName)
    {
        // When the axis is not marked for export, the method returns at once and no file is
        // created or changed.
        if( !axis.Export) return;
        var data = GetData(axis);
        File.WriteAllLines(fileName, data);
    }
    
    private string[] GetData(DA40Axis axis)
    {
        var sectionLineGenerator = new DA40SectionLineGenerator();
        var lines = new List<string>();

        // The array order matters, because FirstOrDefault takes the first writer whose IsMySection
        // accepts the section.
        var loaders = new DA40Write[]
        {
            new DA40LineWrite(), new DA40ArcWrite(), new DA40ClothoideWrite()
        };

        var data = new List<DA40FileLineData>();
        DA40Section previous = null;
        for (var i = 0; i < axis.Sections.Count; i++)
        {
            var section = axis.Sections[i];
            var loader = loaders.FirstOrDefault(x => x.IsMySection(section));
            if (loader is null)
            {
                throw new DA40Exception($"Loader not found for ({section.GetType().Name})");
            }

            // Fill is given the previous section so that the start line carries that section's
            // length. The first line gets 0.
            loader.Fill(previous, section);
            // GetLineData returns a clone, so the writer's buffer can be refilled for the next
            // section without changing this entry.
            data.Add(loader.GetLineData());

            // Only the last section adds a closing line, so 3 sections give 4 data lines.
            if (i + 1 == axis.Sections.Count)
            {
                loader.FillEnd(section);
                data.Add(loader.GetLineData());
            }

            previous = section;
        }

        // Every line shares the axis index, and the generator's fields are reset by PrepareLine
        // before each line.
        for (var i = 0; i < data.Count; i++)
        {
            var item = data[i];
            sectionLineGenerator
                .PrepareLine()
                .AddAxis(axis.AxisIndex)
                .AddStation(item.Station)
                .AddLength(item.Length)
                .AddArcRadius(item.Radius)
                .AddClothoideParameterStation(item.ClothoideA)
                .AddDirectionAngle(item.Direction)
                .AddPoint(item.Point);
            var line = sectionLineGenerator.GetLine();
            lines.Add(line);
        }

        return lines.ToArray();
    }
}
