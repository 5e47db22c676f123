/*
 * Writes the vertical profile of a LandXML axis as a text file with one line per profile point. A
 * single line generator turns each point's station, height and radius into a line, and the lines
 * are written in the order the profiles are stored. An existing file of that name is overwritten.
 */
using FileConverter.Models.DA40;
using FileConverter.Models.LandXML;
using FileConverter.Models.LandXML.Profiles;

namespace FileConverter.Services.DA40;

internal class DA21Export
{
    public void Export(LandXMLAxis axis, string fileName)
    {
        var data = GetData(axis);
        File.WriteAllLines(fileName, data);
    }

    private string[] GetData(LandXMLAxis axis)
    {
        var list = new List<string>();
        var generator = new DA21LineGenerator();
        foreach (var p in axis.Profiles.Profiles)
        {
            // PrepareLine is called before the fields of each point because one generator instance
            // builds every line.
            generator.PrepareLine();
            generator.AddStation(p.Station);
            generator.AddHeight(p.Height);
            generator.AddRadius(p.Radius);
            
            list.Add(generator.GetLine());
        }
        
        return list.ToArray();
    }
}
