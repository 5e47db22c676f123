using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.UnitAssociationControl
{
    /// <summary>
    /// The texts (separated by spaces) that stand for each unit.
    /// </summary>
    public interface IUnitAssociationView
    {
        TextBox TextBoxCount { get; }
        TextBox TextBoxLength { get; }
        TextBox TextBoxArea { get; }
        TextBox TextBoxVolume { get; }
    }
}
