using System.Linq;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class ModuleCommandsTests
    {
        [Fact]
        public void AlkisNasFreeLoadsTheEmbeddedSampleOnItsLayers()
        {
            // The point block comes from the block library; the load itself goes on after the command's first await.
            var listed = Listed(Session("INSERT", "NAS_Block", "0,0", "", "", "", "", "", "123AlkisNASFree", "LIST", ""));
            Assert.Equal(2, listed.Count(l => l.Contains("layer 123_NAS_AX_Flurstueck:")));
            Assert.Contains(listed, l => l.Contains("layer 123_NAS_AX_Gebaeude_Text:"));
            Assert.Equal(2, listed.Count(l => l.Contains("layer 123_NAS_AX_Grenzpunkt:")));
        }
    }
}
