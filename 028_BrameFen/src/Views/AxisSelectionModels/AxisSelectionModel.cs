/*
 * Lets the user pick a polyline as an axis and briefly highlight it in the drawing. Both commands
 * work on the given AxisSettingsData: selecting stores the picked entity's ObjectId in it, and
 * highlighting reads that id back. Highlighting draws a temporary red 3D polyline through the
 * curve's points, zooms to it, waits for Enter, restores the previous view and erases the
 * temporary entity. SelectAxisShow shows the view as a BricsCAD modal window.
 */
using BrameFen.CADModels.AxisSettings;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyUtilities.Geometry;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using System.Drawing;
using Teigha;
using System.Windows.Input;
using KSopt.Exceptions;
using System.Linq;

namespace BrameFen.Views.AxisSelectionModels;

public class AxisSelectionModel : Notify
{
    public ICommand SelectAxis { get; }
    public ICommand HighlightAxis { get; }

    public bool IsAxisSelected => data.IsSelected;


    readonly Document doc;
    AxisSettingsData data;
    private AxisSelectionModel(Document doc, AxisSettingsData data)
    {
        this.doc = doc;
        this.data = data;

        SelectAxis = new RelayCommand(o => Command_SelectAxis());
        HighlightAxis = new RelayCommand(o => Command_HighlightAxis());
    }

    void Command_HighlightAxis()
    {
        // Nothing happens until an axis has been selected.
        if (!IsAxisSelected) return;

        Rectangle<double> extends = null;

        ObjectId tempPolylineId = ObjectId.Null;
        using (var trans = doc.StartTransaction(true))
        {
            var polyLine = trans.GetObjectRead<Curve>(data.AxisPlId);
            extends = polyLine.GeometricExtents.ToRectangle();


            var points = CADPolylineHelper.GetPoints(polyLine, trans);
            if(points.Any())
            {
                var pl3d = trans.CreateEntity<Polyline3d>();
                pl3d.AddPoints(points.ToArray());
                pl3d.LineWeight = LineWeight.LineWeight020;
                pl3d.Color = Teigha.Colors.Color.FromColor(Color.Red);
                tempPolylineId = pl3d.Id;
            }
        }

        // Without points no temporary polyline was created, so the view is left unchanged.
        if (!tempPolylineId.IsNull)
        {
            // Half the height is subtracted from Y, so the rectangle's Y is treated as its top
            // edge; extents at X 0, Y 10, width 20, height 10 give center 10, 5.
            var centerPoint = new MyUtilities.Geometry.Point3d(
                extends.X + extends.Width / 2,
                extends.Y - extends.Height / 2,
                0);

            // The 1.2 factors leave a 20 percent margin around the axis; the returned view is kept
            // so it can be restored after the pause.
            var result = doc.Editor.ZoomTo(centerPoint, extends.Width * 1.2, extends.Height * 1.2);

            doc.Editor.GetString("Press Enter to continue: ");
            doc.Editor.SetView(result);

            doc.Erase(new[] { tempPolylineId });
        }
    }

    void Command_SelectAxis()
    {
        var peo = new PromptEntityOptions("Polylinie wählen:");
        peo.SetRejectMessage("Dies ist keine Polylinie!");
        // The true argument asks for exact class matches, so only these three polyline classes can
        // be picked.
        peo.AddAllowedClass(typeof(Polyline), true);
        peo.AddAllowedClass(typeof(Polyline2d), true);
        peo.AddAllowedClass(typeof(Polyline3d), true);

        peo.AllowNone = false;
        var proEnt = doc.Editor.GetEntitySafe(peo);

        if (proEnt.Status == PromptStatus.OK)
        {
            // The stored id is what Command_HighlightAxis later reads back.
            data.AxisPlId = proEnt.ObjectId;
            OnPropertyChanged(nameof(IsAxisSelected));
        }
    }

    public static void SelectAxisShow(Document doc, AxisSettingsData data)
    {
        var model = new AxisSelectionModel(doc, data);
        var view = new AxisSelectionView()
        {
            DataContext = model
        };

        Bricscad.ApplicationServices.Application.ShowModalWindow(view);
    }
}
