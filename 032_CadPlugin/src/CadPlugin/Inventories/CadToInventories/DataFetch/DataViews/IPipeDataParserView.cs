/*
 * Windows Forms view contract: parameterless events for selecting diameter, material, slope or all
 * values, applying and cancelling, plus the three text boxes that hold those values.
 */
using System;
using System.Windows.Forms;

namespace CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;

public interface IPipeDataParserView
{
    event Action SelectDiameter;
    event Action SelectMaterial;
    event Action SelectSlope;
    event Action SelectAll;
    event Action Apply;
    event Action Cancel;

    TextBox Diameter { get; }
    TextBox Slope { get; }
    TextBox Material { get; }
}
