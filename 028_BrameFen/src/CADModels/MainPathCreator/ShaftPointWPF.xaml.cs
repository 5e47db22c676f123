/*
 * Lets the user pick one of five NetworkShaftPoints layouts from a list box and shows both a
 * picture and a small 3D sketch of that layout. Changing the selection stores the value in Points,
 * swaps the picture and calls RedefineModel. RedefineModel clears the viewport, adds lights and
 * draws the chosen layout's fixed PathPoint list as boxes, labels and connecting cylinders. The
 * camera wrapper and the DefaultCameraMovement created on Loaded are shared by the mouse and key
 * handlers, which steer the view. The button sets CloseOk before closing, so the caller can read
 * Points and CloseOk afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using MyUtilities.Geometry;
using WpfLibrary;
using WpfLibrary.Solid;
using WpfLibrary.Surface;
using WpfLibrary.Terrain3d;

namespace BrameFen.CADModels.MainPathCreator
{
    public partial class ShaftPointWPF : Window
    {
        /// <summary>
        /// Layout last chosen. SelectionChanged writes it, and DefineModel writes it again from the
        /// list box's selected value, so it matches the layout being drawn.
        /// </summary>
        public NetworkShaftPoints Points;



        /// <summary>
        /// Shared camera: its Camera is handed to the viewport on Loaded, and
        /// createPipeShaftPreview sets its target and position on every redraw.
        /// </summary>
        CameraWrapper camera = new CameraWrapper();
        private Model3DGroup mainModelGroup { get; set; }
        /// <summary>
        /// Created in MainWindow_Loaded and used by the mouse, key and wheel handlers, so those
        /// handlers depend on Loaded having run first.
        /// </summary>
        private DefaultCameraMovement movement { get; set; }
        private CoordinateSystemModel coordinate { get; set; }

        /// <summary>
        /// Becomes true only in the button handler; closing the window any other way leaves it
        /// false.
        /// </summary>
        public bool CloseOk = false;

        internal ShaftPointWPF()
        {
            InitializeComponent();

            // Each entry pairs the label shown in the list (Key) with the layout it selects
            // (Value), matching DisplayMemberPath and SelectedValuePath below.
            var list = new List<KeyValuePair<string, NetworkShaftPoints>>()
            {
                new KeyValuePair<string, NetworkShaftPoints>("SMP", NetworkShaftPoints.SingleSMP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - RAP", NetworkShaftPoints.RAP),
                new KeyValuePair<string, NetworkShaftPoints>("vSMP - SMP", NetworkShaftPoints.DoubleSMP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - mitteSMP - RAP", NetworkShaftPoints.DoubleRAP_SMP),
                new KeyValuePair<string, NetworkShaftPoints>("RAP - vSMP - SMP - RAP", NetworkShaftPoints.DoubleSMP_RAP),

            };
            listBox.DisplayMemberPath = "Key";
            listBox.SelectedValuePath = "Value";
            listBox.ItemsSource = list;
            // Starts on the first entry, the single SMP layout, so a value is already selected
            // when the window loads.
            listBox.SelectedIndex = 0;

            Loaded += MainWindow_Loaded;
            KeyDown += MainWindow_KeyDown;
            MouseUp += viewport_MouseUp;
            MouseMove += viewport_MouseMove;
        }



        /// <summary>
        /// The position is measured relative to the viewport, even though the handler is attached
        /// to the whole window.
        /// </summary>
        private void viewport_MouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(viewport);
            movement.Move(position);
        }

        private void viewport_MouseUp(object sender, MouseButtonEventArgs e)
        {
            movement.StopMoving();
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            movement.KeyPressed(e.Key);
        }


        /// <summary>
        /// The viewport takes the wrapper's camera before the first RedefineModel, so the target
        /// and position set during drawing apply to what is shown.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            viewport.Camera = camera.Camera;
            movement = new DefaultCameraMovement { Camera = camera };

            camera.Refresh();
            RedefineModel();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CloseOk = true;
            Close();
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBox.SelectedValue == null)
                return;
            Points = (NetworkShaftPoints)listBox.SelectedValue;
            Uri imageUri = null;
            // Pack URI into the BrameFen assembly. Each file named below must be built into it as
            // a resource under this folder.
            string pathMain = "pack://application:,,,/BrameFen;component";
            string pathDir = @"/Content/SewagePathImages/";


            // Picks the picture file for the layout by appending its name to pathDir; for example,
            // DoubleSMP gives /Content/SewagePathImages/smp_smp2.png.
            switch (Points)
            {
                case NetworkShaftPoints.SingleSMP:
                    pathDir += "smp.png";
                    break;
                case NetworkShaftPoints.DoubleSMP:
                    pathDir += "smp_smp2.png";
                    break;
                case NetworkShaftPoints.RAP:
                    pathDir += "rap_rap.png";
                    break;
                case NetworkShaftPoints.DoubleSMP_RAP:
                    pathDir += "rap_smp_smp2.png";
                    break;
                case NetworkShaftPoints.DoubleRAP_SMP:
                    pathDir += "rap_smp_rap.png";
                    break;
            }

            // Joining the assembly part and the folder-plus-file part gives an absolute pack URI.
            imageUri = new Uri(pathMain + pathDir, UriKind.Absolute);
            image2.Source = new BitmapImage(imageUri);

            // Redraws the 3D preview so it matches the new picture.
            RedefineModel();
        }

        /// <summary>
        /// Rebuilds the scene from scratch. Clearing viewport.Children drops the previous layout's
        /// shapes and lights. A fresh Model3DGroup is then added in its own ModelVisual3D before
        /// drawing. DefineLights must run after the group is created because it adds to
        /// mainModelGroup.
        /// </summary>
        private void RedefineModel()
        {
            camera.Refresh();
            viewport.Children.Clear();
            mainModelGroup = new Model3DGroup();
            var modelVisual3d = new ModelVisual3D
            {
                Content = mainModelGroup
            };
            viewport.Children.Add(modelVisual3d);
            DefineModel(mainModelGroup);
            DefineLights();
        }

        /// <summary>
        /// Two equal gray lights. The ambient one keeps faces visible that the directional light
        /// does not reach. The directional light shines along (-1, 3, -2), whose +Y part points
        /// away from the camera that createPipeShaftPreview places on the negative Y side. Geometry
        /// goes straight into the viewport rather than into mainModelGroup; in WPF a light in any
        /// visual of a Viewport3D lights the whole scene.
        /// </summary>
        private void DefineLights()
        {
            var ambient = new AmbientLight(Colors.Gray);
            var direct = new DirectionalLight(Colors.Gray, new Vector3D(-1, 3, -2));

            mainModelGroup.Children.Add(ambient);
            mainModelGroup.Children.Add(direct);
        }


        /// <summary>
        /// Reads the list box selection again instead of relying on Points, picks that layout's
        /// point list and draws it.
        /// </summary>
        private void DefineModel(Model3DGroup mainModelGroup)
        {
            Points = (NetworkShaftPoints)listBox.SelectedValue;

            List<PathPoint> points = null;

            switch (Points)
            {
                case NetworkShaftPoints.SingleSMP:
                    points = GetPoint_SingleSMP();
                    break;
                case NetworkShaftPoints.DoubleSMP:
                    points = GetPoint_DoubleSMP();
                    break;
                case NetworkShaftPoints.RAP:
                    points = GetPoint_RAP();
                    break;
                case NetworkShaftPoints.DoubleSMP_RAP:
                    points = GetPoint_DoubleSMP_RAP();
                    break;
                case NetworkShaftPoints.DoubleRAP_SMP:
                    points = GetPoint_DoubleRAP_SMP();
                    break;
            }

            createPipeShaftPreview(points);
        }

        /// <summary>
        /// Each layout is a fixed path in the XZ plane, with Y always 0; X never falls and Z never
        /// rises along the list. Text is the label drawn at the point, and IsLinked colours the
        /// segment that ends there.
        /// </summary>
        private List<PathPoint> GetPoint_SingleSMP()
        {
            var points = new List<PathPoint>()
                    {
                        new PathPoint(new Point3d(0, 0, 0), "SMP"),
                        new PathPoint(new Point3d(5, 0, -2), "SMP"),
                        new PathPoint(new Point3d(8, 0, -3), "SMP"),
                    };

            return points;
        }

        /// <summary>
        /// The second and third points share X = 5, so the segment between them is vertical; the
        /// third point is linked, so that drop is drawn black.
        /// </summary>
        private List<PathPoint> GetPoint_DoubleSMP()
        {
            var points = new List<PathPoint>()
                {
                    new PathPoint(new Point3d(0, 0, 0), "SMP"),
                    new PathPoint(new Point3d(5, 0, -2), "vSMP"),
                    new PathPoint(new Point3d(5, 0, -3), "SMP", true),
                    new PathPoint(new Point3d(8, 0, -4), "vSMP"),
                };

            return points;
        }

        /// <summary>
        /// Only the third point is linked, so only the segment from (5, 0, -3) to (7, 0, -4) is
        /// drawn black.
        /// </summary>
        private List<PathPoint> GetPoint_RAP()
        {
            var points = new List<PathPoint>()
                {
                    new PathPoint(new Point3d(0, 0, 0), "RAP"),
                    new PathPoint(new Point3d(5, 0, -3), "RAP"),
                    new PathPoint(new Point3d(7, 0, -4), "RAP", true),
                    new PathPoint(new Point3d(10, 0, -5), "RAP"),
                };

            return points;
        }

        /// <summary>
        /// The linked points are the second, fourth, fifth and seventh, so the segments ending at
        /// them are black and the other two are light gray.
        /// </summary>
        private List<PathPoint> GetPoint_DoubleRAP_SMP()
        {
            var points = new List<PathPoint>()
                {
                    new PathPoint(new Point3d(0, 0, 0), "SMP"),
                    new PathPoint(new Point3d(2, 0, -1), "RAP", true),
                    new PathPoint(new Point3d(8, 0, -3), "RAP"),
                    new PathPoint(new Point3d(9, 0, -4), "SMP", true),
                    new PathPoint(new Point3d(10, 0, -5), "RAP", true),
                    new PathPoint(new Point3d(16, 0, -6), "RAP"),
                    new PathPoint(new Point3d(18, 0, -7), "SMP", true),
                };
            return points;
        }

        /// <summary>
        /// The pair at X = 10 forms a vertical drop from Z = -2 to Z = -4, and both ends of that
        /// drop are linked.
        /// </summary>
        private List<PathPoint> GetPoint_DoubleSMP_RAP()
        {
            var points = new List<PathPoint>()
        {
            new PathPoint(new Point3d(0, 0, 0), "SMP"),
            new PathPoint(new Point3d(2, 0, 0), "RAP", true),
            new PathPoint(new Point3d(8, 0, -2), "RAP"),
            new PathPoint(new Point3d(10, 0, -2), "vSMP", true),
            new PathPoint(new Point3d(10, 0, -4), "SMP", true),
            new PathPoint(new Point3d(12, 0, -4), "RAP", true),
            new PathPoint(new Point3d(16, 0, -6), "RAP"),
            new PathPoint(new Point3d(18, 0, -6), "vSMP", true),
        };
            return points;
        }

        /// <summary>
        /// Frames and draws a path. The camera looks along +Y at the middle of the points' X/Z
        /// range, from a distance of 1.2 times the X span. Each point gets a box and a label, and
        /// each point after the first also gets a cylinder from its predecessor. For SingleSMP, X
        /// spans 0..8 and Z spans -3..0, so the target is (4, 0, -1.5) and the camera sits at (4,
        /// -9.6, -1.5).
        /// </summary>
        private void createPipeShaftPreview(List<PathPoint> points)
        {
            // CameraPosition
            double x = points.Max(p => p.Position.X);
            double z = points.Max(p => p.Position.Z);
            Point3d maxPoint = new Point3d(x, 0, z);
            x = points.Min(p => p.Position.X);
            z = points.Min(p => p.Position.Z);
            Point3d minPoint = new Point3d(x, 0, z);

            Point3d target = minPoint.Add(minPoint.GetVectorTo(maxPoint).Multiply(0.5));
            camera.SetTarget(new Point3D(target.X, 0, target.Z));
            camera.SetPosition(new Point3D(target.X, -(maxPoint.X - minPoint.X) * 1.2, target.Z));

            // The three builders are reused on every loop pass, so any setting changed in the loop
            // has to be set again each time.
            var cylinderBuilder = new CylinderModelBuilder()
                .SetDiameter(0.3)
                .SetDiffuseMaterial(Brushes.Black)
                .SetStepsCount(12);

            var boxBuilder = new SquareModelBuilder()
                .SetHeight(0.6)
                .SetWidth(0.6)
                .SetDepth(0.6)
                .SetDiffuseMaterial(Brushes.LawnGreen);

            var textBuilder = new TextSurfaceBuilder()
                .SetTextHeight(0.7)
                .SetTextColor(Colors.DeepSkyBlue)
                .SetOriginAlignment(Alignment.TopRight);


            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = points[i].Position;
                string text = points[i].Text;
                if (i > 0)
                {
                    Point3d prevPoint = points[i - 1].Position;
                    Vector3d vector = prevPoint.GetVectorTo(p);

                    cylinderBuilder
                        .SetOrigin(prevPoint)
                        .SetDirection(vector)
                        .SetHeight(vector.Length);


                    // The colour comes from the segment's end point: linked ends are drawn black
                    // and the others light gray. Both branches set it because the reused builder
                    // keeps the previous segment's material.
                    if (points[i].IsLinked)
                        cylinderBuilder.SetDiffuseMaterial(Brushes.Black);
                    else
                        cylinderBuilder.SetDiffuseMaterial(Brushes.LightGray);



                    var cylinderVisual = new Cylinder3d().Create(cylinderBuilder);
                    viewport.Children.Add(cylinderVisual);
                }

                // Moves the box origin down by half the box height, 0.3, from the path point
                // before the box is built.
                boxBuilder.SetOrigin(p.Add(new Vector3d(0, 0, -boxBuilder.Height / 2)));

                var boxVisual = new Square3d().Create(boxBuilder);
                viewport.Children.Add(boxVisual);

                // The label starts at the box's BottomCenter, shifted -0.6 in Y toward the camera
                // on the negative Y side and up 0.6 in Z.
                textBuilder
                    .SetText(text)
                    .SetOrigin(boxBuilder.BottomCenter.Add(new Vector3d(0, -boxBuilder.Depth, boxBuilder.Height)));
                var textVisual = new TextSurface().Create(textBuilder);
                viewport.Children.Add(textVisual);
            }
        }



        /// <summary>
        /// Dragging starts only with the left button; the window's MouseUp stops it, and MouseMove
        /// feeds it positions relative to the viewport.
        /// </summary>
        private void viewport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var position = e.GetPosition(viewport);
                movement.StartMoving(position);
            }
        }

        /// <summary>
        /// One drawn station: its position, the label shown by its box, and whether the segment
        /// arriving at it is drawn black.
        /// </summary>
        private class PathPoint
        {
            public string Text { get; set; }

            public Point3d Position { get; set; }

            public bool IsLinked { get; set; }

            public PathPoint(Point3d p, string text, bool isLinked = false)
            {
                Position = p;
                Text = text;
                IsLinked = isLinked;
            }
        }

        /// <summary>
        /// Passes the raw wheel delta to the camera movement.
        /// </summary>
        private void mouseWheel_Zoom(object sender, MouseWheelEventArgs e)
        {
            movement.Zoom(e.Delta);
        }
    }

}
