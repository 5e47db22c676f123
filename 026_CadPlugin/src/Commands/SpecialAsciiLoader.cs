/*
 * Imports a height grid from a text raster whose six header lines follow the ESRI ASCII grid
 * layout and draws it as DBPoints. Start wraps Begin so that any exception shows a message box and
 * is logged. Begin parses the header and rows into a height array and a keep-mask and asks for a
 * reduction threshold. ReducePoints then clears the mask for cells whose nearest kept neighbours
 * all lie within that threshold. Finally Begin writes one point per cell, putting kept cells on a
 * visible layer and the rest on a frozen one, with GetSurroundingIndexes supplying the neighbour
 * search.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BlocksAttributes;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyLog;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Commands
{
    class SpecialAsciiLoader
    {
        public static void Start(Document doc)
        {
            try
            {
                Begin(doc);
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to load lidar file. Check log for details");
                MyTraceSource.Error("Unable to process lidar file.\r\nError: " + e);
            }
        }

        private static void Begin(Document doc)
        {
            // ascii files header
            //ncols         458
            //nrows         651
            //xllcorner     452057
            //yllcorner     5006352
            //cellsize      1.0
            //NODATA_value  -9999

            OpenFileDialog fd = new OpenFileDialog();
            fd.CheckFileExists = true;
            fd.Filter = "Any file (*.*)|*.*";

            Stopwatch sw = new Stopwatch();
            sw.Start();

            if (fd.ShowDialog() != DialogResult.OK)
                return;

            string path = fd.FileName;
            string[] lines = File.ReadAllLines(path);
            // This is set before any parsing so double.Parse reads '.' decimals; it stays set on
            // this thread after the command ends.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; // stored values are in point format

            // Header values are read at fixed offsets matching the keyword lengths 5, 5, 9, 9, 8
            // and 12, so each line must start with its keyword at column 0; the row width used
            // later comes from the data, not from ncols.
            int ncol = int.Parse(lines[0].Substring(5).Trim());
            int nrows = int.Parse(lines[1].Substring(5).Trim());

            List<List<double>> heights = new List<List<double>>(nrows);
            double baseX = double.Parse(lines[2].Substring(9).Trim());
            double baseY = double.Parse(lines[3].Substring(9).Trim());
            double cellSize = double.Parse(lines[4].Substring(8));
            double nodataValue = double.Parse(lines[5].Substring(12));

            int maxRecordsCount = 0;
            int i = 0;

            CadProgressBar.StartLongOperation(nrows);

            List<double> lineHeights = new List<double>();
            for (int j = lines.Length - 1; j > 5; j--)
            {
                // Split on spaces; runs of spaces give no empty tokens.
                string[] nodes = lines[j].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // The widest row sets the array width, and shorter rows leave their missing cells
                // false in the mask and 0 in heights.
                if (maxRecordsCount < nodes.Length) maxRecordsCount = nodes.Length;
                foreach (string node in nodes)
                {
                    double newHeight = double.Parse(node);
                    lineHeights.Add(newHeight);
                }
                i++;
                heights.Add(lineHeights);
                lineHeights = new List<double>();

                CadProgressBar.PerformStep();
            }

            Debug.WriteLine($"Loading file and parsing: {sw.ElapsedMilliseconds} ms");
            sw.Restart();

            int totalLinesCount = i;
            // Both arrays are indexed [position in row, row], which is [x, y] in drawing terms.
            bool[,] skippingMask = new bool[maxRecordsCount, totalLinesCount];
            double[,] fullHeights = new double[maxRecordsCount, totalLinesCount];

            int currentColumn = 0;
            int currentValueIndex = 0;
            long totalPointsCount = 0;
            long pointCount = 0;
            
            foreach (List<double> heightList in heights)
            {
                foreach (double value in heightList)
                {

                    // true means keep: a cell is masked out here only when it equals NODATA_value.
                    skippingMask[currentValueIndex, currentColumn] =
                        value.AreEqual(nodataValue) == false; // ez will create DBPoint for skipping mask
                    fullHeights[currentValueIndex, currentColumn] = value;
                    currentValueIndex++;
                }
                currentValueIndex = 0;
                currentColumn++;
            }

            Debug.WriteLine($"Preparing mask: {sw.ElapsedMilliseconds} ms");
            sw.Restart();

            PromptDoubleOptions getDouble =
                new PromptDoubleOptions("Set reduction: ")
                {
                    DefaultValue = 0.1
                };

            var res = doc.Editor.GetDouble(getDouble);
            if (res.Status != PromptStatus.OK)
                return;

            // Any negative value skips reduction, and 0 removes nothing because no difference is
            // below 0. With 0.1, a cell at 10.00 whose nearest kept neighbours are 10.04, 9.97,
            // 10.02 and 9.95 is dropped.
            double flatRate = res.Value;
            if (flatRate >= 0)
                ReducePoints(flatRate, skippingMask, fullHeights);

            Debug.WriteLine($"Reducing points: {sw.ElapsedMilliseconds} ms");
            sw.Restart();


            CadProgressBar.EndLongOperation();
            CadProgressBar.StartLongOperation(totalLinesCount);

            // Layer names carry the threshold with three decimals, so 0.1 gives reducted_0.100 and
            // reducted_0.100_skipped_points.
            string currentLayer = "reducted_" + flatRate.ToString("0.000");
            string notSelectedLayer = currentLayer + "_skipped_points";
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, currentLayer);
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, notSelectedLayer);
            CADLayerHelper.SetLayersFrozenState(doc, true, notSelectedLayer); // hide temporary layer

            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
            {
                TransactionData td = new TransactionData(doc, t);
                double yOffset = 0;

                currentColumn = 0;
                for (; currentColumn < totalLinesCount; currentColumn++)
                {
                    double xOffset = 0;
                    currentValueIndex = 0;
                    for (; currentValueIndex < maxRecordsCount; currentValueIndex++)
                    {
                        // Every cell gets a point, including NODATA, padded and reduced cells,
                        // which go to the frozen layer at their stored height.
                        DBPoint p = t.CreateEntity<DBPoint>(td.Btr);
                        // Each position is the lower-left corner plus index × cellsize, built by
                        // repeated addition of cellSize.
                        p.Position = new Point3d(baseX + xOffset, baseY + yOffset,
                            fullHeights[currentValueIndex, currentColumn]);
                        if (skippingMask[currentValueIndex, currentColumn])
                        {
                            p.Layer = currentLayer;
                            pointCount++;
                        }
                        else
                        {
                            p.Layer = notSelectedLayer;
                        }

                        totalPointsCount++;
                        xOffset += cellSize;
                    }
                    yOffset += cellSize;
                    CadProgressBar.PerformStep();
                }

                t.Commit();
            }

            CadProgressBar.EndLongOperation();

            Debug.WriteLine($"Creating DBPoints: {sw.ElapsedMilliseconds} ms");
            sw.Stop();

            doc.Editor.WriteMessage($"Total points created: {pointCount} \n");
            doc.Editor.WriteMessage($"Total points skipped: {totalPointsCount - pointCount} \n");
            doc.Editor.WriteMessage($"Total points found: {totalPointsCount} \n");
            // These strings are queued and run after the command returns, issuing ZOOM with its
            // Extents option.
            doc.SendStringToExecute(".ZOOM ", false, false, false);
            doc.SendStringToExecute("_e ", false, false, false);
        }

        /// <summary>
        /// Smooths heights in place rather than masking them. For each interior cell whose four
        /// nearest kept neighbours all differ by less than flatRate, the height becomes the mean of
        /// the left and right neighbours; left 10.04 and right 9.98 give 10.01. Later cells then
        /// compare against heights already changed.
        /// </summary>
        private static void RemoveSpikePoints(double flatRate, bool[,] mask, double[,] heights)
        {
            int xSize = mask.GetLength(0);
            int ySize = mask.GetLength(1);

            int reducedPoints = 0;

            // reduce points
            for (int x = 1; x < xSize - 1; x++)
            {
                for (int y = 1; y < ySize - 1; y++)
                {
                    // check neighbours and make flat points if differance is small. Check around every point.
                    var surroundingIndexes = GetSurroundingIndexes(x, y, mask, heights);

                    double mainPointValue = heights[x, y];
                    double leftDiff = heights[x, surroundingIndexes.Left] - mainPointValue;
                    double rightDiff = heights[x, surroundingIndexes.Right] - mainPointValue;
                    double topDiff = heights[surroundingIndexes.Top, y] - mainPointValue;
                    double bottomDiff = heights[surroundingIndexes.Bottom, y] - mainPointValue;

                    if (Math.Abs(leftDiff) < flatRate &&
                        Math.Abs(rightDiff) < flatRate &&
                        Math.Abs(topDiff) < flatRate &&
                        Math.Abs(bottomDiff) < flatRate)
                    {
                        heights[x, y] =
                            (heights[x, surroundingIndexes.Left] + heights[x, surroundingIndexes.Right]) / 2;
                        reducedPoints++;
                    }
                }
            }

            Debug.WriteLine($"Total reduced points: {reducedPoints}");
        }

        /// <summary>
        /// For each direction, steps outward from the adjacent cell while the mask is false and
        /// returns the first kept index, but stops at 0 or the last index even if that cell is not
        /// kept. Left and Right move along the second index, Top and Bottom along the first. For
        /// example, y = 5 with mask[x,4] false and mask[x,3] true gives Left = 3.
        /// </summary>
        private static SurroundingIndexes GetSurroundingIndexes(int currentX, int currentY, bool[,] mask, double[,] heights)
        {
            SurroundingIndexes indexes = new SurroundingIndexes();
            indexes.CurrentX = currentX;
            indexes.CurrentY = currentY;

            int xSize = mask.GetLength(0);
            int ySize = mask.GetLength(1);

            int currentSelection = currentY - 1;
            while (currentSelection > 0 && mask[currentX, currentSelection] == false)
                currentSelection--;
            indexes.Left = currentSelection;

            currentSelection = currentY + 1;
            while (currentSelection < ySize - 1 && mask[currentX, currentSelection] == false)
                currentSelection++;
            indexes.Right = currentSelection;

            currentSelection = currentX - 1;
            while (currentSelection > 0 && mask[currentSelection, currentY] == false)
                currentSelection--;
            indexes.Top = currentSelection;

            currentSelection = currentX + 1;
            while (currentSelection < xSize - 1 && mask[currentSelection, currentY] == false)
                currentSelection++;
            indexes.Bottom = currentSelection;

            return indexes;
        }

        /// <summary>
        /// Only interior cells are tested, so the outer ring of the grid is never reduced and
        /// heights stay unchanged. The mask is updated during the scan, so a cell just removed is
        /// skipped by later neighbour searches, which compare against farther kept cells instead;
        /// results therefore depend on scan order.
        /// </summary>
        private static void ReducePoints(double reduction, bool[,] mask, double[,] heights)
        {
            int xSize = mask.GetLength(0);
            int ySize = mask.GetLength(1);

            for (int x = 1; x < xSize - 1; x++)
                for (int y = 1; y < ySize - 1; y++)
                {
                    var surroundingIndexes = GetSurroundingIndexes(x, y, mask, heights);
                    double mainPointValue = heights[x, y];
                    double leftDiff = heights[x, surroundingIndexes.Left] - mainPointValue;
                    double rightDiff = heights[x, surroundingIndexes.Right] - mainPointValue;
                    double topDiff = heights[surroundingIndexes.Top, y] - mainPointValue;
                    double bottomDiff = heights[surroundingIndexes.Bottom, y] - mainPointValue;

                    if (Math.Abs(leftDiff) < reduction &&
                        Math.Abs(rightDiff) < reduction &&
                        Math.Abs(topDiff) < reduction &&
                        Math.Abs(bottomDiff) < reduction)
                    {
                        mask[x, y] = false;
                    }
                }
        }

        /// <summary>
        /// Holds the neighbour indices found for one cell: Top and Bottom index the first array
        /// dimension, Left and Right the second.
        /// </summary>
        private class SurroundingIndexes
        {
            public int CurrentX { get; set; }
            public int CurrentY { get; set; }
            public int Top { get; set; }
            public int Bottom { get; set; }
            public int Left { get; set; }
            public int Right { get; set; }
        }
    }
}
