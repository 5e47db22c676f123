using MyUtilities.Geometry;


namespace Autotrack.Views.UserControls.WheelDrawerModels
{
  /// <summary>
  /// Maps vehicle coordinates to the canvas with one uniform scale, placing vehicleTop at the top
  /// centre of the canvas.
  /// </summary>
  public class VehicleCoordinateConverter
  {
    public double Scale { get; private set; }

    public Vector2d Offset { get; private set; }

    public VehicleCoordinateConverter(double canvasWidth, double canvasHeight, double vehicleWidth, double vehicleHeight, Point2d vehicleTop)
    {
      // Fits by width unless the height would then overflow. For a 200×160 canvas and a 4×10
      // vehicle, the width scale of 50 gives 500 > 160, so the scale becomes 16.
      double scale = canvasWidth / vehicleWidth;
      var scale2 = canvasHeight / vehicleHeight;
      if (scale * vehicleHeight > canvasHeight) scale = scale2;

      Scale = scale;

      // Offset moves the scaled vehicleTop to (canvasWidth/2, 0).
      var off0 = vehicleTop.GetAsVector().Multiply(Scale).GetAsPoint();
      var off1 = new Point2d(canvasWidth / 2, 0);

      Offset = off0.GetVectorTo(off1);
    }


    /// <summary>
    /// Skaliert einen Vektor vom Fahrzeug- in das Canvas-Koordinatensystem
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public Vector2d ConvertToDisplay(Vector2d vector)
    {
      Vector2d v = vector.Multiply(Scale);
      return v;
    }

    public Vector2d ConvertToVehicle(Vector2d vector) => vector.Multiply(1 / Scale);




    /// <summary>
    /// Konvertiert einen Punkt von dem rechtshändischen Fahrzeug- in das kartesische Canvas-Koordinatensystem
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public Point2d ConvertToDisplay(Point2d point)
    {
      Point2d p = point.GetAsVector().Multiply(Scale).GetAsPoint();
      p = p.Add(Offset);

      // The Y flip comes after the offset, and ConvertToVehicle relies on this order.
      p = new Point2d(p.X, -p.Y); // von rechtshändisch zu kartesischen Koordinatensystem

      return p;
    }

    /// <summary>
    /// Konvertiert einen Punkt aus dem kartesischen Canvas- in das rechtshändische Fahrzeug-Koordinatensystem
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public Point2d ConvertToVehicle(Point2d point)
    {
      // Undoes ConvertToDisplay in reverse order: flip, remove the offset, then unscale.
      point = new Point2d(point.X, -point.Y); // von kartesischen zu rechtshändisch Koordinatensystem

      var p = point.Add(Offset.Negate()).GetAsVector().Multiply(1 / Scale).GetAsPoint();
      return p;
    }

  }
}
