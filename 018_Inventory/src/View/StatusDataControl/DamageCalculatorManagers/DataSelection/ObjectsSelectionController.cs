/*
 * Runs the object selection dialog and records what the user chose. It creates one form and reuses
 * it for every ShowForm call. Each call refills the lists and resets Selected to Cancel; a Select
 * button then overwrites it through UserSelected.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives;

namespace Inventory.View.StatusDataControl.DamageCalculatorManagers.DataSelection
{
    public class ObjectsSelectionController
    {
        private ObjectsSelection form;
        public Selection Selected { get => currentSelection; }
        // Follows the check boxes, which the reused form keeps from run to run; both start checked.
        public SelectionObjects SelectedObjects { get; private set; } = SelectionObjects.Kante | SelectionObjects.Knoten;

        private Selection currentSelection = Selection.SelectedObjects;

        public ObjectsSelectionController()
        {
            // Reusing one form keeps the check boxes as the user left them, while the lists are
            // replaced on every call.
            form = new ObjectsSelection();
            form.UserSelected += Form_UserSelected;
            form.UserSelectedObjects += Form_UserSelectedObjects;
        }

        private void Form_UserSelectedObjects(SelectionObjects obj)
        {
            this.SelectedObjects = obj;
        }

        private void Form_UserSelected(Selection obj)
        {
            this.currentSelection = obj;
        }

        public bool ShowForm(IEnumerable<InspizierteAbwassertechnischeAnlagen> selectedObjects, Zustandsdatenkollektiv zus)
        {
            // Reset first, so a dialog closed with Cancel leaves Selected at Cancel.
            this.currentSelection = Selection.Cancel;            

            form.Objects = selectedObjects.Select(e => e.Objektbezeichnung).ToArray();
            form.CurrentZus = zus.Kennung;
            // Lists the identifiers of every collection under the current ZUS's parent.
            form.AllZus = zus.Parent.Zustandsdatenkollektiv.Select(z => z.Kennung).ToArray();

            var res = form.ShowDialog();
            // True only when a Select button closed the dialog.
            return res == DialogResult.OK;
        }


        public enum Selection
        {
            Cancel,
            SelectedObjects,
            CurrentZus,
            AllZus
        }

        /// <summary>
        /// These are bit flags, so both kinds can be selected together.
        /// </summary>
        [Flags]
        public enum SelectionObjects
        {
            None = 0,
            Kante = 1 << 0,
            Knoten = 1 << 1,
        }
    }
}
