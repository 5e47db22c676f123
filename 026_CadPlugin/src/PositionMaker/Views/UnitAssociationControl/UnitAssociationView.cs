/*
 * Windows Forms user control that exposes its four designer-created unit text boxes through
 * IUnitAssociationView, so a controller can read and subscribe to them.
 */
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.UnitAssociationControl
{
    public partial class UnitAssociationView : UserControl, IUnitAssociationView
    {
        public TextBox TextBoxCount => textBoxCount;
        public TextBox TextBoxLength => textBoxLength;
        public TextBox TextBoxArea => textBoxArea;
        public TextBox TextBoxVolume => textBoxVolume;

        public UnitAssociationView()
        {
            InitializeComponent();
        }

    }
}
