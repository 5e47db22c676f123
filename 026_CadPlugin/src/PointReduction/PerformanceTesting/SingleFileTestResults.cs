/*
 * Holds one test run: the file read, its loaded points, the settings tried, and one Statistics per
 * setting.
 */
using System.Collections.Generic;

namespace CadPlugin.PointReduction.PerformanceTesting
{
    class SingleFileTestResults
    {
        public string FileName { get; set; }
        public Points PointsData { get; set; }
        public List<UserSettings> Settings { get; set; }
        public List<Statistics> Stats { get; set; } = new();
    }
}
