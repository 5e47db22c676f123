using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System.Windows.Forms;
using CadPlugin.PointReduction.CAD;
using CadPlugin.PointReduction.PerformanceTesting;
using CadPlugin.PointReduction.Views;


namespace CadPlugin.PointReduction
{
    internal class PointReductionCommand
    {
        static string LastDeltaZs = "30,50,70";
        static int LastDeltaZ = 30;

        internal static void RunPerformanceTests(Document doc)
        {
            var promptOptions = new PromptIntegerOptions("Test type: 1 - single file; 2 - multiple files");
            promptOptions.DefaultValue = 1;
            promptOptions.AllowArbitraryInput = false;
            promptOptions.AllowNone = false;
            var res = doc.Editor.GetInteger(promptOptions);
            if (res.Status != PromptStatus.OK) return;

            var testType = res.Value == 1 ? TestRunner.TestType.SingleFile : TestRunner.TestType.MultipleFiles;
            var deltaZList = new List<double>();
            switch (testType)
            {
                case TestRunner.TestType.SingleFile:
                    var promptOptionsString = new PromptStringOptions("Enter delta height in cm (comma delimited)");
                    promptOptionsString.DefaultValue = LastDeltaZs;
                    var resString = doc.Editor.GetString(promptOptionsString);
                    if (resString.Status != PromptStatus.OK)
                    {
                        doc.Editor.WriteMessage("Canceled");
                        return;
                    }
                    var deltasArray = resString.StringResult.Split(',');
                    string deltaZsSave = "";
                    foreach (var deltaItem in deltasArray)
                    {
                        if (string.IsNullOrEmpty(deltaItem)) continue;
                        var deltaZ = 0;
                        if (!int.TryParse(deltaItem, out deltaZ)) continue;
                        if (deltaZsSave != "") deltaZsSave += ",";
                        deltaZsSave += deltaZ;
                        deltaZList.Add(deltaZ / 100.0);
                    }
                    if (deltaZList.Count == 0) return;
                    LastDeltaZs = deltaZsSave;
                    break;
                case TestRunner.TestType.MultipleFiles:
                    promptOptions = new PromptIntegerOptions("Type delta height (cm): ");
                    promptOptions.DefaultValue = LastDeltaZ;
                    res = doc.Editor.GetInteger(promptOptions);
                    if (res.Status != PromptStatus.OK)
                    {
                        doc.Editor.WriteMessage("Canceled");
                        return;
                    }
                    LastDeltaZ = res.Value;
                    deltaZList.Add(LastDeltaZ / 100.0);
                    break;
            }

            var view = new CAD.EditorOutput(doc);
            TestRunner.RunPerformanceTest(testType, deltaZList.ToArray());
            doc.Editor.WriteMessage("Test finished");

        }
        public static void Run(Document doc)
        {
            var ed = doc.Editor;
            var db = doc.Database;

            var settings = UserSettingsHelper.GetUserSettings(ed);
            if (settings == null) return;

            var fn = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "XYZ files (*.xyz;*.dat;*.data)|*.xyz;*.dat;*.data|All Files (*.*)|*.*";
            if (dlg.ShowDialog() != DialogResult.OK) return;
            fn = dlg.FileName;

            // data holder
            var stats = new PointReduction.Statistics(settings);
            stats.StartTimer();

            // file reading
            Points? allPoints = null;
            // data from file
            using (var fileStream = new System.IO.StreamReader(fn))
            {
                allPoints = PointsFileLoader.LoadPoints(fileStream);
            }
            stats.PointsLoadedFromFileDuration = stats.StopTimer();
            if (allPoints.TotalPoints == 0) return;
            var reduced = new ReducedPoints();
            // Calculation
            ReductionRunner.PerformCalculations(allPoints, settings, stats, reduced);

            stats.TotalPointsCount = allPoints.TotalPoints;
            var allPointsCount = allPoints.TotalPoints;
            var remainingPointsCount = stats.PointsRemainingAfterReduction;
            var skippedPoints = allPointsCount - remainingPointsCount;
            var remainingPointsPercentage = 100 * (remainingPointsCount / (double)allPointsCount);

            stats.RemainingPoints = reduced;
            var form = new DrawPointsView(stats);
            form.ShowDialog();
            var res = form.Result;

            if (res == null) return; //cancel

            stats.StartTimer();
            stats.PointsRemainingAfterReduction = reduced.TotalPoints;

            if (res.DrawReducedPoints) PointCadDrawer.DrawReducedPoints(db, reduced);
            stats.DrawReducedPointsDuration = stats.StopTimer();
            if (res.DrawAllPoints)
            {
                stats.StartTimer();
                PointCadDrawer.DrawAllPoints(db, allPoints.AllPoints);
                stats.DrawAllPointsDuration = stats.StopTimer();
            }

            string TotalPointsText = "Total points(reduced/skipped)";
            string RemainingPointsText = "Remaining points";
            string PointsLoadedText = "Points loaded";
            string PointsProcessedText = "Points processed in";
            string MinimumCalculatedDistanceText = "Minimum calculated distance";
            string ReducedPointsDrawn = "Reduced points drawn in";
            string AllPointsDrawn = "All points drawn in";
#if DEBUG
            TotalPointsText = "Total points(reduced/skipped)";
            RemainingPointsText = "Remaining points";
            PointsLoadedText = "Points loaded";
            PointsProcessedText = "Points processed in";
            MinimumCalculatedDistanceText = "Minimum calculated distance";
            ReducedPointsDrawn = "Reduced points drawn in";
            AllPointsDrawn = "All points drawn in";
#else
            TotalPointsText = "Gesamt-Punkte (Reduziert/Gesamt)";
            RemainingPointsText = "Anzahl der eingelesenen Punkte in %";
            PointsLoadedText = "Lade-Zeit";
            PointsProcessedText = "Punkte verarbeitet-Zeit";
            MinimumCalculatedDistanceText = "Minimale berechnete Distanz";
            ReducedPointsDrawn = "Reduzierte Punkte werden gezeichnet in";
            AllPointsDrawn = "Alle Punkte werden gezeichnet in";
#endif


            string text = $"{TotalPointsText}: {allPointsCount} ({remainingPointsCount} / {skippedPoints})\n{RemainingPointsText}: {remainingPointsPercentage.ToStringInvariant(2)}\n";
            text += $"{PointsLoadedText}: {stats.PointsLoadedFromFileDuration}ms \n{PointsProcessedText}: {stats.PointsProcessedDuration}ms \n{MinimumCalculatedDistanceText}: X={allPoints.MinimumDistanceX.ToStringInvariant(2)} Y={allPoints.MinimumDistanceY.ToStringInvariant(2)}\n{ReducedPointsDrawn}: {stats.DrawReducedPointsDuration}ms \n{AllPointsDrawn}: {stats.DrawAllPointsDuration}ms";

            doc.SendStringToExecute("ZOOM ", true, false, false);
            doc.SendStringToExecute("_e ", true, false, false);
            MessageBox.Show(text, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            ed.WriteMessage(text);
        }
    }
}
