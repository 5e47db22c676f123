using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace ZustandsDataLoad
{
    /// <summary>
    /// Input of the damage calculator: the inspected objects of one condition data set.
    /// </summary>
    public class DamageCalculatorFacadeData
    {
        public Zustandsdatenkollektiv Zustand { get; set; }
        public IList<InspizierteAbwassertechnischeAnlagen> StatusObjects { get; set; }
    }

    public static class DamageCalculatorDataManager
    {
        /// <summary>
        /// The selected objects that belong to the data set; null when none does.
        /// </summary>
        public static DamageCalculatorFacadeData PrepareData(Zustandsdatenkollektiv zus, IEnumerable<InspizierteAbwassertechnischeAnlagen> selected)
        {
            var objects = selected?.Where(x => zus.InspizierteAbwassertechnischeAnlagens.Contains(x)).ToList();
            if (objects == null || objects.Count == 0) return null;
            return new DamageCalculatorFacadeData { Zustand = zus, StatusObjects = objects };
        }
    }

    public static class DamageCalculatorFacade
    {
        /// <summary>
        /// The damage classification of the condition data (issue 6) is not written yet.
        /// </summary>
        public static void RunCalculationsModal(Identifikation id, DamageCalculatorFacadeData data)
        {
            throw new NotImplementedException("Damage calculation: ZustandsDataLoad is not in the repository yet.");
        }
    }
}
