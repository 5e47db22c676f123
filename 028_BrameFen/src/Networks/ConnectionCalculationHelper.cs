/*
 * Static helpers turn plan points into angles: a connection start gets 180 or 0 by the sign of its
 * angle to the main pipe's direction, and a shaft input gets its direction from the shaft center.
 */
using MyUtilities.Geometry;

namespace BrameFen.Networks
{
    public class ConnectionCalculationHelper
    {
        public static double GetConnectionPositionAngleDeg(Point2d startConnection, Point2d startMain,Point2d endMain)
        {
            var mainVector = startMain.GetVectorTo(endMain);
            var connectionVector = startMain.GetVectorTo(startConnection);

            return mainVector.GetAngleDeg(connectionVector) >0?180:0;
        }

        public static double GetInputPositionAngleDeg(Point2d startConnection, Point2d shaftCenter)
        {
            var connectionVector = shaftCenter.GetVectorTo(startConnection);
            var angleDeg = Vector2d.XAxis.GetAngleDeg(connectionVector);
            // Negative angles get 360 added, so -90 becomes 270.
            if (angleDeg < 0)
                angleDeg = 360 + angleDeg;

            return angleDeg; 

        }
    }
}
