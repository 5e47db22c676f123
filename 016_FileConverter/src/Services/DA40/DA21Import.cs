/*
 * Reads a fixed-column text file into LandXML profile points. Each line that is long enough yields
 * one point. Its station, height and radius are parsed with the invariant culture, and the radius
 * decides whether the point is a circular curve or a plain PVI.
 */
using FileConverter.Models.LandXML.Profiles;

namespace FileConverter.Services.DA40;

internal class DA21Import
{
    public List<LandXMLProfile> Import(string filename)
    {
        
        var lines = File.ReadAllLines(filename);
        return parseLines(lines);
    }

    private List<LandXMLProfile> parseLines(string[] lines)
    {
        var result = new List<LandXMLProfile>();
        foreach (var line in lines)
        {
            // Lines shorter than 33 characters cannot hold all three columns, so they are skipped
            // rather than parsed.
            if (line.Length < 33)
            {
                continue;
            }

            var profile = new LandXMLProfile();
            
            // The columns are fixed: station at 5–14, height at 15–22 and radius at 23–33. A
            // 33-character line reads the radius from the columns that remain.
            var station = Parse(line.Substring(5, 10));
            var height = Parse(line.Substring(15, 8));
            var radius = Parse(line.Substring(23, Math.Min(11, line.Length - 23)));

            profile.Station = station;
            profile.Height = height;
            profile.Radius = radius;
            // Only a radius above 1E-9 gives a circular curve. A zero or negative radius gives a
            // PVI, so 250.0 becomes CircCurve and 0.0 becomes PVI.
            profile.Profile = radius > 1E-9 ? LandXMLProfileType.CircCurve : LandXMLProfileType.PVI;
            
            result.Add(profile);
        }

        return result;
    }

    private double Parse(string line)
    {
        // The invariant culture makes a period the decimal separator. Text that is not a number
        // throws FormatException and stops the whole import.
        return double.Parse(line, System.Globalization.CultureInfo.InvariantCulture);
    }
}
