/*
 * Holds a named trace point with a position, the builder and vehicle index it belongs to, and an
 * optional drawer. Setting Brush recolours that drawer in the document given at construction and
 * raises a change notice.
 */
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using System.Windows.Media;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.Drawing.VehicleDrawers;
using Autotrack.Models.Drawing.NonVehicleDrawers;

namespace Autotrack.Models
{
  public class SingleTracePoint : Notify
  {
    private Color color = Colors.Black;
    private Brush brush = Brushes.Black;
    private Document doc;

    public string Name { get; set; }
    public Vector2d Position { get; set; }

    public Brush Brush
    {
      get => brush;
      set
      {
        brush = value;

        var acolor = Color;
        // The drawer is recoloured from the Color property's red, green and blue, not from the new
        // brush, so Color must be set first for the two to match.
        if (Drawer != null)
          ((PathTracer)Drawer).UpdateColor(doc, System.Drawing.Color.FromArgb(acolor.R, acolor.G, acolor.B));

        OnPropertyChanged("Brush");
      }
    }

    public Color Color
    {
      get => color;
      set 
      {
        color = value;
      } 
    }



    public IVehicleBuilder Builder { get; set;}
    public int VehicleIndex { get; set; }
    public NonVehicleDrawer Drawer { get; set; }

    public SingleTracePoint(Document doc)
    {
      this.doc = doc;
    }
  }
}
