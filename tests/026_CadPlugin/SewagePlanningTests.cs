using System.Linq;
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using Xunit;
using static Tests.LoaderBricscad.CadPluginTests;

namespace Tests.LoaderBricscad
{
    [Collection("CadHost")]
    public class SewagePlanningTests
    {
        // a terrain face falling 1 per 50 in x and in y: z = 100 - x/50 - y/50
        static readonly string[] Face = { "3DFACE", "0,0,100", "50,0,99", "50,50,98", "" };

        [Fact]
        public void CreatePipeDrawsPipesWithShaftsSlopesAndLabelsOnA3dFace()
        {
            // start shaft at (5,5), terrain from the face; two pipes: to (25,5), then on to (25,25)
            var listed = Listed(Session(Face.Concat(new[] { "123CreatePipe", "5,5,100", "Face3d",
                "", "35", "25,5", "DrawRequest", "",
                "", "35", "25,25", "DrawRequest", "", "Finish", "LIST", "" }).ToArray()));
            // pipe 1: 19 m between the shaft walls at the minimum slope 0.5 %, from 1.5 m below the terrain
            Assert.Contains(listed, l => l.EndsWith("123_Haltung_3D_Rohr: LINE from (5.5,5.2,98.5) to (24.5,5.2,98.405), length 19.0002"));
            // The next shaft's terrain point comes from the face: 100 - 25/50 - 5/50 = 99.4.
            Assert.Contains(listed, l => l.EndsWith("123_Schacht_GelaendeHoehe: POINT at (25,5,99.4)"));
            Assert.Contains(listed, l => l.EndsWith("123_Haltung_InfoTexte: MTEXT \"I= 0.50 %\" at (16.59,5.15,0), height 0.3"));
            // the middle shaft's outlet lies the inner channel drop (2.5 % of 1 m) below the inlet
            Assert.Single(listed, l => l.EndsWith("123_Schacht_InfoTexte: MTEXT \"SH 98.38\" at (25,4.05,99.4), height 0.3"));
            // Each pipe runs 19 m at 0.5 %, a drop of 0.095: 98.5 to 98.405, then 98.38 to 98.285.
            // The total length also holds the four 0.5 m wall stretches and the 0.025 channel
            // drop.
            Assert.Contains(listed, l => l.EndsWith("123_Strang_SohlLinie: POLYLINE (3d) open, length 40.0255, vertices (5,5,98.5) (5.5,5,98.5) (24.5,5,98.405) (25,5,98.405) (25,5,98.38) (25,5.5,98.38) (25,24.5,98.285) (25,25,98.285)"));
            // The terrain line joins the shafts' terrain heights. At (25,25) the face gives 100 -
            // 0.5 - 0.5 = 99.
            Assert.Contains(listed, l => l.EndsWith("123_Strang_Gelaendelinie: POLYLINE (3d) open, length 40.013, vertices (5,5,100) (25,5,99.4) (25,25,99)"));
        }

        [Fact]
        public void CreatePipeUpstreamRunsFromThePickedEndShaftUp()
        {
            // Upstream, the same 0.5 % pipe is built as downstream, but the sole line starts at
            // the picked end shaft.
            var listed = Listed(Session("123CreatePipeUpstream", "30,5,100", "", "", "10,5", "DrawRequest", "", "Finish", "LIST", ""));
            Assert.Contains(listed, l => l.EndsWith("123_Haltung_3D_Rohr: LINE from (10.5,5.2,98.5) to (29.5,5.2,98.405), length 19.0002"));
            Assert.Contains(listed, l => l.EndsWith("123_Strang_SohlLinie: POLYLINE (3d) open, length 20.0002, vertices (30,5,98.405) (29.5,5,98.405) (10.5,5,98.5) (10,5,98.5)"));
        }

        [Fact]
        public void CancelErasesWhatTheCommandDrew()
        {
            // Nothing the command drew is left, so the LIST afterwards prints no entities.
            var listed = Listed(Session("123CreatePipe", "0,0,10", "", "", "20,0", "DrawRequest", "", "Cancel", "", "LIST", ""));
            Assert.Empty(listed);
        }

        [Fact]
        public void ShaftHeightsFollowTheTerrainOrTheMinimumDepth()
        {
            var shaft = new ShaftData { TerrainHeight = 100, CoverHeight = 100.1, PipeOutHeight = 98, BottomHeight = 97.7, MinPipeOutDelta = 1.2 };
            // Moving the terrain up by 1 moves cover, outlet and bottom up by 1, so their
            // distances to each other stay.
            shaft.Update(101, ShaftFields.Terrain);
            Assert.Equal(new[] { 101.1, 99, 98.7 }, new[] { shaft.CoverHeight, shaft.PipeOutHeight, shaft.BottomHeight }.Select(x => System.Math.Round(x, 6)));
            shaft.MinPipeOutDeltaUsed = true;
            // With the minimum depth in use, the outlet sits 1.2 below the terrain (98.8). The
            // bottom keeps its 0.3 below the outlet, and the cover its 0.1 above the terrain.
            shaft.Update(100, ShaftFields.Terrain);
            Assert.Equal(new[] { 100.1, 98.8, 98.5 }, new[] { shaft.CoverHeight, shaft.PipeOutHeight, shaft.BottomHeight }.Select(x => System.Math.Round(x, 6)));
        }

        [Fact]
        public void FaceHeightIsThePlaneThroughItsFirstThreeVertices()
        {
            var face = new Face3dHeight(new Point3d(0, 0, 100), new Point3d(50, 0, 99), new Point3d(50, 50, 98));
            Assert.Equal(99.4, face.GetHeight(new Point2d(25, 5)), 9);
            // These three vertices lie in one vertical plane, so no height plane passes through
            // them. The expected result is the first vertex's height, 5.
            Assert.Equal(5, new Face3dHeight(new Point3d(0, 0, 5), new Point3d(1, 0, 5), new Point3d(1, 0, 6)).GetHeight(new Point2d(3, 3)));
        }
    }
}
