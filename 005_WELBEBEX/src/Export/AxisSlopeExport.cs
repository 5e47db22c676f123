/*
 * Writes the cross slope vertices of both road sides to a slope text file. Each overload first
 * turns its source, either the live axis or lists of cross slope items, into StationData lists.
 * CreateColumns lays these out as four columns (left station, left slope, right station, right
 * slope), each with a three-row header. ExportTable renders the lines, and SaveFile writes them
 * where the user chooses.
 */
using WELBEBEX.ExportImport.Core;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WELBEBEX.Export
{
    class  AxisSlopeExport
    {
        /// <summary>
        /// Export axis side data
        /// </summary>
        /// <param name="axisName">name of exported axis</param>
        /// <param name="axis">data of axis</param>
        public static void Save(string axisName, CRoadAxis axis)
        {
            var left = GetItems(true, axis);
            var right = GetItems(false, axis);
            ExportTable table = new ExportTable(CreateColumns(left, right));
            var result = table.Create();

            SaveFile(axisName, result);
        }

        public static void Save(
            string axisName,
            IReadOnlyList<CRoadCrossSlopeItem> leftItems,
            IReadOnlyList<CRoadCrossSlopeItem> rightItems)
        {
            var left = GetItems(leftItems);
            var right = GetItems(rightItems);
            ExportTable table = new ExportTable(CreateColumns(left, right));
            var result = table.Create();

            SaveFile(axisName, result);

        }

        private static void SaveFile(string axisName, List<string> result)
        {
            // The dialog suggests a file name derived from the axis name. Cancelling writes
            // nothing, and confirming overwrites an existing file with the rendered lines.
            var filename = FileNameManager.CreateForSlope(axisName);

            var dg = new SaveFileDialog();
            string extention = "slp";
            dg.Filter = $"Slope file (.{extention})|*.{extention}|All files | *.*";
            dg.FileName = filename;

            if (dg.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllLines(dg.FileName, result.ToArray());
            }
        }

        /// <summary>
        /// Vertices whose read fails are skipped, so the stored index is the COM vertex index and
        /// may have gaps.
        /// </summary>
        private static List<StationData> GetItems(bool isLeft, CRoadAxis axis)
        {
            var items = new List<StationData>();
            int count = axis.CrossSlopeVertexCount(isLeft);

            for (short i = 0; i < count; i++)
            {
                if (axis.GetCrossSlopeVertex(isLeft, i, out double station, out double value))
                {
                    var data = new StationData(station, value, i);
                    items.Add(data);
                }

            }

            return items;
        }

        /// <summary>
        /// Keeps each item's original station and value text along with the numbers, indexed by
        /// list position.
        /// </summary>
        private static List<StationData> GetItems(IReadOnlyList<CRoadCrossSlopeItem> items)
        {
            var newItems = new List<StationData>();
            for (short i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var data = new StationData(item.Station, item.Value, i, item.StationString, item.ValueString);
                newItems.Add(data);
            }

            return newItems;
        }

        private static List<Column> CreateColumns(List<StationData> left, List<StationData> right)
        {
            var columns = new List<Column>
            {
                new Column(), new Column(), new Column(), new Column()
            };

            // Every column shares the first header row; the second row names the side and the
            // third the quantity.
            columns.ForEach(x => x.Header.Add("Querneigung"));
            columns[0].Header.Add("Links");
            columns[0].Header.Add("Station");
            columns[1].Header.Add("Links");
            columns[1].Header.Add("Neigung");

            columns[2].Header.Add("Rechts");
            columns[2].Header.Add("Station");
            columns[3].Header.Add("Rechts");
            columns[3].Header.Add("Neigung");

            // Only the numeric Station and Value go into the table. Left and right columns are
            // filled independently, so they can have different lengths.
            foreach (var item in left)
            {
                columns[0].Data.Add(new DataItem(item.Station));
                columns[1].Data.Add(new DataItem(item.Value));
            }
            foreach (var item in right)
            {
                columns[2].Data.Add(new DataItem(item.Station));
                columns[3].Data.Add(new DataItem(item.Value));
            }

            return columns;
        }
    }
}
