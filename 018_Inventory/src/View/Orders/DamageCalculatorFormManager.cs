/*
 * Keeps at most one modeless damage calculator form tied to a parent form and forwards the
 * controller's selection changes to it. The constructor hooks the parent's closing and the
 * controller's SelectedObjectChanged event. OpenDamageForm either brings the open form to the
 * front or starts a new one through DamageCalculatorFacade, which returns both the form and an
 * IDamageCalculator. The damageForm and damageManager fields are shared state: both are cleared
 * when the form is disposed, so SetSelected does nothing until a form is opened again.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZustandsDataLoad;

namespace Inventory.View.Orders
{
    public class DamageCalculatorFormManager : IDisposable
    {
        /// <summary>
        /// The damage calculator is running with the given parent and is always on top of that form.
        /// The damage calculator can be brought back to the top
        /// </summary>
        public DamageCalculatorFormManager(Form parent, MainOrderViewController controller)
        {
            parentForm = parent;
            parentForm.FormClosing += ParentForm_FormClosing;
            controller.SelectedObjectChanged += () =>
            {
                // Prefers the selected object's own inspection and falls back to its upstream pipe
                // inspection; when nothing is selected, null is still forwarded.
                var inspiObject = controller.SelectedObject?.Inspizierte;
                if (inspiObject == null)
                {
                    inspiObject = controller.SelectedObject?.PipeInspizierteUpstream;
                }
                SetSelected(inspiObject);
            };
        }

        private void ParentForm_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // A missing form makes the null-conditional yield null rather than false, so only an
            // existing, undisposed form is disposed.
            if (damageForm?.IsDisposed == false) damageForm.Dispose();
            damageForm = null;
        }

        public void OpenDamageForm(Isybau2015.Identifikation id,
            IEnumerable<InspizierteAbwassertechnischeAnlagen> iab)
        {
            var args = new DamageCalculatorFacadeData();
            args.StatusObjects = iab;

            // Reuses the open form instead of starting a second calculator; the args built above
            // are then unused.
            if (damageForm != null)
            {
                damageForm.BringToFront();
                return;
            }

            // The facade shows the form with parentForm passed in and hands the form back through
            // the out parameter.
            damageManager = ZustandsDataLoad.DamageCalculatorFacade.RunCalculationsModeless(id, args, parentForm,
                out damageForm);
            // Closing a modeless form disposes it, so this handler runs both on a user close and
            // after Dispose; clearing the fields lets the next OpenDamageForm start fresh.
            damageForm.Disposed += (_, _) =>
            {
                damageForm = null;
                damageManager = null;
            };
        }

        public void SetSelected(InspizierteAbwassertechnischeAnlagen iab,
            Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.
            IDamageStation? station = null)
        {
            // A no-op while no calculator is open.
            damageManager?.SetSelected(iab, station);
        }

        public void CloseDamageForm()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Close triggers the Disposed handler above; damageManager is also cleared here for
            // the case where no form is open.
            if (damageForm?.IsDisposed == false) damageForm.Close();
            damageManager = null;
        }


        private Form? damageForm;
        private IDamageCalculator? damageManager;
        Form parentForm;
    }
}
