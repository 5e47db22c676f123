/*
 * Tracks which main tab is selected and notifies listeners when it changes. Select raises
 * Deactivated with the old tab, stores the new one, and raises Activated with it. It then fires
 * the tab-specific event for Stamm, Zustand or Admin. The other tabs get only the general events.
 */
namespace Inventory.View
{
    public class SelectedTabController
    {
        public enum Tabs
        {
            None,
            Stamm,
            Zustand,
            Hydraulik,
            Bewertung,
            Sanierung,
            Liegenschaften,
            Admin
        }

        public Tabs Selected {  get; private set; }

        /// <summary>
        /// Event that triggers right after new tab was selected.
        /// </summary>
        public event Action<Tabs> Activated;
        /// <summary>
        /// Event that triggers before the new tab is set.
        /// </summary>
        public event Action<Tabs> Deactivated;

        /// <summary>
        /// Select new tab.
        /// </summary>
        /// <param name="tab">Tab to select.</param>
        public void Select(Tabs tab)
        {
            // Runs before Selected changes, so handlers see the old tab; on the first call the old
            // tab is None, the enum default.
            OnDeactivated(Selected);
            Selected = tab;
            OnActivated(tab);

            // Selecting the tab that is already selected still fires every event again.
            switch (tab)
            {
                case Tabs.None:
                    break;
                case Tabs.Stamm:
                    ActivatedMain();
                    break;
                case Tabs.Zustand:
                    ActivatedStatus();
                    break;
                case Tabs.Hydraulik:
                    break;
                case Tabs.Bewertung:
                    break;
                case Tabs.Sanierung:
                    break;
                case Tabs.Liegenschaften:
                    break;
                case Tabs.Admin:
                    ActivatedAdmin();
                    break;                    
            }
        }

        private void OnActivated(Tabs t)
        {
            // Activated and Deactivated start without handlers, so they are checked for null.
            if (Activated != null) Activated(t);
        }
        private void OnDeactivated(Tabs t)
        {
            if (Deactivated != null) Deactivated(t);
        }        

        /// <summary>
        /// These start with an empty handler, so Select can invoke them without a null check.
        /// </summary>
        public event Action ActivatedMain = () => { };
        public event Action ActivatedStatus = () => { };
        public event Action ActivatedAdmin = () => { };

        public void Subscribe(Action a, Tabs t)
        {
            
        }
    }
}
