/*
 * Builds the list of reduction settings a performance run works through, all sharing one height
 * delta. Each entry of the length table becomes several UserSettings whose FieldLength lists the
 * cell lengths of successive reduction passes, with or without offset.
 */
namespace CadPlugin.PointReduction.PerformanceTesting
{
    internal class PerformanceTestsData
    {
        private delegate PointsTableCellSettings PointTableSettingsDelegate(double lenght, bool offset = false);
        private static PointsTableCellSettings CreateTableSettings(double lenght, bool offset = false)
            => new PointsTableCellSettings(lenght, offset);
        public static IEnumerable<UserSettings> CreateTestSettings(double deltaHeight)
        {
            //first setup data
            PointTableSettingsDelegate TableSettingsDelegate = PerformanceTestsData.CreateTableSettings;
            var testSettings = new List<UserSettings>();
            // Each inner array is one sequence of cell lengths, applied in order as successive
            // passes.
            var allPermutations = new double[][]{
                new double[]{1},
                new double[]{2},
                new double[]{2.5},
                new double[]{3},
                new double[]{3.5},
                new double[]{4},
                new double[]{4.5},
                new double[]{5},
                new double[]{5.5},
                new double[]{2,3},
                new double[]{2,5},
                new double[]{2,5,2},
                new double[]{5,2,5},
                new double[]{2,3,2},
                new double[]{3,2,3},
                new double[]{2,4,2},
                new double[]{4,2,4}
                };


            // A single length yields two settings, plain and offset: {3} gives [3] and [3(o)]. A
            // longer sequence yields three: {2,3} gives [2,3], then [2,3,2(o),3(o)] with all
            // offset passes after the plain ones, then [2,2(o),3,3(o)]. The 9 single and 8 longer
            // entries thus produce 18 + 24 = 42 settings.
            foreach (var item in allPermutations)
            {
                if (item.Length == 1)
                {
                    var settings = new UserSettings() { HeightDelta = deltaHeight };
                    settings.FieldLength.AddRange(item.Select(x => new PointsTableCellSettings(x, false)));
                    testSettings.Add(settings);


                    settings = new UserSettings() { HeightDelta = deltaHeight };
                    settings.FieldLength.AddRange(item.Select(x => new PointsTableCellSettings(x, true)));
                    testSettings.Add(settings);
                }
                else
                {
                    var settings = new UserSettings() { HeightDelta = deltaHeight };
                    settings.FieldLength.AddRange(item.Select(x => new PointsTableCellSettings(x, false)));
                    testSettings.Add(settings);

                    settings = new UserSettings() { HeightDelta = deltaHeight };
                    settings.FieldLength.AddRange(item.Select(x => new PointsTableCellSettings(x, false)));
                    settings.FieldLength.AddRange(item.Select(x => new PointsTableCellSettings(x, true)));
                    testSettings.Add(settings);

                    // Interleaved order: each length runs plain, then offset, before the next
                    // length.
                    settings = new UserSettings() { HeightDelta = deltaHeight };
                    foreach (var len in item)
                    {
                        settings.FieldLength.Add(new PointsTableCellSettings(len, false));
                        settings.FieldLength.Add(new PointsTableCellSettings(len, true));
                    }
                    testSettings.Add(settings);
                }
            }
            return testSettings;
        }
    }
}
