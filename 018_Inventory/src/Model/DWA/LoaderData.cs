/*
 * Bundles the master-data and status-data collectives into one argument for the pipe and shaft
 * loaders. Both fields are readonly and fixed by the constructor.
 */
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace Inventory.Model.DWA
{
    class LoaderData
    {
        public readonly Stammdatenkollektiv Stam;
        public readonly Zustandsdatenkollektiv Zus;
        public LoaderData(Stammdatenkollektiv st, Zustandsdatenkollektiv zu)
        {
            this.Stam = st;
            this.Zus = zu;
        }
    }
}
