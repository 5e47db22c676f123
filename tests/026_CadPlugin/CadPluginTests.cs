using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Xunit;

namespace Tests.CadPlugin
{
    [Collection("CadHost")]
    public class CadPluginTests
    {
        /// <summary>Runs a typed session of the command line with the plug-in loaded; returns what it printed.</summary>
        internal static string Session(params string[] lines)
        {
            var input = new Queue<string>(lines.Concat(new[] { "QUIT" }));
            var output = new StringWriter();
            Application.ReadLine = () => input.Count > 0 ? input.Dequeue() : null;
            Application.Output = output;
            try
            {
                CadHost.Host.Start(new[] { typeof(global::CadPlugin.MyCommands).Assembly.Location });
                CadHost.Host.Run();
            }
            finally
            {
                Application.Output = System.Console.Out;
            }
            return output.ToString().Replace("\r", "");
        }

        /// <summary>The LIST lines of a session's output.</summary>
        internal static List<string> Listed(string output) => output.Split('\n').Where(l => l.Contains(" layer ")).ToList();

        [Fact]
        public void AlignTurnsATextToTheLine()
        {
            var output = Session("TEXT", "5,5", "1", "0", "hello", "LINE", "0,0", "10,10", "", "123Align", "35", "36", "", "*", "LIST", "");
            Assert.Contains("Loaded LoaderBricscad", output);
            Assert.Contains("35 TEXT layer 0: TEXT \"hello\" at (5,5,0), height 1, rotation 45°", Listed(output));
        }
    }
}
