/*
 * Shows and edits the left and right visible station limits of the section held by the options
 * object from Initialize. DisplayMargins fills both text boxes and StoreMargins parses them back,
 * so Initialize must run before either.
 */
using System.Windows.Forms;
using Interop.C123YardXRXLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace OBDEREL
{
    public partial class UsrCtrlVisibiltyMargins
    {
        private C123SECTOPT _Opt;

        // This call is required by the designer.
        public UsrCtrlVisibiltyMargins()
        {
            InitializeComponent();
        }

        public void Initialize(ref C123SECTOPT opt)
        {
            _Opt = opt;
        }

        public void DisplayMargins()
        {
            var mySect = (Co123Sect)_Opt.ISect;
            txtLeft.Text = mySect.VisibleStartStation.ToString(C123SECTOPT.StationFormat);
            txtRight.Text = mySect.VisibleEndStation.ToString(C123SECTOPT.StationFormat);
        }

        public void StoreMargins()
        {
            var mySect = (Co123Sect)_Opt.ISect;
            mySect.SetVisibilityMargins(Conversions.ToDouble(txtLeft.Text), Conversions.ToDouble(txtRight.Text));
        }
    }
}
