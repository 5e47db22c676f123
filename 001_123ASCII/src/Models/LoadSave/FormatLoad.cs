/*
 * Holds the column-parsing settings of an import format and reads them from a JSON file.
 * FormatData.Equals compares every property, DecimalPlaces element by element. FormatLoad
 * deserializes the whole file with invariant culture.
 */
using Newtonsoft.Json;
using System.Globalization;
using System.IO;

namespace _123ASCII.Models.LoadSave;

public class FormatData
{
    public string Comment { get; set; } = "";
    public ColumnDivider Divider { get; set; } = ColumnDivider.BlankSpace;
    public string Value { get; set; } = "";
    public bool IgnoreFirstLine { get; set; } = false;

    public bool CreatePointNumbers { get; set; } = false;
    public int StartPointIndex { get; set; } = 1;

    public int[]? DecimalPlaces { get; set; }



    public override bool Equals(object? obj)
    {

        var data = obj as FormatData;
        if(data == null) return false;

        if  (IgnoreFirstLine != data.IgnoreFirstLine)return false;
        if  (Comment != data.Comment)return false;
        if  (Divider != data.Divider)return false;
        if  (Value != data.Value)return false;
        if  (StartPointIndex != data.StartPointIndex)return false;
        if  (CreatePointNumbers != data.CreatePointNumbers)return false;

        // Exactly one null side means unequal, so null and an empty array differ; two nulls count
        // as equal.
        if ((DecimalPlaces is null && data.DecimalPlaces is not null) ||
           (DecimalPlaces is not null && data.DecimalPlaces is  null))
        {
            return false;
        }

        if(DecimalPlaces is not null)
        {
            // data.DecimalPlaces is not null here, because the check above already returned when
            // only one side was null.
            if(DecimalPlaces.Length != data.DecimalPlaces.Length)
            {
                return false;
            }

            for (int i = 0; i < DecimalPlaces.Length;i++)   
            {
                if (DecimalPlaces[i] != data.DecimalPlaces[i])
                {
                    return false;
                }
            }
        }

        return true;
    }
}

public class FormatLoad
{

    public FormatData Load(string fileName)
    {
        string jsonContent = File.ReadAllText(@fileName);
        JsonSerializerSettings settings = new JsonSerializerSettings { Culture = CultureInfo.InvariantCulture };
        // Properties missing from the JSON keep the defaults from FormatData's initializers, e.g.
        // Divider BlankSpace and StartPointIndex 1; JSON content "null" gives a null result.
        var processFileObject = JsonConvert.DeserializeObject<FormatData>(jsonContent, settings);

        return processFileObject;
    }
}
