/*
 * Checks, in an isolated run, that tracing writes to a time-stamped text file, keeps warnings with
 * the source file name and drops information below the configured level; Isolated.Run returns the
 * value given to Isolated.Return.
 */
using System.IO;
using MyLog;
using Xunit;

namespace Tests.MyLogTests
{
    public class MyLogTests
    {
        [Fact]
        public void TraceGoesToTheTextFileAtTheConfiguredLevels()
        {
            Installation.Make();
            string file = Isolated.Run(() =>
            {
                MyTraceSource.Information("not at this level");
                MyTraceSource.Warning("pipe is too short");
                // Flushed so the file holds the lines before it is read.
                MyTraceSource.Current.Flush();
                Isolated.Return(MyTraceSource.CurrentSourceFileName);
            });
            // Eight digits of date and six of time in the file name.
            Assert.Matches(@"TALNORIO log_\d{8}_\d{6}\.txt$", file);
            string text = File.ReadAllText(file);
            Assert.Contains("TRACE: ", text);
            Assert.Contains("Warning", text);
            Assert.Contains("pipe is too short", text);
            Assert.Contains("MyLogTests.cs", text);
            Assert.DoesNotContain("not at this level", text);
        }
    }
}
