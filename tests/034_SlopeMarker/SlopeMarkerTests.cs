using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Xunit;

namespace Tests.SlopeMarker
{
    [Collection("CadHost")]
    public class SlopeMarkerTests
    {
        /// <summary>A typed CadHost session with 034 loaded; returns the entities LIST shows at the end.</summary>
        static List<string> Session(params string[] lines)
        {
            var input = new Queue<string>(lines.Concat(new[] { "LIST", "", "QUIT" }));
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(global::SlopeMarker.MyPlugin).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            return output.ToString().Replace("\r", "").Split('\n').Where(l => l.Contains(" layer ")).ToList();
        }

        [Fact]
        public void MarksAlternateLongAndShortFromTheHigherEdgeEveryUnit()
        {
            // bottom edge 35, top edge 36; the first pick counts as the higher one
            var listed = Session("PLINE", "0,0", "10,0", "", "PLINE", "0,3", "10,3", "", "Command_SlopeMarker", "36", "35");
            var full = listed.Where(l => l.Contains("layer 1234_Lines:")).ToList();
            Assert.Equal(10, full.Count);
            Assert.Contains(full, l => l.Contains("from (2,3,0) to (2,0,0), length 3"));
            Assert.Contains(full, l => l.Contains("from (3,3,0) to (3,1.5,0), length 1.5"));
            Assert.Equal(5, listed.Count(l => l.Contains("layer 1234_Lines_short:")));
        }
    }
}
