/*
 * Prepares drawing objects into CAD. It counts pipes and shafts in the master data and the
 * inspection data twice: once over all objects and once over the selected ids. It shows both
 * counts in a selection dialog and, after OK, gathers the data to display.
 */
using Inventory.View.DataForDisplaySelection;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace Inventory.CAD
{
    /// <summary>
    /// "Draw to CAD": asks which objects and which kinds of data are drawn, then gathers them.
    /// </summary>
    public static class DrawingObjectsPrepare
    {
        /// <summary>
        /// Null when the user cancels the selection dialog.
        /// </summary>
        public static DisplayData GetData(Identifikation id, IEnumerable<string> selectedIds)
        {
            var selected = new HashSet<string>(selectedIds);
            var data = new SelectionData();
            // The predicate that always returns true makes this pass count every object, while the
            // next pass counts only ids in the selected set.
            count(id, data.AllObjects, _ => true);
            count(id, data.SelectedObjects, selected.Contains);

            using (var dialog = new ObjectsSelection())
            {
                // The dialog gets a list copied from the set, so the set passed to
                // GetDataForDisplay is the one built here.
                dialog.Initialize(data, selected.ToList());
                if (dialog.ShowDialog() != DialogResult.OK) return null;
            }
            return DisplayDataManager.GetDataForDisplay(id, data, selected);
        }

        private static void count(Identifikation id, SelectionData.ObjectCounts counts, Func<string, bool> included)
        {
            // Only the first master-data collection is read. With none present, the main counts
            // are 0.
            var main = id.Datenkollektive.Stammdatenkollektiv.FirstOrDefault()?.AbwassertechnischeAnlagen
                ?? new List<AbwassertechnischeAnlagen>();
            counts.MainPipes = main.Count(x => x.Objektart == AbwassertechnischeAnlagen.Objektarts.Pipe && included(x.Objektbezeichnung));
            counts.MainShafts = main.Count(x => x.Objektart == AbwassertechnischeAnlagen.Objektarts.Shaft && included(x.Objektbezeichnung));
            var status = id.Datenkollektive.Zustandsdatenkollektiv
                .SelectMany(x => x.InspizierteAbwassertechnischeAnlagens)
                .Where(x => included(x.Objektbezeichnung)).ToList();
            counts.StatusShafts = status.Count(x => x.Anlagentyp == InspizierteAbwassertechnischeAnlagen.Anlagentyps.Abwasserschacht);
            // Inspected pipes are those with installation type code 1 or 2.
            counts.StatusPipes = status.Count(x => x.Anlagentyp == 1 || x.Anlagentyp == 2);
        }
    }
}
