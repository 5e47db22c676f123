using MyUtilities.Geometry;
using Xunit;

namespace Tests.MyUtilities
{
    public class GeometryTests
    {
        [Fact]
        public void RotationAboutZTurnsXAxisIntoYAxis()
        {
            Vector3d v = Vector3d.XAxis.Rotate(Vector3d.ZAxis, 90);
            Assert.Equal(Vector3d.YAxis, v);
        }
    }
}
