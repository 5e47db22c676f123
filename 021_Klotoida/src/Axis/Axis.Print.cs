/*
 * Builds a landscape A4 PDF report of the axis with QuestPDF and then opens it. ExportPrint first
 * turns the nodes and elements into preformatted PdfReportRow strings through BuildPdfReportRows.
 * It then lays out a page whose header block (WritePdfHeaderInfo) and table caption row
 * (WritePdfTableHeader) frame one table row per element, each written by WritePdfRow. HeaderCell
 * and BodyCell give every cell the same padding and centring, so captions and values line up. The
 * report reads nodesList, entityList, name and _legthStartPoint straight from the shared Axis
 * state, so node stations, lengths and directions must already be current when it runs.
 */
using System.Diagnostics;

using Utility;
using Klotoida.Axis;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using Teigha.Geometry;

namespace Klotoida.Axis;

public partial class Axis
{
    /// <summary>
    /// Fills the page header with a bordered two-column block: the axis name and a running page
    /// counter on the first row, then the start and end stations. QuestPDF draws the page header on
    /// every page, so the counter uses CurrentPageNumber and TotalPages instead of fixed text. The
    /// end station is the last node's length, which needs a non-empty nodesList, while the start
    /// station comes from _legthStartPoint.
    /// </summary>
    private void WritePdfHeaderInfo(IContainer container)
    {
        string endStation = FormatPdfStation(nodesList.Last().length);
        string startStation = FormatPdfStation(_legthStartPoint);

        container.Table(table =>
        {
            table.ColumnsDefinition(columns =>
            {
                // The relative widths 85 and 15 give the label text 85% of the header width and
                // the page counter the remaining 15%.
                columns.RelativeColumn(85);
                columns.RelativeColumn(15);
            });
            table.Cell().BorderLeft(1).BorderTop(1).Padding(6).Text("Achsname: " + name);
            table.Cell().BorderRight(1).BorderTop(1).Padding(6).AlignRight().Text(text =>
            {
                text.Span("Seite: ");
                text.CurrentPageNumber();
                text.Span("/");
                text.TotalPages();
            });

            table.Cell().BorderLeft(1).Padding(6).Text("von Station: " + startStation);
            table.Cell().BorderRight(1).Padding(6).Text("");
            table.Cell().BorderBottom(1).BorderLeft(1).Padding(6).Text("bis Station: " + endStation);
            table.Cell().BorderBottom(1).BorderRight(1).Padding(6).Text("");

            // An empty row 16 points high spans both columns and leaves a gap between the header
            // block and the element table.
            table.Cell().ColumnSpan(2).Height(16);
        });
    }

    /// <summary>
    /// Formats a station in metres as kilometre+metre with three decimals. Worked: 12345.6789 gives
    /// km 12 and 345.6789 m, rounded to 345.679, so "12+345.679". For -250.5 the sign is kept
    /// apart, km is 0 and the text is "-0+250.500". The sign is removed first so the integer cast
    /// truncates the magnitude, and the comma replace keeps a dot as separator when the current
    /// culture writes a comma.
    /// </summary>
    private static string FormatPdfStation(double station)
    {
        int sign = Math.Sign(station);
        station = Math.Abs(station);
        int km = (int)(station / 1000.0);
        double meters = station - (km * 1000.0);
        string prefix = sign < 0 ? "-" : "";

        return $"{prefix}{km}+{Math.Round(meters, 3).ToString("0.000")}".Replace(",", ".");
    }

    /// <summary>
    /// Defines the nine column captions in the table's header section, which QuestPDF repeats at
    /// the top of each page the table spans. The first caption is blank to match the narrow spacer
    /// column that WritePdfRow leaves without a border.
    /// </summary>
    private static void WritePdfTableHeader(TableDescriptor table)
    {
        table.Header(header =>
        {
            HeaderCell(header.Cell(), "");
            HeaderCell(header.Cell(), "Element Typ");
            HeaderCell(header.Cell(), "Station");
            HeaderCell(header.Cell(), "Länge");
            HeaderCell(header.Cell(), "Radius");
            HeaderCell(header.Cell(), "K-Parameter");
            HeaderCell(header.Cell(), "Steigung");
            HeaderCell(header.Cell(), "X-Rechts-Wert");
            HeaderCell(header.Cell(), "Y-Hoch-Wert");
        });
    }

    /// <summary>
    /// QuestPDF fills table cells left to right, so this call order is what puts each value under
    /// its caption; it must stay in step with WritePdfTableHeader and the nine column widths.
    /// </summary>
    private static void WritePdfRow(TableDescriptor table, PdfReportRow row)
    {
        BodyCell(table.Cell(), "",false);
        BodyCell(table.Cell(), row.Type);
        BodyCell(table.Cell(), row.Station);
        BodyCell(table.Cell(), row.Length);
        BodyCell(table.Cell(), row.Radius);
        BodyCell(table.Cell(), row.ClothoidParameter);
        BodyCell(table.Cell(), row.Gradient);
        BodyCell(table.Cell(), row.X);
        BodyCell(table.Cell(), row.Y);
    }

    private static void HeaderCell(IContainer container, string text)
    {
        container
            .Background(Colors.Grey.Lighten2)
            .Border(1)
            .Padding(4)
            .AlignCenter()
            .AlignMiddle()
            .Text(text);
    }

    /// <summary>
    /// Body cells get a border unless border is false; only the leading spacer cell of each row
    /// passes false, so that column shows no grid lines under its bordered caption.
    /// </summary>
    private static void BodyCell(IContainer container, string text, bool border = true)
    {
        var result = container;

        if (border)
            result = result.Border(1);

        result.Padding(4).AlignCenter().AlignMiddle().Text(text);
    }

    /// <summary>
    /// Renders the report to filePath and opens it with the viewer the operating system associates
    /// with PDF files. The license is set first because QuestPDF expects it before a document is
    /// generated. GeneratePdf has written the whole file before Process.Start runs, and
    /// UseShellExecute lets the shell choose the program for the file type.
    /// </summary>
    public void ExportPrint(string filePath)
    {
        // QuestPDF requires a license configuration.
        QuestPDF.Settings.License = LicenseType.Community;

        // Rows are built before the layout, so the table lambda below only copies strings into
        // cells.
        List<PdfReportRow> rows = BuildPdfReportRows();

        Document.Create(document =>
        {
            document.Page(page =>
            {
                page.Size(PageSizes.A4.Landscape());
                page.Margin(15);
                page.DefaultTextStyle(style => style.FontSize(11));

                page.Header().Element(WritePdfHeaderInfo);

                page.Content().Table(table =>
                {
                    table.ColumnsDefinition(columns =>
                    {
                        // The nine relative widths add up to 100 (3+15+12+10+10+10+10+15+15), so
                        // each one is a percentage of the printable width; their count must match
                        // the nine cells written per caption row and per body row.
                        columns.RelativeColumn(3);
                        columns.RelativeColumn(15);
                        columns.RelativeColumn(12);
                        columns.RelativeColumn(10);
                        columns.RelativeColumn(10);
                        columns.RelativeColumn(10);
                        columns.RelativeColumn(10);
                        columns.RelativeColumn(15);
                        columns.RelativeColumn(15);
                    });

                    WritePdfTableHeader(table);

                    foreach (PdfReportRow row in rows)
                    {
                        WritePdfRow(table, row);
                    }
                });
            });
        }).GeneratePdf(filePath);

        Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
    }

    /// <summary>
    /// Builds one row per element: element i runs from node i to node i+1, so the loop stops one
    /// short of nodesList.Count and the element length comes from nodesList[i+1].lastLenght.
    /// Station, direction and coordinates are those of the element's start node, and every number
    /// is rounded to three decimals except the direction, which keeps four.
    /// </summary>
    private List<PdfReportRow> BuildPdfReportRows()
    {
        List<PdfReportRow> rows = new();
        const int digits = 3;

        for (int i = 0; i < nodesList.Count - 1; i++)
        {
            string station = Math.Round(nodesList[i].length, digits).ToString("0.000");
            string length = Math.Round(nodesList[i + 1].lastLenght, digits).ToString("0.000");

            // The node direction is turned into a tangent by its perpendicular. The tangent angle
            // is measured from the +Y axis, wrapped into 0..2π and subtracted from a full turn,
            // which changes a counterclockwise math angle into a clockwise bearing from +Y, and it
            // is then converted to gon. Worked: a tangent along +X has angle 0, giving -π/2, then
            // 3π/2, then π/2, which is 100 gon.
            Vector2d nodeVec = nodesList[i].direction.GetPerpendicularVector();
            double angle = nodeVec.Angle - Vector2d.YAxis.Angle;
            if (angle < 0)
            {
                angle += Helper.DegreeToRad(360);
            }

            angle = Helper.DegreeToRad(360) - angle;
            angle = angle.RadToGon();
            string gradient = Math.Round(angle, 4).ToString("0.0000");

            string type = "";
            string param = "0.000";
            string radius = "0.000";

            if (entityList[i].entityType == EntityType.Line)
            {
                type = "Tangente";
            }
            else if (entityList[i].entityType == EntityType.Circle)
            {
                CircleEntity circle = (CircleEntity)entityList[i];
                type = "Kreisbogen";

                double radiusValue = circle.circle.Radius;
                // A counterclockwise circle gets a negative radius, so the sign in the report
                // carries the turning direction.
                if (!circle.isClockWise)
                {
                    radiusValue *= -1;
                }

                radius = Math.Round(radiusValue, digits).ToString("0.000");
            }
            else if (entityList[i].entityType == EntityType.Clothoide)
            {
                ClothoideEntity clothoide = (ClothoideEntity)entityList[i];
                type = "Übergangsbogen";
                param = Math.Round(clothoide.clothoide.A, digits).ToString("0.000");

                // Only a clothoid travelled from its circle end toward the straight reports a
                // radius, taken from its R; a clothoid travelled the other way begins on a
                // straight and keeps "0.000". When the element before it is a counterclockwise
                // circle, that circle's negated radius replaces R so the sign agrees with the
                // circle row above.
                if (clothoide.inverseDirection)
                {
                    radius = Math.Round(clothoide.clothoide.R, digits).ToString("0.000");

                    if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                    {
                        CircleEntity circle = (CircleEntity)entityList[i - 1];
                        if (!circle.isClockWise)
                        {
                            radius = Math.Round(circle.circle.Radius * -1, digits).ToString("0.000");
                        }
                    }
                }
            }
            else if (entityList[i].entityType == EntityType.EggClothoide)
            {
                EggClothoideEntity clothoide = (EggClothoideEntity)entityList[i];
                type = "Eiklothoide";
                param = Math.Round(clothoide.clothoide.A, digits).ToString("0.000");
                // An egg clothoid reports the radius at the end where travel starts, R2 when
                // inverted and R1 otherwise; a counterclockwise circle right before it again
                // overrides this with its negated radius.
                radius = Math.Round(
                    clothoide.inverseDirection ? clothoide.clothoide.R2 : clothoide.clothoide.R1,
                    digits).ToString("0.000");

                if (i != 0 && entityList[i - 1].entityType == EntityType.Circle)
                {
                    CircleEntity circle = (CircleEntity)entityList[i - 1];
                    if (!circle.isClockWise)
                    {
                        radius = Math.Round(circle.circle.Radius * -1, digits).ToString("0.000");
                    }
                }
            }

            string x = Math.Round(nodesList[i]._point.X, digits).ToString("0.000");
            string y = Math.Round(nodesList[i]._point.Y, digits).ToString("0.000");

            rows.Add(new PdfReportRow
            {
                Type = type,
                Station = station,
                Length = length,
                Radius = radius,
                ClothoidParameter = param,
                Gradient = gradient,
                X = x,
                Y = y
            });
        }

        return rows;
    }

    /// <summary>
    /// Holds one report row as ready-made strings, so the layout code does no number formatting;
    /// init-only properties fix each value once the row is created in BuildPdfReportRows.
    /// </summary>
    private sealed class PdfReportRow
    {
        public string Type { get; init; }
        public string Station { get; init; }
        public string Length { get; init; }
        public string Radius { get; init; }
        public string ClothoidParameter { get; init; }
        public string Gradient { get; init; }
        public string X { get; init; }
        public string Y { get; init; }
    }
}
