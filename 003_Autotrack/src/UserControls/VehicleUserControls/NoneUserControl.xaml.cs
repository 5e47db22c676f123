/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using MyUtilities.Geometry;
using System.Windows.Controls;

namespace Autotrack.UserControls.VehicleUserControls
{
    public partial class NoneUserControl : UserControl
    {

        public NoneUserControl()
        {
            InitializeComponent();
        }
    }
}
