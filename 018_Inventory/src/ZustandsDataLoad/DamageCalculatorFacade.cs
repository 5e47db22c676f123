using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using ZustandsDataLoad.Model.Helpers;
using ZustandsDataLoad.Model.Zustandsklassifizierungs.Processes;

namespace ZustandsDataLoad
{
    /// <summary>
    /// Input of the damage calculator: the inspected objects of one condition data set.
    /// </summary>
    public class DamageCalculatorFacadeData
    {
        public Zustandsdatenkollektiv Zustand { get; set; }
        public IEnumerable<InspizierteAbwassertechnischeAnlagen> StatusObjects { get; set; }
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

    /// <summary> An open damage calculator window: marks the object (and finding) chosen elsewhere. </summary>
    public interface IDamageCalculator
    {
        void SetSelected(InspizierteAbwassertechnischeAnlagen iab, IDamageStation station);
    }

    public static class DamageCalculatorFacade
    {
        /// <summary> Classifies the objects and shows the result until the user closes it. </summary>
        public static void RunCalculationsModal(Identifikation id, DamageCalculatorFacadeData data)
        {
            using var f = new DamageCalculatorForm(data);
            f.ShowDialog();
        }

        /// <summary> Classifies the objects and shows the result beside (owned by) the parent form. </summary>
        public static IDamageCalculator RunCalculationsModeless(Identifikation id, DamageCalculatorFacadeData data, Form parent, out Form form)
        {
            var f = new DamageCalculatorForm(data);
            form = f;
            f.Show(parent);
            return f;
        }
    }

    /// <summary>
    /// Result of the damage calculation: one row per finding with its classes D/S/B and the governing
    /// class, coloured in the class colour.
    /// </summary>
    public class DamageCalculatorForm : Form, IDamageCalculator
    {
        internal DataGridView Grid { get; } = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

        public DamageCalculatorForm(DamageCalculatorFacadeData data)
        {
            Text = "Schadensberechnung (DWA-M 149-3)";
            Size = new Size(700, 400);
            Controls.Add(Grid);
            foreach (var h in new[] { "Objekt", "Station", "Kode", "Ch1", "Ch2", "Quant. 1", "D", "S", "B", "Klasse" })
                Grid.Columns.Add(h, h);
            foreach (var iab in data.StatusObjects)
            {
                ClassificationManager.ClassifyObject(iab);
                var element = iab.OptischeInspektion?.Auswahlelement;
                IEnumerable<dynamic> findings = (element as Rohrleitung)?.RZustands ?? (IEnumerable<dynamic>)(element as Knoten)?.KZustands ?? new dynamic[0];
                foreach (var z in findings)
                {
                    var cl = ClassificationManager.Classify((string)z.InspektionsKode, (string)z.Charakterisierung1, QuantificationHelper.ToNumber((object)z.Auswahlelement1Numerisch));
                    int i = Grid.Rows.Add(iab.Objektbezeichnung, ((IDamageStation)z).Distance, z.InspektionsKode, z.Charakterisierung1, z.Charakterisierung2,
                        (object)z.Auswahlelement1Numerisch, cl?.Dichtheit, cl?.Standsicherheit, cl?.Betriebssicherheit, cl?.Max);
                    Grid.Rows[i].Tag = (iab, (IDamageStation)z);
                    Grid.Rows[i].Cells[9].Style.BackColor = Inventory.CAD.DamageClassColors.GetColor(cl?.Max ?? -1);
                }
            }
        }

        public void SetSelected(InspizierteAbwassertechnischeAnlagen iab, IDamageStation station)
        {
            Grid.ClearSelection();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                var (rowIab, rowStation) = ((InspizierteAbwassertechnischeAnlagen, IDamageStation))row.Tag;
                row.Selected = rowIab == iab && (station == null || rowStation == station);
            }
        }
    }
}
