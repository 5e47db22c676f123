/*
 * Carries the ids of a preselected left and right polyline into the slope dialog. It also holds
 * flags for whether the user should adjust them and whether they are 2d; both flags default to
 * false.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace SlopeMarker.ViewModels
{
    public class PreselectedPolylines
    {
        public ObjectId Left { get; set; }
        public ObjectId Right { get; set; }
        public bool ShouldAdjustByUser { get; set; }
        public bool Is2d { get; set; }

        public PreselectedPolylines(ObjectId left, ObjectId right, bool shouldAdjustByUser = false, bool is2d = false)
        {
            Left = left;
            Right = right;
            ShouldAdjustByUser = shouldAdjustByUser;
            Is2d = is2d;
        }
    }
}
