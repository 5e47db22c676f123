/*
 * Serializes drawing polylines to JSON with Json.NET as PolylineData, PolylineData2d or
 * PolylineData3d objects. The pair and single methods build a name from the pair index and hand
 * each curve to GetPolylineData. GetPolylineData picks the data type from the entity type, stores
 * IsOpened as the negation of Closed and converts points with FromCADPoint. GetSample builds a
 * fixed example list to show the JSON shape.
 */
using System.Drawing;
using System.Windows.Media;

using CadPlugin.Common;
using Teigha.DatabaseServices;
using MyUtilities.Geometry;

using ml = MyUtilities.Geometry;
using cl = Teigha.Geometry;

using SlopeMarker.Samples.Create.Model;
using Newtonsoft.Json;

namespace SlopeMarker.PolylineReader;

internal class PrintPolylineJson
{
    /// <summary>
    /// TypeNameHandling.All writes a $type entry for every object, so a reader can restore the
    /// concrete PolylineDataBase subclass. Both output methods share these settings.
    /// </summary>
    public static JsonSerializerSettings JsonSettings =
        new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All,
            Formatting = Formatting.Indented,
        };

    public static string GetSample()
    {
        var testData = new List<PolylineDataBase>();
        testData.Add(new PolylineData()
        {
            Vertices =
            [
                new PolylineVertex2d(new Point2d(1.23, 5.6789)),
                new PolylineVertex2d(new Point2d(1.23, 5.6789)),
            ]
        });

        testData.Add(new PolylineData2d()
        {
            Name = "name",

            Vertices =
            [
                new PolylineVertex2d(new Point2d(1.23, 5.6789)),
                new PolylineVertex2d(new Point2d(1.23, 5.6789)),
            ]
        });

        testData.Add(new PolylineData3d()
        {
            Vertices = [new Point3d(1.23, 4.567, 12.342)]
        });

        // Auto writes $type only where the runtime type differs from the declared one, here each
        // list element declared as PolylineDataBase. JsonSettings uses All instead.
        var settings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Formatting = Formatting.Indented,
        };

        var finalJson = JsonConvert.SerializeObject(testData, settings);
        return finalJson;
    }

    public static string GetPolylinePairString(
        TransactionWrapper tw,
        int pairIndex,
        Curve c1,
        Curve c2)
    {
        // With pairIndex 3 the names are P3_1 and P3_2, and both objects also get PairId 3.
        var baseName = $"P{pairIndex}_";
        var plData1Base = GetPolylineData(tw, pairIndex, baseName + "1", c1);
        var plData2Base = GetPolylineData(tw, pairIndex, baseName + "2", c2);

        var text1 = JsonConvert.SerializeObject(plData1Base, JsonSettings);
        var text2 = JsonConvert.SerializeObject(plData2Base, JsonSettings);
        // The two objects are joined with a comma and CRLF, so the text can sit among other
        // elements of a JSON array.
        var text =
            $"{text1}" + ",\r\n" +
            $"{text2}";

        return text;
    }

    public static string GetSinglePolylineString(
        TransactionWrapper tw,
        int pairIndex,
        Curve c)
    {
        // A single polyline gets no suffix, e.g. P3 for pairIndex 3, but still carries the index
        // as its PairId.
        var baseName = $"P{pairIndex}";
        var plData1Base = GetPolylineData(tw, pairIndex, baseName, c);
        var text1 = JsonConvert.SerializeObject(plData1Base, JsonSettings);

        return text1;
    }

    private static PolylineDataBase GetPolylineData(TransactionWrapper tw, int pairId, string name, Entity e)
    {
        PolylineDataBase? result = null;
        if (e is Polyline p)
        {
            var d = new PolylineData()
            {
                Elevation = p.Elevation,
                Name = name,
                IsOpened = !p.Closed,
                PairId = pairId,
                Vertices =
                [
                    ..p.GetVertices()
                        .Select(x =>
                            new PolylineVertex2d(x.Point.FromCADPoint(), x.Bulge, x.StartWidth, x.EndWidth))
                ],
            };

            result = d;
        }
        else if (e is Polyline2d p2)
        {
            var d = new PolylineData2d()
            {
                Elevation = p2.Elevation,
                Name = name,
                IsOpened = !p2.Closed,
                PairId = pairId,
                Vertices =
                [
                    ..p2.GetVertices(tw)
                        .Select(x =>
                            new PolylineVertex2d(x.Point.FromCADPoint(), x.Bulge, x.StartWidth, x.EndWidth))
                ],
            };

            result = d;
        }
        else if (e is Polyline3d p3)
        {
            var d = new PolylineData3d()
            {
                Name = name,
                IsOpened = !p3.Closed,
                PairId = pairId,
                Vertices = [.. p3.GetPoints(tw).Select(x => x.FromCADPoint())],
            };

            result = d;
        }

        return result;
    }
}
