/*
 * Turns drawing polylines into C# source text, one PolylineData, PolylineData2d or PolylineData3d
 * initializer each, wrapped in a data.Add call. GetPolylinePairString puts two of them, and
 * GetSinglePolylineString one, into a braced block that first emits pairId++. Every initializer in
 * a block sets PairId = pairId, so the polylines of one block share an id. The emitted text refers
 * to data and pairId, so the code it is placed into must declare both.
 */
using System.Globalization;
using System.Text;

using CadPlugin.Common;
using Teigha.DatabaseServices;

namespace SlopeMarker.PolylineReader;

internal class PrintPolylineCSharp
{
    public static string GetPolylinePairString(
        TransactionWrapper tw,
        Curve c1,
        Curve c2)
    {
        var polylineOne = GetPolylineString(tw, c1);
        var polylineTwo = GetPolylineString(tw, c2);

        // Doubled braces are literal braces for string.Format. Here {{{0}{1} yields an opening
        // brace followed at once by both polyline texts, and each of those starts with its own
        // newline.
        var format = """

            			// Group ()
            			pairId++;
            			{{{0}{1}
            			}}

            """;

        return string.Format(format, polylineOne, polylineTwo);
    }

    public static string GetSinglePolylineString(
        TransactionWrapper tw,
        Curve c)
    {
        var polyline = GetPolylineString(tw, c);
        // This block has the same shape as the pair block but holds one polyline, so the emitted
        // pairId++ still gives it an id of its own.
        var format = """

            			// Single ()
            			pairId++;
            			{{
            				{0}
            			}}
            """;

        return string.Format(format, polyline);
    }

    private static string GetPolylineString(TransactionWrapper tw, Entity e)
    {
        var format2 = """

            				data.Add({0}				);
            """;
        var format3 = """

            					new PolylineData()
            					{{
            						Name = "",
            						IsOpened = {0},
            						Elevation = {1},
            						PairId = pairId,
            						Vertices = new []
            						{{
            {2}						}}
            					}}
            """;
        var format2d = """

            					new PolylineData2d()
            					{{
            						Name = "",
            						IsOpened = {0},
            						Elevation = {1},
            						PairId = pairId,
            						Vertices = new []
            						{{
            {2}						}}
            					}}
            """;
        // Arguments are X, Y, bulge, start width and end width, formatted with the invariant
        // culture so the emitted numbers are valid C# literals.
        var format2v = "\t\t\t\t\t\t\tnew PolylineVertex<Point2d>(new Point2d({0}, {1}), {2}, {3}, {4}),";

        var format3d = """

            					new PolylineData3d()
            					{{
            						Name = "",
            						IsOpened = {0},
            						PairId = pairId,
            						Vertices = new []
            						{{
            {1}						}}
            					}}
            """;
        var format3v = "\t\t\t\t\t\t\tnew Point3d({0}, {1}, {2}),";

        // bool.ToString gives "True" or "False", which are not C# literals, hence this lowercase
        // mapping.
        Func<bool, string> convertBool = b => b ? "true" : "false";

        var polylineText = "";
        if (e is Polyline p)
        {
            var sb = new StringBuilder();
            foreach (var pt in p.GetVertices())
            {
                var vertexString = string.Format(CultureInfo.InvariantCulture, format2v, pt.Point.X, pt.Point.Y, pt.Bulge, pt.StartWidth, pt.EndWidth);
                sb.AppendLine(vertexString);
            }

            // IsOpened is written as the negation of Closed. The vertex lines that fill {2} each
            // end in a newline, so the closing brace of the array lands on its own line.
            polylineText = string.Format(
                CultureInfo.InvariantCulture,
                format3,
                convertBool(!p.Closed),
                p.Elevation,
                sb) + "\n";
        }
        else if (e is Polyline2d p2)
        {
            var sb = new StringBuilder();
            // Polyline2d vertices are read through the transaction, while the lightweight Polyline
            // above yields its vertices straight from the entity.
            foreach (var pt in p2.GetVertices(tw))
            {
                var vertexString = string.Format(CultureInfo.InvariantCulture, format2v, pt.Point.X, pt.Point.Y, pt.Bulge, pt.StartWidth, pt.EndWidth);
                sb.AppendLine(vertexString);
            }

            polylineText = string.Format(
                CultureInfo.InvariantCulture,
                format2d,
                convertBool(!p2.Closed),
                p2.Elevation,
                sb) + "\n";
        }
        else if (e is Polyline3d p3)
        {
            var sb = new StringBuilder();
            foreach (var pt in p3.GetPoints(tw))
            {
                var vertexString = string.Format(CultureInfo.InvariantCulture, format3v, pt.X, pt.Y, pt.Z);
                sb.AppendLine(vertexString);
            }

            // The 3D template has no elevation and its point lines have no bulge or widths, so
            // only the open flag and the X, Y, Z lines are filled in.
            polylineText = string.Format(
                            format3d,
                            convertBool(!p3.Closed),
                            sb) + "\n";
        }

        // The chosen initializer becomes the argument of data.Add; it already starts with a
        // newline, which puts it on the line below the call.
        var result = string.Format(format2, polylineText);
        return result;
    }
}
