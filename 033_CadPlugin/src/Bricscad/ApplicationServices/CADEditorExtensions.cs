/*
 * Editor extensions that read or change the current view and the selection. Most methods fetch the
 * current view record with GetCurrentView and read or adjust its Target, CenterPoint, Height and
 * Width. Only the methods that change the view pass it back through SetCurrentView, and the record
 * is disposed at the end of each using block. GetViewCoordinateConverter derives three axis
 * vectors from the view direction and twist for a MyUtilities ModelSpace3d. ZoomExtents instead
 * queues a ZOOM command string on the command line.
 */
using System.Linq;

using Bricscad.EditorInput;

using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Runtime;
using Teigha.DatabaseServices.Filters;
using Bricscad.ApplicationServices;

using Document = Bricscad.ApplicationServices.Document;
using Application = Bricscad.ApplicationServices.Application;
using ER = Teigha.Runtime.ErrorStatus;


namespace Bricscad.ApplicationServices
{
    public static class CADEditorExtensions
    {
        /// <summary>
        /// Clears the current selection in the drawing editor.
        /// </summary>
        public static void ClearSelection(this Editor editor)
        {
            // An empty id array leaves nothing selected.
            editor.SetImpliedSelection(new ObjectId[] { });
        }
        

        public static MyUtilities.Geometry.ModelSpace3d GetViewCoordinateConverter(this Editor editor)
        {
            using (var view = editor.GetCurrentView())
            {
                var viewDirection = view.ViewDirection;
                var normalOut = -viewDirection;

                // This is the cross product of the reversed view direction with Z. For a top view
                // with direction (0, 0, 1) it is the zero vector, so any length below 0.00001
                // falls back to the X axis.
                var viewYAxisProjectedToView = normalOut.CrossProduct(Vector3d.ZAxis);
                if (viewYAxisProjectedToView.Length < 0.00001) viewYAxisProjectedToView = Vector3d.XAxis;
                // Applies the view twist by turning about the view direction by the twist's
                // negative.
                viewYAxisProjectedToView = viewYAxisProjectedToView.RotateBy(-view.ViewTwist, viewDirection);

                // The third axis is perpendicular to both the twisted vector and normalOut.
                var viewXAxis = viewYAxisProjectedToView.CrossProduct(normalOut);
                
                var converter = new MyUtilities.Geometry.ModelSpace3d(viewYAxisProjectedToView.FromCADVector(), normalOut.FromCADVector(), viewXAxis.FromCADVector(),
                    view.Target.FromCADPoint());
                
                return converter;
            }
        }

        public static void SetViewCenter(this Editor ed, Point3d center) 
        {
            // Edits to the view record take effect only once it is passed back to SetCurrentView.
            using (var view = ed.GetCurrentView())
            {
                view.Target = center;
                view.CenterPoint = new Point2d();
                //Need to reset centerPoint to origin coordinates to be able to zoom extend later - otherwise more than one zoom extend is needed.
                ed.SetCurrentView(view);
            }    
        }

        /// <summary>
        /// percentageVal from -99 to 99
        /// </summary>
        public static void Zoom(this Editor ed, double zoomPercent = 0) 
        {
            // Values within 0.001 of zero leave the view unchanged.
            if (DoubleHelper.AreEqual(0, zoomPercent, 0.001)) return;

            // Clamping keeps the scale factor 100 − zoomPercent between 1 and 199, so the view
            // never shrinks to zero size.
            if (zoomPercent > 99) zoomPercent = 99;
            if (zoomPercent < -99) zoomPercent = -99;

            using (var view = ed.GetCurrentView())
            {
                // Positive values zoom in and negative values zoom out: 25 scales height and width
                // to 75%, and −50 scales them to 150%.
                var viewSize = 100 - zoomPercent;
                var viewRatio = view.Height / view.Width;

                view.Height = view.Height * viewSize / 100;
                view.Width = view.Width * viewSize / 100;

                view.CenterPoint = new Point2d();
                //Need to reset centerPoint to origin coordinates to be able to zoom extend later - otherwise more than one zoom extend is needed.


                ed.SetCurrentView(view);
            }
        }

        /// <summary>
        /// Zooms to the drawing extents.
        /// </summary>
        public static void ZoomExtents(this Editor ed)
        {
            // Each string ends with a space, which the command line takes as Enter. The second
            // string answers ZOOM's option prompt.
            ed.Document.SendStringToExecute("ZOOM ", true, false, false);
            ed.Document.SendStringToExecute("_e ", true, false, false);
        }

        /// <summary>
        /// WCS
        /// </summary>
        public static MyUtilities.Geometry.Rectangle<double> GetViewRectangle(this Editor ed)
        {
            using (var view = ed.GetCurrentView())
            {
                var wdt = view.Width;
                var ht = view.Height;
                var cen = view.CenterPoint;

                var result = new MyUtilities.Geometry.Rectangle<double>();
                result.Height = ht;
                result.Width = wdt;
                // X is the left edge and Y is the top edge. For example, center (10, 20) with
                // width 8 and height 6 gives X = 6 and Y = 23.
                result.X = cen.X - wdt / 2;
                result.Y = cen.Y + ht / 2;

                return result;
            }
        }
    }
}
