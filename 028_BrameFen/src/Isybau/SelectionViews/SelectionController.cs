/*
 * Lets the user pick one name from a list in a modal SelectionView dialog and returns it, or null
 * when the dialog is not confirmed with OK.
 */
using BrameFen.Isybau.SelectionViews;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrameFen.Isybau.SelectionViews
{
    internal class SelectionController : IIsybauElementSelection
    {

        public string SelectName(IEnumerable<string> names)
        {
            // The using block disposes the form after the dialog closes.
            using (SelectionView view = new SelectionView())
            {
                view.Initialize(names);
                string result = null;
                if(view.ShowDialog() == DialogResult.OK)
                {
                    result = view.Result;
                }
                return result;
            }
        }

        public string SelectStartingShaft(IEnumerable<string> shafts)
        {
            return SelectName(shafts);
        }
    }
}
