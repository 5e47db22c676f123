using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using System.Collections.Generic;
using System.Linq;

namespace Inventory.View
{
    public class MainStatusMediator
    {
        [Obsolete("Switched to multiple selected objects")]
        public AbwassertechnischeAnlagen? CurrentlySelectedMain { get; set; }
        [Obsolete("Switched to multiple selected objects")]
        public InspizierteAbwassertechnischeAnlagen? CurrentlySelectedStatus { get; set; }

        public IEnumerable<AbwassertechnischeAnlagen>? SelectedMainObjects { get; private set; }
        public IEnumerable<InspizierteAbwassertechnischeAnlagen>? SelectedStatusObjects { get; private set; }

        public void SetMainObjects(IEnumerable<AbwassertechnischeAnlagen>? objects)
        {
            // ToArray takes a snapshot, so later changes to the caller's collection do not show
            // here.
            SelectedMainObjects = objects?.ToArray();
            // No need to trigger an event, because (at least for now), there are no subscribers that depend on the changes.
        }
        public void SetStatusObjects(IEnumerable<InspizierteAbwassertechnischeAnlagen>? objects) 
        { 
            SelectedStatusObjects = objects?.ToArray();
            // No need to trigger an event, because (at least for now), there are no subscribers that depend on the changes.
        }
        /// <summary>
        /// Null means nothing selected, same as passing null to SetMainObjects.
        /// </summary>
        public void ClearMain() => SelectedMainObjects = null;
        public void ClearStatus() => SelectedStatusObjects = null;
    }
}
