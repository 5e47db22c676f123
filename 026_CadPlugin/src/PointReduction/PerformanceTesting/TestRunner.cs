/*
 * Runs the point reduction over one or more point files chosen by the user with a generated list
 * of settings, times the runs, and writes an HTML comparison table that is opened in the default
 * browser. RunPerformanceTest picks files through GetFiles, builds one SingleFileTestResults per
 * run and starts one task per run. Each task calls SingleFileTests, which loads the points and
 * starts one more task per settings entry to fill the Statistics. After all tasks finish, runs
 * that share a file name are checked for equal results, and PrintMultipleFilesTestResultsHtml
 * renders the table from Stats, Settings and the per-run timings. Stats and Settings of one run
 * are indexed in parallel, and the table reads every run at the same settings index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CadPlugin.PointReduction.PerformanceTesting
{
    class TestRunner
    {
        static bool DetailedReport = true;

        /// <summary>
        /// SingleFile runs one file once per delta height; MultipleFiles runs each chosen file once
        /// with the first delta height.
        /// </summary>
        public enum TestType
        {
            SingleFile, 
            MultipleFiles
        }

        /// <summary>
        /// Asks the user for point files through open-file dialogs and returns their paths, or null
        /// when the first dialog is cancelled. In MultipleFiles mode the dialog reopens after each
        /// pick until the user cancels, so the same file may be picked more than once; such repeats
        /// are what VerifyMultipleFilesResults compares.
        /// </summary>
        static List<string> GetFiles(TestType type)
        {
            List<string> fileNames = null;

            var filter = "XYZ files (*.xyz;*.dat;*.data)|*.xyz;*.dat;*.data|All Files (*.*)|*.*";
            switch (type)
            {
                case TestType.SingleFile:
                    var ofd = new OpenFileDialog();
                    ofd.CheckFileExists = true;
                    ofd.Filter = filter;
                    if (ofd.ShowDialog() == DialogResult.OK)
                        fileNames = new List<string>() { ofd.FileName };
                    break;
                case TestType.MultipleFiles:
                    while (true)
                    {
                        ofd = new OpenFileDialog();
                        ofd.CheckFileExists = true;
                        ofd.Filter = filter;
                        if (ofd.ShowDialog() == DialogResult.OK)
                        {
                            // Created only on the first accepted pick, so cancelling at once keeps
                            // the null that makes RunPerformanceTest return early.
                            fileNames ??= new List<string>();
                            fileNames.Add(ofd.FileName);
                        }
                        else
                            break;
                    }
                    break;
            }

            return fileNames;
        }

        /// <summary>
        /// Runs the whole test: picks files, builds one result entry and one height per run,
        /// processes all runs in parallel, checks repeated files in MultipleFiles mode, and writes
        /// and opens the HTML report.
        /// </summary>
        public static void RunPerformanceTest(TestType test, double[] deltaHeights)
        {
            var allFileResults = new List<SingleFileTestResults>();

            double[] heights = null;
            var fileNames = GetFiles(test);
            if (fileNames == null)
                return;
            switch (test)
            {
                // One entry per delta height, all for the same file; for example, heights {0.1,
                // 0.2, 0.5} give three runs of that file, and heights is indexed the same way.
                case TestType.SingleFile:
                    heights = deltaHeights;
                    allFileResults = heights
                        .Select(x => new SingleFileTestResults()
                        {
                            FileName = fileNames[0]
                        })
                        .ToList();
                    break;
                // Every file uses deltaHeights[0]; heights is filled to the file count so each
                // task can look up its height by its own index.
                case TestType.MultipleFiles:
                    var deltaHeight = deltaHeights[0];
                    heights = Enumerable.Repeat<double>(deltaHeight, fileNames.Count).ToArray();
                    allFileResults = fileNames
                        .Select(x =>
                            new SingleFileTestResults()
                            {
                                FileName = x
                            })
                        .ToList();
                    break;
            }

            // Started after file selection, so time spent in the dialogs is left out; it measures
            // all runs together in parallel, which is why it can be less than the sum of the
            // per-run times.
            var timer = Stopwatch.StartNew();

            var tasks = new Task[allFileResults.Count];
            var filesProcessingTimeMs = new double[allFileResults.Count];
            for (int fileIndex = 0; fileIndex < allFileResults.Count; fileIndex++)
            {
                // Copied into a loop-local variable so each lambda captures its own index rather
                // than the shared loop counter.
                int taskIndex = fileIndex;
                var singleFileResult = allFileResults[fileIndex];
                tasks[fileIndex] = Task.Run(()
                    =>
                    {
                        var processingTimer = Stopwatch.StartNew();
                        SingleFileTests(singleFileResult, heights[taskIndex]);
                        processingTimer.Stop();
                        // Each task writes only its own slot, so the array needs no locking.
                        filesProcessingTimeMs[taskIndex] = processingTimer.ElapsedMilliseconds;
                    });
            }

            // Polls every 200 ms. The loop exits once the combined task has completed; a failed
            // or cancelled task is rethrown.
            var allTasks = Task.Run(() => Task.WhenAll(tasks));
            for (; ; ) // busy waiting
            {
                if (allTasks.IsCompleted)
                {
                    allTasks.Wait();
                    break;
                }

                Task.Delay(200).Wait(); // 200 - check task status every 200 milliseconds
            }

            timer.Stop();

            // In SingleFile mode every run shares the file name but uses a different height, so
            // differing results are expected and are not compared.
            if (test == TestType.MultipleFiles)
                VerifyMultipleFilesResults(allFileResults);

            var html = PrintMultipleFilesTestResultsHtml(allFileResults, filesProcessingTimeMs, timer.ElapsedMilliseconds, test);

            // The directory string is joined without a separator, so it must already end with one;
            // the report file is overwritten on every test.
            var filePath = GlobalConfig.DirectoryManager.Instance.DocumentsAsciiDir;
            var fileName = "reduce test results.html";
            var fileFullPath = filePath + fileName;

            // Save the HTML to a file
            File.WriteAllText(fileFullPath, html);

            // Open the HTML file in the default web browser
            Process.Start(new ProcessStartInfo(fileFullPath) { UseShellExecute = true });
        }

        /// <summary>
        /// For every pair of runs with the same file name, compares their Stats entry by entry and
        /// shows one error box per mismatching pair, listing the lengths of each differing settings
        /// entry. Comparing by index works because both runs used the same delta height and so the
        /// same settings order; a run of an empty file has no Stats and adds no entries.
        /// </summary>
        private static void VerifyMultipleFilesResults(List<SingleFileTestResults> results)
        {
            var fileNames = results.Select(x => x.FileName).ToArray();
    
            // Loop through all pairs of FileName values
            for (int i = 0; i < fileNames.Length - 1; i++)
            {
                for (int j = i + 1; j < fileNames.Length; j++)
                {
                    if (fileNames[i] == fileNames[j])
                    {
                        string fitsLengths = "";
                        for (int si = 0; si < results[i].Stats.Count; si++)
                            if (!ValidateResults(results[i].Stats[si], results[j].Stats[si]))
                            {
                                fitsLengths += results[i].Stats[si].Settings.GetCommaDelimitedLengths() + " / ";
                            }

                        if (fitsLengths != "")
                        {
                            var message
                                = $"Results for files \"({i}){Path.GetFileName(fileNames[i])}\" and \"({j}){Path.GetFileName(fileNames[j])}\" do not match!"
                                + $"Lengths: {fitsLengths}";

                            System.Windows.Forms.MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two runs agree when they leave the same number of points; other statistics such as
        /// timings are not compared.
        /// </summary>
        private static bool ValidateResults(Statistics left, Statistics right)
        {
            if (left.PointsRemainingAfterReduction != right.PointsRemainingAfterReduction)
                return false;

            return true;
        }

        /// <summary>
        /// Loads the points of results.FileName, stores them with the generated settings, and
        /// reduces them once per settings entry, each on its own task. An empty file returns before
        /// anything is stored, leaving PointsData and Settings null and Stats empty. Each
        /// Statistics is added to Stats in settings order before its task starts, so Stats[i] pairs
        /// with Settings[i] however the tasks finish. All tasks read the same Points instance.
        /// </summary>
        private static void SingleFileTests(SingleFileTestResults results, double deltaHeight)
        {
            //Read points
            Points allPoints;
            using (var reader = new StreamReader(results.FileName))
            {
                allPoints = PointsFileLoader.LoadPoints(reader);
            }

            if (allPoints.TotalPoints == 0) // empty file
                return;

            results.PointsData = allPoints;

            var settings = PerformanceTestsData.CreateTestSettings(deltaHeight);
            results.Settings = settings.ToList();

            Func<double, string> convert = (double d) => d.ToStringInvariant(2);

            int index = 0;
            var tasks = new Task[settings.Count()];
            foreach (var sett in settings)
            {
                var stats = new Statistics(sett);
                results.Stats.Add(stats);
                tasks[index] = Task.Run(() => CalculateReductionForSingleSettings(stats, allPoints, convert, index, sett));
                index++;
            }

            // Blocks until every settings run ends; a failure in any of them surfaces here as an
            // AggregateException, which then fails the outer task in RunPerformanceTest.
            Task.WaitAll(tasks);
        }

        /// <summary>
        /// Runs one reduction and fills stats; the reduced point groups are built but not kept,
        /// because only the statistics are reported. TotalPointsCount is set afterwards so the
        /// report can compute the percentage columns.
        /// </summary>
        private static void CalculateReductionForSingleSettings(Statistics stats, Points allPoints, Func<double, string> convert, int index, UserSettings sett)
        {
            var pointsGroups = new ReducedPoints();
            ReductionRunner.PerformCalculations(allPoints, sett, stats, pointsGroups);
            stats.TotalPointsCount = allPoints.TotalPoints;
        }

        /// <summary>
        /// Builds the report as a table with one column group per run and one row per settings
        /// entry, followed by a row of per-run times and the total running time. Rows follow
        /// results[0].Settings, and every run's Stats is read at the same index, so all runs must
        /// share that settings order; each run also needs at least one Stats entry for the
        /// threshold step.
        /// </summary>
        private static string PrintMultipleFilesTestResultsHtml(List<SingleFileTestResults> results, double[] fileTimesMs, double totalTimeMs, TestType test)
        {
            var html = new StringBuilder();

            // HTML header and table
            html.Append("<html><head>");
            html.Append("<style> table {border-collapse: collapse}td{border-left:1px solid black; padding:3px 5px;} td{border-bottom:1px solid black;} .mycolor{background-color:lightgrey} tr:hover { border: 2px solid black}.best10Percent {background-color: #e8b9b9}.minimumPoint { background-color: #aae6aa}</style>");
            html.Append("</head><body>");
            html.Append("<table>");

            // A SingleFile column group has its own delta Z column plus four value columns; in
            // MultipleFiles all runs share one height, which is shown once in a separate column
            // after the lengths.
            int colsInFileCount = test == TestType.SingleFile ? 5 : 4;
            string deltaZsCol = test == TestType.MultipleFiles ? $"<td>Delta Z</td>" : "";
            var firstRow = $"<tr><td stlye='padding-right:10px;'>Lengths</td>{deltaZsCol}<td colspan='{colsInFileCount}'>" + string.Join($"</td><td colspan='{colsInFileCount}'>", results.Select(x => Path.GetFileName(x.FileName))) + $"</td></tr>";
            html.Append(firstRow);


            // HTML row for header
            int filesCount = results.Count;
            var headerRow = "<tr><td>&nbsp</td>";
            for (int i = 0; i < filesCount; i++)
            {
                if (test == TestType.SingleFile)
                    headerRow += "<td>delta Z</td>";
                else if (i == 0)
                    headerRow += "<td></td>";
                headerRow += "<td>Total points</td><td>Remaining pts</td><td>Time</td><td>Percent</td>";
            }
            headerRow += "</tr>";

            html.Append(headerRow);

            int[] settingsMinimums = new int[results.Count];
            int[] settingsMin10Percent = new int[results.Count];
            // Per run, finds the smallest remaining count and the count at index floor(n * 0.11)
            // of the ascending list; for example, 30 settings give index 3, the fourth smallest.
            // Cells at or below that count are shaded as best, and cells equal to the minimum also
            // get the minimum shade.
            for (int f = 0; f < results.Count; f++)
            {
                var singleFileResults = results[f];
                var sortedList = singleFileResults.Stats.Select(x => x.PointsRemainingAfterReduction).OrderBy(x => x).ToList();
                var min10PercentIndex = (int)(sortedList.Count * 0.11);
                settingsMin10Percent[f] = sortedList[min10PercentIndex];
                settingsMinimums[f] = sortedList[0];
            }

            // HTML rows for data
            for (int settingsIndex = 0; settingsIndex < results[0].Settings.Count; settingsIndex++)
            {
                headerRow = "";
                html.Append("<tr>");
                // Row label lists each field's cell length, with (o) marking those that apply an
                // offset, for example 10,20(o),40.
                var col = string.Join(",", results[0].Settings[settingsIndex].FieldLength.Select(x => x.CellLength.ToString() + (x.ApplyOffset ? "(o)" : "")));
                headerRow += "<td>" + col + "</td>";
                html.Append(headerRow);

                headerRow = "";
                // Lowest remaining percentage across all runs for this settings row; for example,
                // runs at 12.50% and 9.80% give 9.80, and only that cell gets the black border
                // below.
                var min10 = results.Min(x =>
                {
                    var stats = x.Stats[settingsIndex];
                    return 100.0 * stats.PointsRemainingAfterReduction / stats.TotalPointsCount;
                });

                for (int f = 0; f < results.Count; f++)
                {
                    var singleFileResults = results[f];
                    var stats = singleFileResults.Stats[settingsIndex];
                    var isMinimumPoint = stats.PointsRemainingAfterReduction <= settingsMinimums[f];
                    var isBest10PercentPoint = stats.PointsRemainingAfterReduction <= settingsMin10Percent[f];
                    var cssClass = "class='";
                    // Even-indexed runs get a grey background so that neighbouring column groups
                    // can be told apart.
                    if (f % 2 == 0) cssClass += " mycolor ";
                    if (isBest10PercentPoint) cssClass += " best10Percent ";
                    if (isMinimumPoint) cssClass += "minimumPoint ";
                    cssClass += "'";

                    // SingleFile writes each run's own height in its group; MultipleFiles writes
                    // the shared height once, before the first group, to match the header layout.
                    if (f==0|| test == TestType.SingleFile)
                    {
                        var hd = singleFileResults.Settings[settingsIndex].HeightDelta;
                        var bolded = test == TestType.SingleFile ? cssClass : "";
                        headerRow += $"<td {bolded}>{((double)hd).ToStringInvariant(2)}</td>";
                    }

                    headerRow += $"<td {cssClass}>{((double)stats.TotalPointsCount).ToStringInvariant(0, true)}</td>";
                    headerRow += $"<td {cssClass}>{((double)stats.PointsRemainingAfterReduction).ToStringInvariant(0, true)}</td>";
                    headerRow += $"<td {cssClass}>{((double)stats.PointsProcessedDuration).ToStringInvariant(0, true)}ms</td>";
                    var percentLeft = 100.0 * stats.PointsRemainingAfterReduction / stats.TotalPointsCount;
                    var percentAdditionalStyle = "";
                    // A tolerance test marks the cell whose percentage matches the row minimum,
                    // which was computed by the same formula.
                    if (Math.Abs(percentLeft - min10) < 0.0001) percentAdditionalStyle = " style='border:2px solid black' ";
                    headerRow += $"<td {cssClass} {percentAdditionalStyle}>{((double)percentLeft).ToStringInvariant(2)}%</td>";
                }

                html.Append(headerRow);
                html.Append("</tr>");
            }

            // Footer row: after the label, each run adds colsInFileCount - 3 empty cells, its
            // processing time converted from milliseconds to seconds, and one more empty cell.
            html.Append("<tr><td colspan='1'>Total time:</td>");
            if (test == TestType.MultipleFiles) 
                html.Append($"<td></td>");
            foreach (var fileTime in fileTimesMs)
            {
                html.Append(string.Join("", Enumerable.Repeat("<td>&nbsp</td>", colsInFileCount - 3)));
                html.Append($"<td>{((double)(fileTime / 1000.0)).ToStringInvariant(2)}s</td>");
                html.Append($"<td></td>");
            }
            html.Append("</tr>");

            // HTML footer
            html.Append("</table>");
            // Wall time of the whole parallel test, from the start of the tasks to the end of
            // polling.
            html.Append($"<p>Total program running time: {((double)(totalTimeMs / 1000.0)).ToStringInvariant(2)}s</p>");
            html.Append("</body></html>");

            return html.ToString();
        }
    }
}
