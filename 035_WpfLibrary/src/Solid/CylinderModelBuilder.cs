/*
 * Holds the settings Cylinder3d reads to build a cylinder. They are set through chained methods
 * that each return the same builder. Radius and Diameter are kept in step with each other, and the
 * step count and step angle are always changed together.
 */
using MyUtilities.Geometry;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfLibrary.Solid
{
    public class CylinderModelBuilder
    {
        /// <summary>
        /// Hidden from the debugger so that the BottomCenter property, not its backing field, is
        /// shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point3d bottomCenter = new Point3d();
        public Point3d BottomCenter { get => bottomCenter; private set => bottomCenter = value; }
        /// <summary>
        /// The default axis is world Y, which Cylinder3d crosses with Z to build its frame.
        /// </summary>
        public Vector3d Direction { get; private set; } = new Vector3d(0, 1, 0);
        public double Radius { get; private set; } = 1.0;
        public double Diameter { get; private set; } = 2.0;
        /// <summary>
        /// Steps is a double, but SetStepsCount stores only whole positive counts.
        /// </summary>
        public double Steps { get; private set; } = 36;
        public double Height { get; private set; } = 1.0;
        public double AngleDeg { get; private set; } = 10;
        /// <summary>
        /// This is 10° in radians, matching the AngleDeg default. With 36 steps it sweeps one full
        /// turn.
        /// </summary>
        public double AngleRad { get; private set; } = 0.17453292519943295;
        public bool CreateBaseCircle { get; private set; } = true;
        public Brush Brush { get; private set; } = Brushes.Black;
        public Material Material { get; private set; } = new DiffuseMaterial(Brushes.Black);

        public CylinderModelBuilder SetOrigin(Point3d bottomCenter)
        {
            BottomCenter = bottomCenter;
            return this;
        }
        public CylinderModelBuilder SetDirection(Vector3d zDirection)
        {
            Direction = zDirection;
            return this;
        }
        public CylinderModelBuilder SetRadius(double radius)
        {
            Radius = radius;
            Diameter = radius * 2.0;
            return this;
        }
        public CylinderModelBuilder SetDiameter(double diameter)
        {
            Diameter = diameter;
            Radius = diameter / 2.0;
            return this;
        }
        public CylinderModelBuilder SetHeight(double height)
        {
            // Zero or negative heights are ignored and the previous height is kept.
            if(height > 0)
                Height = height;
            return this;
        }
        public CylinderModelBuilder SetDiffuseMaterial(Brush brush)
        {
            // Replaces any Material set earlier; whichever of SetDiffuseMaterial and SetMaterial
            // is called last wins.
            Material = new DiffuseMaterial(brush);
            return this;
        }
        public CylinderModelBuilder SetMaterial(Material material)
        {
            Material = material;
            return this;
        }
        public CylinderModelBuilder IncludeBaseCircle(bool include)
        {
            CreateBaseCircle = include;
            return this;
        }
        public CylinderModelBuilder SetStepsCount(int steps)
        {
            // Non-positive counts are ignored. Otherwise both angles are recomputed so that Steps
            // steps sweep a full turn, e.g. 12 steps give 30°, or about 0.5236 rad.
            if (steps>0)
            {
                this.Steps = steps;
                this.AngleDeg = 360.0 / Steps;
                this.AngleRad = 2 * System.Math.PI / Steps;
            }           
            return this;
        }

    }
}
