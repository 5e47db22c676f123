/*
 * Turns a terrain into a height-coloured image. Each overload turns its input into a grid of 3D
 * points and passes it on to the Point3d overload, which colours one pixel per grid point. Heights
 * from a function or from a separate array are first attached to the 2D points, and a
 * TerrainDefinition is sampled by its own GenerateTerrain. HeightColor receives the grid's lowest
 * and highest height before any pixel is coloured, so its colour scale spans exactly that range.
 */
using System.Windows.Media.Imaging;
using WpfLibrary.Terrain3d;

namespace WpfLibrary;

public class AltitudeTerrainMap {
    public IHeightColor HeightColor { get; set; }

    public AltitudeTerrainMap(IHeightColor color) {
        HeightColor = color;
    }

    public BitmapSource CreateFromTerrain(MyUtilities.Geometry.Point2d[,] terrain, Func<double, double, double> heightFunc) {
        var row = terrain.GetLength(0);
        var col = terrain.GetLength(1);
        var terrainHeight = new double[row, col];

        for (int i = 0; i < row; i++) {
            for (int j = 0; j < col; j++) {
                var pt = terrain[i, j];
                double h = heightFunc(pt.X, pt.Y);
                terrainHeight[i, j] = h;
            }
        }

        return CreateFromTerrain(terrain, terrainHeight);
    }

    public BitmapSource CreateFromTerrain(MyUtilities.Geometry.Point3d[,] terrain) {
        int rows = terrain.GetLength(0);
        int cols = terrain.GetLength(1);
        // The first grid index becomes the bitmap's x and the second its y, so a grid of 3 rows by
        // 5 columns gives an image 3 pixels wide and 5 high.
        BitmapPixelMaker bpm = new BitmapPixelMaker(rows, cols);

        // Both bounds start at the first height, which keeps min no greater than max, so a height
        // below min can never also exceed max and the else-if misses nothing; an empty grid throws
        // here on the [0, 0] access.
        double min = terrain[0, 0].Z;
        double max = terrain[0, 0].Z;
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                MyUtilities.Geometry.Point3d pt = terrain[i, j];
                double height = pt.Z;
                if (height < min)
                    min = height;
                else if (max < height)
                    max = height;
            }
        }

        HeightColor.InitializeHeight(min, max);

        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                MyUtilities.Geometry.Point3d pt = terrain[i, j];
                double h = pt.Z;
                var color = HeightColor.GetColor(h);
                bpm.SetPixel(i, j, new Pixel(color));
            }
        }

        var writableBitmap =  bpm.MakeBitmap();
        return writableBitmap;
    }

    public BitmapSource CreateFromTerrain(TerrainDefinition terrain) {
        var points = terrain.GenerateTerrain();
        return CreateFromTerrain(points);
    }

    public BitmapSource CreateFromTerrain(MyUtilities.Geometry.Point2d[,] terrain, double[,] terrainHeight) {
        int rows = terrain.GetLength(0);
        int cols = terrain.GetLength(1);
        MyUtilities.Geometry.Point3d[,] terrain3d = new MyUtilities.Geometry.Point3d[terrain.GetLength(0), terrain.GetLength(1)];


        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                var pt = terrain[i, j];
                double h = terrainHeight[i, j];
                terrain3d[i, j] = pt.GetWithHeight(h);
            }
        }

        return CreateFromTerrain(terrain3d);
    }
}
