/*
 * Writes a road axis's left and right station/value pairs to a text width file that the user
 * picks. Both Save overloads turn their input into StationData lists and lay them out as six
 * columns through CreateColumns: station, value and connection code for each side. ExportTable
 * renders those columns, and SaveFile writes the resulting lines. One overload reads cross-slope
 * vertices from a CRoadAxis, and the other takes prepared width items that carry a connection
 * type.
 */
using WELBEBEX.ExportImport.Core;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WELBEBEX.Export
{
    class AxisWidthExport
    {
        public static void Save(string axisName, CRoadAxis axis)
        {
            var left = GetItems(true, axis);
            var right = GetItems(false, axis);

            var columns = CreateColumns(left, right);
            var table = new ExportTable(columns);

            var lines = table.Create();
            SaveFile(axisName, lines);
        }

        public static void Save(string axisName, IReadOnlyList<CRoadWidthItem> leftItems, IReadOnlyList<CRoadWidthItem> rightItems)
        {
            var left = GetItems(leftItems);
            var right = GetItems(rightItems);

            var columns = CreateColumns(left, right);
            var table = new ExportTable(columns);

            var lines = table.Create();
            SaveFile(axisName, lines);
        }

        /// <summary>
        /// Proposes a name built from the axis name, so axis "A1" gives "WidthFile-A1.wdh". A
        /// cancelled dialog writes nothing; otherwise WriteAllLines creates or overwrites the
        /// chosen file.
        /// </summary>
        private static void SaveFile(string axisName, List<string> lines)
        {
            var nameBasis = FileNameManager.CreateForWidth(axisName);

            SaveFileDialog dialog = new SaveFileDialog();
            var ext = FileNameManager.WidthFileExtension;
            dialog.Filter = $"Width file (." + ext + ")|*." + ext + "|" + "All files | *.*";
            dialog.FileName = nameBasis;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.File.WriteAllLines(dialog.FileName, lines.ToArray());
            }
        }

        /// <summary>
        /// Keeps only the vertices the axis reports successfully. A failed index is skipped, but
        /// Index still equals the vertex position, so indices can have gaps. ExtraValue stays 0 on
        /// this path.
        /// </summary>
        private static List<StationData> GetItems(bool isLeft, CRoadAxis axis)
        {
            var ret = new List<StationData>();

            var count = axis.CrossSlopeVertexCount(isLeft);

            for (short i = 0; i < count; i++)
            {
                if (axis.GetCrossSlopeVertex(isLeft, i, out var station, out var slope))
                {
                    var item = new StationData(station, slope, i);
                    ret.Add(item);
                }
            }

            return ret;
        }

        private static List<StationData> GetItems(IReadOnlyList<CRoadWidthItem> items)
        {
            var ret = new List<StationData>();

            for (short i = 0; i < items.Count; i++)
            {
                var x = items[i];
                var item = new StationData(x.Station, x.Value, i, x.StationString, x.ValueString);
                // The cast stores the enum's numeric value, so e2Parabel is written as 2 in the
                // third column of its side.
                item.ExtraValue = (int)x.ConnType;
                ret.Add(item);
            }

            return ret;
        }

        private static List<Column> CreateColumns(List<StationData> left, List<StationData> right)
        {
            var columns = new List<Column>
            {
                new Column(),
                new Column(),
                new Column(),
                new Column(),
                new Column(),
                new Column()
            };

            // Every column gets the same first header text, so ExportTable merges it into one cell
            // across all six columns. The second row merges into one cell per side, and the third
            // row stays one cell per column.
            columns.ForEach(x => x.Header.Add("Fahrbahnbreiten"));
            columns[0].Header.Add("Links");
            columns[0].Header.Add("Station");
            columns[1].Header.Add("Links");
            columns[1].Header.Add("Breite");
            columns[2].Header.Add("Links");
            columns[2].Header.Add("Übergang");
            columns[3].Header.Add("Rechts");
            columns[3].Header.Add("Station");
            columns[4].Header.Add("Rechts");
            columns[4].Header.Add("Breite");
            columns[5].Header.Add("Rechts");
            columns[5].Header.Add("Übergang");

            // Cells are formatted from the numeric fields with six decimals. The two sides may
            // differ in length, because ExportTable pads the shorter side.
            foreach (var stationData in left)
            {
                columns[0].Data.Add(new DataItem(stationData.Station));
                columns[1].Data.Add(new DataItem(stationData.Value));
                columns[2].Data.Add(new DataItem(stationData.ExtraValue));
            }

            foreach (var stationData in right)
            {
                columns[3].Data.Add(new DataItem(stationData.Station));
                columns[4].Data.Add(new DataItem(stationData.Value));
                columns[5].Data.Add(new DataItem(stationData.ExtraValue));
            }

            return columns;
        }
    }
}
