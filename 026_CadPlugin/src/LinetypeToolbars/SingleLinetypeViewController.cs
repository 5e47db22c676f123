/*
 * Shows the linetype edit dialog modally for the given data and returns whether it closed with OK.
 */
using System.Windows.Forms;

using CadPlugin.LinetypeToolbars;

namespace CadPlugin.LinetypeToolbars
{
  public class SingleLinetypeViewController
  {

    internal static bool Show(SingleLinetypeData data)
    {
      SingleLinetypeView view = new SingleLinetypeView(data);
      bool ok = view.ShowDialog() == DialogResult.OK;
      return ok;
    }
  }
}
