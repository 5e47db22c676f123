/*
 * Tests File066 on fixed-column records that start with 66 and hold a level, a station and a
 * record counter, then x/y pairs, all in millimetres that are read as metres. LoadFile returns
 * axes of stations, and each station holds levels of points. SaveFile takes no axis; it writes the
 * static File066.axis, so each test loads a file, assigns that field and only then saves. The
 * saved text is compared exactly, column widths and CRLF included.
 */
using System.Collections.Generic;
using System.IO;
using Format066Holder;
using Xunit;

namespace Tests.Format066Holder
{
    public class File066Tests
    {
        // Two records of level 10 at station 20 m (5 points), one of level 20.
        const string Data =
            "66     10    20000 1  -12000  99700   -6000 100200       0 100300    6000 100100\r\n" +
            "66     10    20000 2   12000  99600\r\n" +
            "66     20    20000 1   -3000 100440       0 100500    3000 100440\r\n";

        [Fact]
        public void ReadWriteReadKeepsStationsLevelsAndPoints()
        {
            // GetTempFileName creates an empty file, which WriteAllText then overwrites.
            string f = Path.GetTempFileName();
            File.WriteAllText(f, Data);
            Axis066 axis = File066.LoadFile(f).GetAllAxes()[0];
            Station066 st = axis.GetStations()[0];
            Assert.Equal(20.0, st.Distance);
            // The five points come from two level-10 records with four and one pairs, merged into
            // one level.
            Assert.Equal(5, st.GetLevel(10).NumberOfPoints);
            Assert.Equal(-12.0, st.GetLevel(10).Points[0].X);
            // Points[1] of level 20 is the pair 0 100500, so Y is 100.5 m.
            Assert.Equal(100.5, st.GetLevel(20).Points[1].Y);

            File066.axis = axis;
            File066.SaveFile(f, new List<int> { 10, 20 }, Export066Order.ORDER_BY_STATION);
            // An identical file also means the writer splits level 10 after four pairs again and
            // repeats the record counter.
            Assert.Equal(Data, File.ReadAllText(f));
        }

        [Fact]
        public void MillimetresThatAreNotExactInMetresAreWrittenBackUnchanged()
        {
            // 1015 mm and 1005 mm read as 1.015 m and 1.005 m, which times 1000 fall just below the whole number
            const string data = "66     10     1015 1    1005   1015\r\n";
            string f = Path.GetTempFileName();
            File.WriteAllText(f, data);
            File066.axis = File066.LoadFile(f).GetAllAxes()[0];
            File066.SaveFile(f, new List<int> { 10 }, Export066Order.ORDER_BY_STATION);
            // If the writer truncated 1.015 × 1000 instead of rounding it, the output would read
            // 1014 and this comparison would fail.
            Assert.Equal(data, File.ReadAllText(f));
        }

        [Fact]
        public void ByLevelWritesOnlyListedLevelsInListOrder()
        {
            string f = Path.GetTempFileName();
            // The copy with 40000 adds a second station at 40 m to the same axis.
            File.WriteAllText(f, Data + Data.Replace("20000", "40000"));
            File066.axis = File066.LoadFile(f).GetAllAxes()[0];
            File066.SaveFile(f, new List<int> { 20 }, Export066Order.ORDER_BY_LEVEL);
            string[] lines = File.ReadAllLines(f);
            // Level 10 is left out, so only level 20 at each of the two stations remains.
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("66     20    20000", lines[0]);
            Assert.StartsWith("66     20    40000", lines[1]);
        }

        [Fact]
        public void RecordWithBadNumberIsReportedWithItsLine()
        {
            string f = Path.GetTempFileName();
            File.WriteAllText(f, "header\r\n66     1x    20000 1  -12000  99700\r\n");
            var e = Assert.Throws<System.FormatException>(() => File066.LoadFile(f));
            Assert.StartsWith("Line 2 has data in invalid format", e.Message);
        }
    }
}
