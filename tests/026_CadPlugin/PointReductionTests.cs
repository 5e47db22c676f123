using System.IO;
using System.Linq;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    /// <summary>
    /// Tests in the "CadHost" collection never run in parallel, which they must not, because they
    /// share one CAD host and its active document.
    /// </summary>
    [Collection("CadHost")]
    public class PointReductionTests
    {
        /// <summary>A flat 4 × 4 grid of points 1 m apart at height 100, but (1,1) at 101.</summary>
        static string PointsFile()
        {
            // A random file name gives each call its own file, so tests cannot read each other's
            // points.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xyz");
            // The header line comes first. Each point line reads like "1.0 1.0 101.00", with x as
            // the outer loop, so 16 lines follow.
            File.WriteAllLines(file, new[] { "X Y Z" }.Concat(
                from x in Enumerable.Range(0, 4) from y in Enumerable.Range(0, 4) select $"{x}.0 {y}.0 {(x == 1 && y == 1 ? 101 : 100)}.00"));
            return file;
        }

        [Fact]
        public void ReductionKeepsOnePointPerCellAndThoseThatDifferInHeight()
        {
            // Two passes of 2 m cells, the second shifted by half a cell.
            var output = Session("123PointReduction", "0.3", "2;2", PointsFile(), "buttonDraw", "", "LIST", "");
            // 16 = 5 + 11. One point stays for each of the four 2 m cells, plus (1,1), whose
            // height stands 1 m above the rest.
            Assert.Contains("Total points(reduced/skipped): 16 (5 / 11)", output);
            // The text up to '(' is cut off so only coordinates are compared. Sorting makes the
            // check independent of drawing order.
            Assert.Equal(new[] { "(0,0,100)", "(0,2,100)", "(1,1,101)", "(2,0,100)", "(2,2,100)" },
                Listed(output).Select(l => l.Substring(l.IndexOf('('))).OrderBy(p => p));
        }

        [Fact]
        public void AllLoadedPointsAreDrawnOnTheirLayer()
        {
            // With only "all loaded" ticked, all 16 points are drawn on AllPoints and no reduced
            // ones are drawn.
            var output = Session("123PointReduction", "0.3", "2;2", PointsFile(), "checkBoxReduced=False", "checkBoxAllLoaded=True", "buttonDraw", "", "LIST", "");
            Assert.Equal(16, Listed(output).Count(l => l.Contains("POINT layer AllPoints:")));
        }

        [Fact]
        public void PerformanceTestsReportTheRemainingPointsOfEachCellSize()
        {
            Installation.Make();
            // The configured folder may hold backslashes, which would not separate folders in the
            // combined path here.
            var report = Path.Combine(GlobalConfig.DirectoryManager.Instance.DocumentsAsciiDir.Replace('\\', '/'), "reduce test results.html");
            // File.Delete does not throw on a missing file. Deleting first makes the read below
            // see only this run's report.
            File.Delete(report);
            Session("123PointReductionTests", "1", "30", PointsFile());
            var html = File.ReadAllText(report);
            // The first size keeps all 16 loaded points. The second keeps 5, the same count as the
            // interactive reduction.
            Assert.Matches("<tr><td>1</td><td[^>]*>0.30</td><td[^>]*>16</td><td[^>]*>16</td>", html);
            Assert.Matches("<tr><td>2</td><td[^>]*>0.30</td><td[^>]*>16</td><td[^>]*>5</td>", html);
        }
    }
}
