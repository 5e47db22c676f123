/*
 * Holds a triangle of 3D terrain points and caches, after every vertex change, its XY bounding
 * box, lowest and highest Z, signed plan area and the volume between the triangle and a horizontal
 * plane through its lowest vertex. The constructor sets the fields and then calls refresh once, so
 * the cached values are valid from construction on. GetVolumeFromZ extends the cached volume down
 * to a lower plane.
 */
using Teigha.Geometry;

namespace CadPlugin.DTMBalance.VolumeCalculators
{
    public class Triangle
    {
        private Point3d _p0;
        private Point3d _p1;
        private Point3d _p2;

        public Point3d P0
        {
            get { return _p0; }
            private set
            {
                _p0 = value;
                refresh();
            }
        }

        public Point3d P1
        {
            get { return _p1; }
            private set
            {
                _p1 = value;
                refresh();
            }
        }

        public Point3d P2
        {
            get { return _p2; }
            private set
            {
                _p2 = value;
                refresh();
            }
        }

        public double MinimumHeight { get; private set; }

        public double MaximumHeight { get; private set; }

        public Point2d MinimumPoint { get; private set; }

        public Point2d MaximumPoint { get; private set; }

        public double Volume { get; private set; }

        public double Area2d { get; private set; }

        public Triangle(Point3d p0, Point3d p1, Point3d p2)
        {
            _p0 = p0;
            _p1 = p1;
            _p2 = p2;
            refresh();
        }

        /// <summary>
        /// XY bounding box of the three vertices; Z is ignored.
        /// </summary>
        private void refreshPoints()
        {
            var pts = new List<Point3d>() { P0, P1, P2 };
            var minY = pts.Min(x => x.Y);
            var minX = pts.Min(x => x.X);
            var maxY = pts.Max(x => x.Y);
            var maxX = pts.Max(x => x.X);
            MinimumPoint = new Point2d(minX, minY);
            MaximumPoint = new Point2d(maxX, maxY);
        }

        private void refresh()
        {
            refreshPoints();
            double minZ;
            int minZIndex = 0;
            // A tie between P0 and P1 goes to P1, so when all three heights are equal the min and
            // max indexes are both 1.
            if (P0.Z < P1.Z)
            {
                minZ = P0.Z;
                minZIndex = 0;
            }
            else
            {
                minZ = P1.Z;
                minZIndex = 1;
            }
            if (P2.Z < minZ)
            {
                minZ = P2.Z;
                minZIndex = 2;
            }
            MinimumHeight = minZ;

            double maxZ;
            int maxZIndex = 0;
            if (P0.Z > P1.Z)
            {
                maxZ = P0.Z;
                maxZIndex = 0;
            }
            else
            {
                maxZ = P1.Z;
                maxZIndex = 1;
            }
            if (P2.Z > maxZ)
            {
                maxZ = P2.Z;
                maxZIndex = 2;
            }
            MaximumHeight = maxZ;

            // area calculation
            var A1 = P0.X * (P1.Y - P2.Y);
            var A2 = P1.X * (P2.Y - P0.Y);
            var A3 = P2.X * (P0.Y - P1.Y);
            // Shoelace formula: the sign follows the vertex order in XY (counter-clockwise
            // positive), and Volume takes the same sign.
            var Area = 0.5 * (A1 + A2 + A3);
            Area2d = Area;

            // Only all-equal heights give equal indexes, so in the other branch heigthDelta is
            // positive for the division below.
            if (minZIndex == maxZIndex)
                Volume = 0;
            else
            {

                // Flagging the min and max slots leaves one unflagged vertex, the one whose height
                // lies between them.
                bool[] boolArray = new bool[3];
                boolArray[minZIndex] = true;
                boolArray[maxZIndex] = true;
                Point3d variablePoint;
                if (!boolArray[0])
                    variablePoint = P0;
                else if (!boolArray[1])
                    variablePoint = P1;
                else if (!boolArray[2])
                    variablePoint = P2;
                else throw new NotSupportedException("Variable point not found!");
                var heigthDelta = MaximumHeight - MinimumHeight;

                //origo volume ot min z
                var wholeVolume = Area * heigthDelta;
                var ratio = (variablePoint.Z - MinimumHeight) / heigthDelta;
                if (ratio < 0 || ratio > 1) throw new NotSupportedException("Height must be between min and max!");

                // Area times the mean vertex height above the minimum, (0 + delta +
                // ratio·delta)/3. Example: heights 0, 3, 6 with area 2 give delta 6, ratio 0.5,
                // wholeVolume 12, Volume 12·1.5/3 = 6.
                Volume = wholeVolume * (1 + ratio) / 3;
            }
        }

        /// <summary>
        /// Adds the flat prism from plane z up to the lowest vertex; a z above MinimumHeight
        /// throws. Example: Volume 6, Area2d 2, MinimumHeight 0 and z = -1 give 6 + 2·1 = 8.
        /// </summary>
        public double GetVolumeFromZ(double z)
        {
            if (z > MinimumHeight) throw new NotSupportedException("height must be under minimum height!");
            var heightFromMin = MinimumHeight - z;
            var addedVolume = Area2d * heightFromMin;
            return Volume + addedVolume;
        }

    }
}
