/*
 * Supplies the pieces for drawing and colouring terrain: a model that adds three labelled
 * coordinate axes to a Viewport3D, two strategies that map a height to a colour, and a definition
 * that samples a height function on a regular grid. Both colour strategies implement IHeightColor.
 * InitializeHeight must be called with the height range before GetColor, because GetColor scales
 * each height relative to that range. TerrainDefinition's point grid is what AltitudeTerrainMap
 * colours into an image.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Media;
using WpfLibrary.Solid;
using WpfLibrary.Surface;

namespace WpfLibrary.Terrain3d;

public class CoordinateSystemModel {
    public MyUtilities.Geometry.Point3d Origin { get; set; } = default;
    public double Length { get; set; }
    public double LineThickness { get; set; } = 1;
    public double TextSize { get; set; } = 3;

    /// <summary>
    /// Each axis starts at Origin, is Length long and has its own colour: X red, Y green, Z blue.
    /// </summary>
    public void Create(Viewport3D viewport) {
        //RealCoordinates
        CreateAxis(viewport, Origin, MyUtilities.Geometry.Vector3d.XAxis, new(0,0,1), "X", Brushes.Red);
        CreateAxis(viewport, Origin, MyUtilities.Geometry.Vector3d.YAxis, new(0,1,0), "Y", Brushes.Green);
        CreateAxis(viewport, Origin, MyUtilities.Geometry.Vector3d.ZAxis, new(1,0,0), "Z", Brushes.Blue);
    }

    public void CreateAxis(Viewport3D viewport, MyUtilities.Geometry.Point3d start,
        MyUtilities.Geometry.Vector3d axis, MyUtilities.Geometry.Vector3d axisPerpendicular, string text, Brush brush) {
        // The ribbon is LineThickness wide and centred on start. Its bottom edge runs from start
        // plus half the thickness along the perpendicular to start minus that amount, and its top
        // edge is the same edge moved Length along the axis.
        MyUtilities.Geometry.Vector3d perpendicularHalfThick = axisPerpendicular.Multiply(LineThickness);
        MyUtilities.Geometry.Point3d bottomLeft = start.Add(perpendicularHalfThick.Multiply(0.5));
        MyUtilities.Geometry.Point3d bottomRight = bottomLeft.Add(perpendicularHalfThick.Negate());
        MyUtilities.Geometry.Point3d topLeft = bottomLeft.Add(axis.Multiply(Length));
        MyUtilities.Geometry.Point3d topRight = topLeft.Add(perpendicularHalfThick.Negate());

        MeshGeometry3D meshGeometry3D = new MeshGeometry3D();
        meshGeometry3D.Positions.Add(bottomLeft.GetAsPoint());
        meshGeometry3D.Positions.Add(topLeft.GetAsPoint());
        meshGeometry3D.Positions.Add(bottomRight.GetAsPoint());
        meshGeometry3D.Positions.Add(topRight.GetAsPoint());
        //Normals on both sides
        meshGeometry3D.TriangleIndices.Add(0);
        meshGeometry3D.TriangleIndices.Add(2);
        meshGeometry3D.TriangleIndices.Add(1);
        meshGeometry3D.TriangleIndices.Add(2);
        meshGeometry3D.TriangleIndices.Add(3);
        meshGeometry3D.TriangleIndices.Add(1);
        meshGeometry3D.TriangleIndices.Add(0);
        meshGeometry3D.TriangleIndices.Add(1);
        meshGeometry3D.TriangleIndices.Add(2);
        meshGeometry3D.TriangleIndices.Add(1);
        meshGeometry3D.TriangleIndices.Add(3);
        meshGeometry3D.TriangleIndices.Add(2);

        // 1     3
        // |\ /  |
        // | x   |
        // |/ \  |
        // 0     2
        //These are not textures, just a single color
        meshGeometry3D.TextureCoordinates.Add(new Point(0, 0));
        meshGeometry3D.TextureCoordinates.Add(new Point(1, 0));
        meshGeometry3D.TextureCoordinates.Add(new Point(0, 1));
        meshGeometry3D.TextureCoordinates.Add(new Point(1, 1));


        DiffuseMaterial materialLineBrush = new(brush);

        //Line
        ModelVisual3D modelLine = new ModelVisual3D();
        modelLine.Content = new GeometryModel3D(meshGeometry3D, materialLineBrush);;

        //Letter
        TextSurface textSurface = new();
        TextSurfaceBuilder textSurfaceBuilder = new TextSurfaceBuilder()
            .SetText(text).SetTextHeight(3)
            .SetTextBrush(brush).SetTextHeight(TextSize)
            .SetOrigin(start.Add(axis.Multiply(Length)));
        ModelVisual3D modelLetter = textSurface.Create(textSurfaceBuilder);

        //Cylinder
        Cylinder3d cylinder = new();
        // A cylinder of radius LineThickness and height Length is built from start along the axis
        // direction, in the same colour as the ribbon.
        CylinderModelBuilder cylinderModelBuilder = new CylinderModelBuilder()
            .SetRadius(LineThickness).SetHeight(Length).SetStepsCount(3)
            .SetOrigin(start).SetDirection(axis).SetDiffuseMaterial(brush);

        ModelVisual3D model = cylinder.Create(cylinderModelBuilder);

        //Adding
        viewport.Children.Add(modelLine);
        viewport.Children.Add(model);
        viewport.Children.Add(modelLetter);
    }



}

public interface IHeightColor {
    void InitializeHeight(double minHeight, double maxHeight);
    System.Drawing.Color GetColor(double height);
}

public class HeightColor : IHeightColor {
    /// <summary>
    /// Pairs of colour and weight, ordered from the lowest height's colour up to the top colour. A
    /// weight is the share of the height range over which that colour blends into the next one. The
    /// top colour has weight 0 because nothing lies above it.
    /// </summary>
    List<Tuple<System.Drawing.Color, int>> colors = new();
    double minHeight { get; set; } = 0;
    double maxHeight { get; set; } = 1;
    public HeightColor(System.Drawing.Color topColor) {
        colors.Add(new(topColor, 0));
    }
    public void AddBottomColor(System.Drawing.Color bottom) {
        // Each new bottom colour goes in front with weight 1, below every colour added before it.
        colors.Insert(0, new(bottom, 1));
    }
    public void InitializeHeight(double minHeight, double maxHeight) {
        this.minHeight = minHeight;
        this.maxHeight = maxHeight;
    }

    public System.Drawing.Color GetColor(double height) {
        if (colors.Count == 0)
            throw new InvalidOperationException("Colors not initialized!");
        if (colors.Count == 1)
            return colors.First().Item1;

        // Heights are scaled to the range given to InitializeHeight and then to the sum of
        // weights, so with n bottom colours, value runs from 0 to n.
        double relativeHeight = (height - minHeight) / (maxHeight - minHeight);
        int sum = colors.Sum(x => x.Item2);
        double value = relativeHeight * sum;

        int prev = 0;
        int curr = colors.Count - 1;

        // Finds the band that holds value, with prev adding up the weights of the bands wholly
        // below it. Adding green and then blue as bottom colours under a white top gives blue 1,
        // green 1, white 0. A height three quarters of the way up gives value 1.5 and stops at
        // green with prev 1, and rel 0.5 then yields the colour halfway between green and white.
        for (int i = 0; i < colors.Count - 1; i++) {
            var item = colors[i];
            if (prev + item.Item2 <= value) {
                prev += item.Item2;
            } else {
                curr = i;
                break;
            }
        }

        value -= prev;
        int next = curr + 1;
        // This happens when value covers every band, as at the maximum height, where curr stays on
        // the last entry and the top colour is returned.
        if (next >= colors.Count)
            return colors.Last().Item1;

        var currColor = colors[curr];
        var nextColor = colors[next];
        double rel = value / currColor.Item2;

        byte r = (byte)(Math.Round((nextColor.Item1.R - currColor.Item1.R) * rel) + currColor.Item1.R);
        byte g = (byte)(Math.Round((nextColor.Item1.G - currColor.Item1.G) * rel) + currColor.Item1.G);
        byte b = (byte)(Math.Round((nextColor.Item1.B - currColor.Item1.B) * rel) + currColor.Item1.B);
        return System.Drawing.Color.FromArgb(r, g, b);
    }
}


public class RainbowHeightColor : IHeightColor {
    public List<System.Drawing.Color> Colors { get; } = new();
    double minHeight, maxHeight;
    public void InitializeHeight(double minHeight, double maxHeight) {
        this.minHeight = minHeight;
        this.maxHeight = maxHeight;
    }

    public System.Drawing.Color GetColor(double height) {
        // Scales the height onto 0 to 1023 and splits that into four bands 256 wide: red to
        // yellow, yellow to green, green to cyan and cyan to blue. The lowest height is therefore
        // red and the highest blue; x = 600 falls in the third band and gives blue 88 over full
        // green.
        double x = (int)(1023 * (height - minHeight) / (maxHeight - minHeight));
        byte r = new(), g = new(), b = new();
        switch (x) {
            case < 256:
                r = 255;
                g = (byte)x;
                b = 0;
                break;
            case < 512:
                x -= 256;
                r = (byte)(255 - x);
                g = 255;
                b = 0;
                break;
            case < 768:
                x -= 512;
                r = 0;
                g = 255;
                b = (byte)x;
                break;
            default:
                x -= 768;
                r = 0;
                g = (byte)(255 - x);
                b = 255;
                break;
        }
        return System.Drawing.Color.FromArgb(r, g, b);
    }
}

public class TerrainDefinition {
    public double MinX { get; set; }
    public double MaxX { get; set; }
    public double MinY { get; set; }
    public double MaxY { get; set; }
    public double LengthX => MaxX - MinX;
    public double LengthY => MaxY - MinY;
    public double DeltaX => LengthX / ResolutionX;
    public double DeltaY => LengthY / ResolutionY;

    public Func<double, double, double> HeightFunc { get; set; }
    public int ResolutionX { get; set; } = 512;
    public int ResolutionY { get; set; } = 512;

    public TerrainDefinition(double xMin, double xMax, double yMin, double yMax,
        Func<double, double, double> heightFunc, int resolutionX = 512, int resolutionY = 512) {
        MinX = xMin;
        MinY = yMin;
        MaxX = xMax;
        MaxY = yMax;
        HeightFunc = heightFunc;
        ResolutionX = resolutionX;
        ResolutionY = resolutionY;
    }

    public MyUtilities.Geometry.Point3d[,] GenerateTerrain() {
        // The grid holds ResolutionX + 1 by ResolutionY + 1 points, so both ends of each range are
        // sampled: MinX 0, MaxX 10 and ResolutionX 2 give x = 0, 5 and 10.
        var result = new MyUtilities.Geometry.Point3d[ResolutionX + 1, ResolutionY + 1];
        double deltaX = DeltaX;
        double deltaY = DeltaY;

        double x = MinX;
        for (int i = 0; i <= ResolutionX; i++, x += deltaX) {
            double y = MinY;
            for (int j = 0; j <= ResolutionY; j++, y += deltaY){
                double z = HeightFunc(x, y);
                result[i, j] = new MyUtilities.Geometry.Point3d(x, y, z);
            }
        }

        return result;
    }
}
