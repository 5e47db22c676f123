/*
 * Builds a per-station PDF table for one axis with the PdfFileWriter library. ExportFile asks for
 * an axis, for one line per side that every station contains, and for a target file. CreateFile
 * then fills A3 pages row by row from a PDFDataExtractor, and the finished file is opened through
 * the shell. Every page gets a two-row header from PopulateHeader and a grid whose rows alternate
 * between a station's values and the distance to the next station. Any exception during the export
 * ends it with a message box.
 */
using PdfFileWriter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Profiler.Actions;
using Profiler.Construction;
using System.Drawing.Text;
using System.Diagnostics;
using Profiler.Forms;
using Profiler.Enums;

namespace Profiler.PDFSupport
{
    public class PDFExporter
    {
        /// <summary>
        /// Headings go index for index with columnSize and the switch in CreateFile. Columns 0 to 2
        /// describe the station, 3 to 6 and 7 to 10 the left groups, 11 the axis height, and 12 to
        /// 15 and 16 to 19 the right groups.
        /// </summary>
        private static string[] columnNames = {
            "Profil",
            "Station",
            "Differ.",

            "Breite",
            "Abstand",
            "Höhe",
            "Neigung",
            "Breite",
            "Abstand",
            "Höhe",
            "Neigung",
            "Höhe",
            "Breite",
            "Abstand",
            "Höhe",
            "Neigung",
            "Breite",
            "Abstand",
            "Höhe",
            "Neigung"
        };

        /// <summary>
        /// Group titles, consumed in order at columns 3, 7, 11, 12 and 16 by PopulateHeader.
        /// </summary>
        private static List<string> header = new List<string>() { "Böschung Links", "Fahrbahn Links", "Achse", "Fahrbahn Rechts", "Böschung Rechts" };

        /// <summary>
        /// Widths in millimetres; they add up to 276.52, which the constructor stores in
        /// totalLenght as the length of every horizontal rule.
        /// </summary>
        private static double[] //Sizes of columns
        columnSize = { 15, 18.5, 13.23, 12, 13.23, 13.23, 15.35, 12, 13.23, 13.23, 15.35, 14.55, 12, 13.23, 13.23, 15.35, 12, 13.23, 13.23, 15.35 };

        /// <summary>
        /// Must equal the lengths of columnNames and columnSize, since both are indexed up to this
        /// count.
        /// </summary>
        private static int
            numberOfColumns = 20,
            
            headerTextSize = 8,
            dataTextSize = 6;

        /// <summary>
        /// Geometry in millimetres from the page bottom: top is the table's upper edge, rows are
        /// 4.5 high, and text sits 1.25 above a row's lower edge.
        /// </summary>
        private static double
            top = 211.1 - 8,
            leftMargin = 6.4,
            bottom = 7.6,
            rowHeight = 4.5,
            normalLineWidth = 0.01,
            headerLineWidth = 0.3,
            firstDataRow,
            totalLenght = 0,

            textOffset = 1.25;

        /// <summary>
        /// Per-export drawing state set in ExportFile and CreateFile; content is replaced on every
        /// new page.
        /// </summary>
        private PdfDocument document;
        private PdfFont Arial;
        private PdfContents content;

        private PDFDataExtractor data;

        /// <summary>
        /// Each export uses a fresh instance, whose constructor recomputes the shared static layout
        /// values.
        /// </summary>
        public static void ExportPDFFile()
        {
            new PDFExporter().ExportFile();
        }

        private PDFExporter()
        {
            
            // Raises bottom so the table height is a whole number of rows: (203.1 - 7.6) / 4.5 =
            // 43.4, truncated to 43 rows, puts bottom at 9.6.
            bottom = top - (int)((top - bottom) / rowHeight) * rowHeight;
            // Reset before summing, because the field is static and would otherwise grow with each
            // export.
            totalLenght = 0;
            foreach (double size in columnSize)
            {
                totalLenght += size;
            }

        }

        public void ExportFile()
        {
            try
            {

                Axis axis = SelectAxisToExport();
                // A cancelled axis or line choice ends the export without creating a file.
                if (axis == null) return;
                string[] lines = selectLinesForDataExtraction(axis);
                if (lines == null || lines.Length == 0) return;


                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "PDF files (*.pdf)|*.pdf";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    document = new PdfDocument(PaperType.A3, true, UnitOfMeasure.Millimeter, saveFileDialog1.FileName);
                    // Debug is switched off for the document.
                    document.Debug = false;
                    // One font object is created per document and shared by all its pages.
                    Arial = PdfFont.CreatePdfFont(document, "Arial", FontStyle.Regular, false);
                    CreateFile(axis, lines);

                    // The file is written only after CreateFile has drawn every page, then opened
                    // with whatever the shell associates with it.
                    document.CreateFile();
                    Process p = new Process();
                    p.StartInfo = new ProcessStartInfo(saveFileDialog1.FileName) { UseShellExecute = true };
                    p.Start();
                }
            }
            catch(Exception ex)
            {
                // Reports only the message, including the exception CreateFile throws for an axis
                // without stations.
                MessageBox.Show("Error ocured while exporting! \n" + ex.Message);
            }
        }
        
        /// <summary>
        /// With a single axis, that axis is returned directly. With several, the user picks a name
        /// and the first axis with it is returned, or null if the choice is cancelled.
        /// </summary>
        private Axis SelectAxisToExport()
        {
            var axes = Provider.Instance.GetAllAxes();
            var result = axes[0];
            if(axes.Count > 1)
            {
                var d = new List<string>();
                foreach (var i in axes)
                    d.Add(i.Name);
                string a = SimpleItemsSelection.SelectItem(d);
                if (a == null)
                    return null;

                foreach(var i in axes)
                {
                    if (i.Name == a)
                        return i;
                }
            }

            return result;
        }

        /// <summary>
        /// Offers only lines present at every station. Candidates come from the first station,
        /// excluding the DefaultLAName and DefaultRAName lines, and any side other than LEFT counts
        /// as right. A station that lacks a candidate on its side clears that candidate's flag. The
        /// surviving names go to SimpleItemsSelection.SelectLeftAndRight, whose result CreateFile
        /// reads as left at index 0 and right at index 1.
        /// </summary>
        private string[] selectLinesForDataExtraction(Axis a)
        {
            List<Station> stations = a.GetAllStations();
            var allLines = stations[0].GetAllLines();
            List<string> leftLines = new List<string>();
            List<string> rightLines = new List<string>();

            Dictionary<string, bool> leftLineStatus = new Dictionary<string, bool>();
            Dictionary<string, bool> rightLineStatus = new Dictionary<string, bool>();

            foreach(var lin in allLines)
            {
                if (lin.Name == Settings.BasicObjectsNames.DefaultLAName || lin.Name == Settings.BasicObjectsNames.DefaultRAName)
                    continue;

                if(lin.Side == DisplaySide.LEFT)
                {
                    leftLines.Add(lin.Name);
                    leftLineStatus.Add(lin.Name, true);
                }
                else
                {
                    rightLines.Add(lin.Name); 
                    rightLineStatus.Add(lin.Name, true);
                }
            }

            foreach(var k in stations)
            {
                foreach(var j in leftLines)
                {
                    // The flag check skips the lookup once a line is already known to be missing.
                    if (leftLineStatus.ContainsKey(j) && leftLineStatus[j])
                        if (k.GetLineForEdit(j, DisplaySide.LEFT) == null)
                            leftLineStatus[j] = false;
                }
                foreach(var j2 in rightLines)
                {

                    if (rightLineStatus.ContainsKey(j2) && rightLineStatus[j2])
                        if (k.GetLineForEdit(j2, DisplaySide.RIGHT) == null)
                        {
                            rightLineStatus[j2] = false;
                        }
                }
            }

            leftLines = new List<string>();
            foreach(var v1 in leftLineStatus)
            {
                if (v1.Value)
                    leftLines.Add(v1.Key);
            }
            rightLines = new List<string>();
            foreach (var v2 in rightLineStatus)
            {
                if (v2.Value)
                    rightLines.Add(v2.Key);
            }

            string[] result = SimpleItemsSelection.SelectLeftAndRight(leftLines, rightLines);

            return result;
        }

        /// <summary>
        /// Draws pages until the extractor runs out of stations; rows run downward from just under
        /// the header to bottom. A value row prints every column except Differ. for the current
        /// station and then advances. The next row prints only Differ., the gap to the station now
        /// current. Stations at 0, 20 and 45 give the row sequence 0, 20, 20, 25, 45. reverse
        /// carries across page breaks.
        /// </summary>
        private void CreateFile(Axis a, string[] lines)
        {
            data = new PDFDataExtractor(a, lines[0], lines[1]);
            if (!data.MoveToFirst())
            {
                // An axis without stations aborts here, and ExportFile's catch reports it.
                throw new NullReferenceException();
            }

            bool reverse = false;
            while (true)
            {

                PdfPage page1 = new PdfPage(document);
                content = new PdfContents(page1);
                // The dash pattern of 0.5625 on and 0.5625 off is set at the start of each page's
                // content, before the header is drawn.
                content.SetDashLine(new double[] { 0.5625, 0.5625 }, 0);
                PopulateHeader();

                content.SetLineWidth(normalLineWidth);
                // The first data row lies three row heights below top, directly under the two
                // header rows.
                for (double i = top - 3 * rowHeight; i >= bottom; i -= rowHeight)
                {
                    double leftMarginFarbe = leftMargin;

                    content.DrawLine(new LineD(leftMarginFarbe, i, leftMarginFarbe + totalLenght, i));

                    for (int k = 0; k < numberOfColumns; k++)
                    {
                        // Each column draws its own left border, and the last one also closes the
                        // table's right edge. Borders at columns 3, 7, 11, 12 and 16 use the
                        // thicker header width to mark the groups.
                        double currentSize = columnSize[k];

                        //plot verti lin
                        if (k + 1 == numberOfColumns)
                            content.DrawLine(new LineD(leftMarginFarbe + currentSize, i + rowHeight, leftMarginFarbe + currentSize, i));

                        //plot vertical lines
                        if (k == 3 || k == 7 || k == 11 || k == 12 || k == 16)
                            content.DrawLine(new LineD(leftMarginFarbe, i + rowHeight, leftMarginFarbe, i), headerLineWidth );
                        else content.DrawLine(new LineD(leftMarginFarbe, i + rowHeight, leftMarginFarbe, i));
                        
                        string val = "";
                        double dtocenter = 0;
                        // On a difference row only column 2 gets text; the other cells still get
                        // their borders.
                        if (reverse)
                        {
                            if (k == 2)
                            {
                                val = data.DistanceDifference;
                                dtocenter = currentSize / 2 - Arial.TextWidth(dataTextSize, val) / 2;
                                
                                content.DrawText(new PdfDrawTextCtrl(Arial, dataTextSize), leftMarginFarbe + dtocenter, i + textOffset, val);
                            }
                        }
                        else
                        {
                            switch (k)
                            {
                                case 0:
                                    val = data.ProfileName;
                                    break;
                                case 1:
                                    val = data.Distance;
                                    break;

                                case 3:
                                    val = data.GetBreite(DataGroup.BoschungLinks);
                                    break;
                                case 4:
                                    val = data.GetAbstand(DataGroup.BoschungLinks);
                                    break;
                                case 5:
                                    val = data.GetHohe(DataGroup.BoschungLinks);
                                    break;
                                case 6:
                                    val = data.GetNeigung(DataGroup.BoschungLinks);
                                    break;

                                case 7:
                                    val = data.GetBreite(DataGroup.FahrbahnLinks);
                                    break;
                                case 8:
                                    val = data.GetAbstand(DataGroup.FahrbahnLinks);
                                    break;
                                case 9:
                                    val = data.GetHohe(DataGroup.FahrbahnLinks);
                                    break;
                                case 10:
                                    val = data.GetNeigung(DataGroup.FahrbahnLinks);
                                    break;


                                case 11:
                                    val = data.GetAchseHohe();
                                    break;

                                case 12:
                                    val = data.GetBreite(DataGroup.FahrbahnRechts);
                                    break;
                                case 13:
                                    val = data.GetAbstand(DataGroup.FahrbahnRechts);
                                    break;
                                case 14:
                                    val = data.GetHohe(DataGroup.FahrbahnRechts);
                                    break;
                                case 15:
                                    val = data.GetNeigung(DataGroup.FahrbahnRechts);
                                    break;

                                case 16:
                                    val = data.GetBreite(DataGroup.BoschungRechts);
                                    break;
                                case 17:
                                    val = data.GetAbstand(DataGroup.BoschungRechts);
                                    break;
                                case 18:
                                    val = data.GetHohe(DataGroup.BoschungRechts);
                                    break;
                                case 19:
                                    val = data.GetNeigung(DataGroup.BoschungRechts);
                                    break;

                            }
                            // Column 2 stays empty on a value row because its value belongs to the
                            // following difference row.
                            if(k != 2)
                            {
                                // Centres the text in its cell: a cell 15 wide with text 6 wide
                                // starts the text 4.5 in.
                                dtocenter = currentSize / 2 - Arial.TextWidth(dataTextSize, val) / 2;
                                content.DrawText(new PdfDrawTextCtrl(Arial, dataTextSize), leftMarginFarbe + dtocenter, i + textOffset, val);
                            }
                        }

                        leftMarginFarbe += currentSize;
                    }
                    // The extractor advances only after a value row; when no station follows, the
                    // method returns and the table ends with this row.
                    if(!reverse)
                        if (!data.MoveNext())
                            return;
                    reverse = !reverse;
                }
            }
        }

        /// <summary>
        /// Draws the column headings in the row starting at top - 2 × rowHeight. Above them go the
        /// group titles, each centred over four columns, or over the single axis column at index
        /// 11.
        /// </summary>
        private void PopulateHeader()
        {
            double currentVerticalPosition = top - 2 * rowHeight;
            double currentHorizontalPosition = leftMargin;

            // The enumerator must be advanced once before Current yields the first title; it then
            // moves on at each group start.
            List<string>.Enumerator j = header.GetEnumerator();
            j.MoveNext();
            content.SetLineWidth(headerLineWidth);

            content.DrawLine(new LineD(currentHorizontalPosition, currentVerticalPosition, currentHorizontalPosition + totalLenght, currentVerticalPosition));
            content.DrawLine(new LineD(currentHorizontalPosition, currentVerticalPosition + rowHeight, currentHorizontalPosition + totalLenght, currentVerticalPosition + rowHeight));
            
            for (int i = 0; i < numberOfColumns; i++)
            {
                string currentColName = columnNames[i];
                double currentSize = columnSize[i];

                // Only the last column closes the right edge; every column draws its own left
                // border.
                if(i == numberOfColumns - 1)
                {
                    content.DrawLine(new LineD(currentHorizontalPosition + currentSize, currentVerticalPosition, currentHorizontalPosition + currentSize, currentVerticalPosition + rowHeight));
                }

                double a = Arial.TextWidth(headerTextSize, currentColName);

                content.DrawText(new PdfDrawTextCtrl(Arial, headerTextSize), currentHorizontalPosition + currentSize / 2d - a / 2d, currentVerticalPosition + textOffset, currentColName);
                // At group starts the left border is drawn two rows high, so it also separates the
                // group titles.
                if( i == 3 || i == 7 || i == 11 || i == 12 || i == 16)
                {
                    double size;
                    if (i != 11)
                        size = columnSize[i] + columnSize[i + 1] + columnSize[i + 2] + columnSize[i + 3];
                    else size = columnSize[i];
                    string name = j.Current;
                    j.MoveNext();
                    a = Arial.TextWidth(headerTextSize, name);
                    content.DrawText(new PdfDrawTextCtrl(Arial, headerTextSize), currentHorizontalPosition + size / 2d - a / 2d, currentVerticalPosition + rowHeight + textOffset, name);

                    //draw line 
                    content.DrawLine(new LineD(currentHorizontalPosition, currentVerticalPosition + 2 * rowHeight, currentHorizontalPosition, currentVerticalPosition));
                }
                else
                {
                    content.DrawLine(new LineD(currentHorizontalPosition, currentVerticalPosition + rowHeight, currentHorizontalPosition, currentVerticalPosition));
                }

                currentHorizontalPosition += currentSize;
            }
        }
    }
}
