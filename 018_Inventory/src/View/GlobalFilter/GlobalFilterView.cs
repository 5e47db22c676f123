/*
 * Filter bar holding pipe/shaft radio buttons, a subtype combo and town and street combos.
 * IsybauStructureUpdate builds the town and street lists from the assets of the first master-data
 * collective, and choosing a town narrows the street list through the DataFilter singleton. User
 * edits raise UserChange unless pauseEvents, set while controls are changed in code, or
 * pauseUserChangeEvent, set while RefreshSelection copies DataFilter state into the controls, is
 * true. CurrentData reads the controls back into one static args object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Inventory.View.GlobalFilter
{
    /// <summary>
    /// Global filter for main dataset
    /// The filter is a display filter - all datarows are aggregated along subtype, shaft type, town and street
    /// </summary>
    public partial class GlobalFilterView : UserControl
    {
        public GlobalFilterView()
        {
            InitializeComponent();
            // Controls stay disabled until data arrives. Checking the pipe button inside clearAll
            // runs radioButton_CheckedChanged, which binds the pipe subtypes, and pauseEvents
            // keeps it from raising UserChange.
            clearAll();
        }

        /// <summary>
        /// Changing the check runs radioButton_CheckedChanged, so the subtype list is rebound and
        /// UserChange may fire; other enum values change nothing.
        /// </summary>
        public void SetObject(Filters.MainObjects obj)
        {
            switch (obj)
            {
                case Filters.MainObjects.PIPE: radioButtonPipes.Checked = true; break;
                case Filters.MainObjects.SHAFT: radioButtonShafts.Checked = true; break;
            }
        }

        /// <summary>
        /// Use with caution: this data class is recycled for any object
        /// Hence it's content depends on timing of function calls and thus may change
        /// </summary>
        public FilterChangedEventArgs CurrentData
        {
            get
            {
                // SelectedValue is the bound dictionary key, so it is unboxed to the enum matching
                // the checked button before conversion to int.
                eventData.Type = (radioButtonPipes.Checked ? Filters.MainObjects.PIPE : Filters.MainObjects.SHAFT);
                if (radioButtonPipes.Checked) eventData.Subtype = (int)(Filters.PipeSubtypes)comboBoxSubtypes.SelectedValue;
                else eventData.Subtype = (int)(Filters.ShaftSubtypes)comboBoxSubtypes.SelectedValue;
                eventData.Towns.Clear();
                eventData.Streets.Clear();
                // Index 0 is the header entry ("Orts-/Stadt-Teile" or "Alle") and means no
                // restriction, so the list stays empty; choosing town "Nord" gives Towns =
                // ["Nord"].
                if (comboBoxTownParts.SelectedIndex != 0)
                    eventData.Towns.AddRange(new string[] { (string)comboBoxTownParts.SelectedItem });
                if (comboBoxStreets.SelectedIndex != 0)
                    eventData.Streets.AddRange(new string[] { (string)comboBoxStreets.SelectedItem });

                // Every call fills and returns the same instance, so a reference kept from an
                // earlier call changes as well.
                return eventData;
            }
        }

        public bool pauseUserChangeEvent = false;
        public event Action UserChange;
        /// <summary>
        /// Both flags must be false for subscribers to be told.
        /// </summary>
        private void OnFilterChanged()
        {
            if (pauseEvents || pauseUserChangeEvent)
                return;
            if (UserChange != null)
                UserChange();
        }

        /// <summary>
        /// Radio first, so the subtype combo holds the matching enum's keys before SelectedValue is
        /// set. Town before street, because a town change runs
        /// comboBoxTownParts_SelectedIndexChanged, which rebinds the street list and selects its
        /// first entry.
        /// </summary>
        public void RefreshSelection()
        {
            pauseUserChangeEvent = true;
            var filter = Filters.DataFilter.Instance;
            if (filter.CurrentMainObject == Filters.MainObjects.PIPE)
            {
                radioButtonPipes.Checked = true;
                comboBoxSubtypes.SelectedValue = (Filters.PipeSubtypes)filter.Subtype;
            }
            else
            {
                radioButtonShafts.Checked = true;
                comboBoxSubtypes.SelectedValue = (Filters.ShaftSubtypes)filter.Subtype;
            }
            // Only the first selected town and street can be shown.
            if (filter.SelectedTownParts.Count() > 0)
                comboBoxTownParts.SelectedItem = filter.SelectedTownParts.First();
            else
                comboBoxTownParts.SelectedIndex = 0;

            if (filter.SelectedStreets.Count() > 0)
                comboBoxStreets.SelectedItem = filter.SelectedStreets.First();
            else
                comboBoxStreets.SelectedIndex = 0;
            pauseUserChangeEvent = false;
        }

        // for the global filter, needs to be cleared much more often, i.e. in every refreshing process
        // hence this "singleton" approach (but won't be one due to multiple construction (no GetCreate)
        private static FilterChangedEventArgs eventData = new FilterChangedEventArgs();

        /// <summary>
        /// Key is the town name, empty for assets without one; value is its sorted streets with
        /// "Alle" in front.
        /// </summary>
        private Dictionary<string, List<string>> townsWithStreets;
        private List<string> allStreets; // as the union of all above lists, for caching purposes
        public void IsybauStructureUpdate(Isybau2015.Identifikation id)
        {
            // filter
            clearAll();

            if (id == null)
                return;

            // With neither collective filled, controls stay disabled after clearAll. With only
            // condition data, the lists end up holding just their header entries.
            if ((id.Datenkollektive.Stammdatenkollektiv.Count == 0) &&
                (id.Datenkollektive.Zustandsdatenkollektiv.Count == 0))
                return;

            Dictionary<string, HashSet<string>> aggregatedTownStreets = new Dictionary<string, HashSet<string>>();
            // use data, aggregate datasets
            if (id.Datenkollektive.Stammdatenkollektiv.Count > 0)
            {
                foreach (var asset in id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen)
                {
                    // A missing location or name maps to "", so such assets appear under an empty
                    // town or street.
                    string town = ((asset.Lage != null) && (asset.Lage.Ortsteilname != null)) ? asset.Lage.Ortsteilname : "";
                    string street = ((asset.Lage != null) && (asset.Lage.Strassenname != null)) ? asset.Lage.Strassenname : "";

                    if (!aggregatedTownStreets.ContainsKey(town))
                        aggregatedTownStreets.Add(town, new HashSet<string>());

                    if (!aggregatedTownStreets[town].Contains(street))
                        aggregatedTownStreets[town].Add(street);
                }
            }

            townsWithStreets = new Dictionary<string, List<string>>();
            var towns = new List<string>();
            var streets = new HashSet<string>();
            // Example: assets (Nord, A), (Nord, B), (Süd, A) give Nord: [Alle, A, B], Süd: [Alle,
            // A] and allStreets [Alle, A, B].
            foreach (var kv in aggregatedTownStreets)
            {
                towns.Add(kv.Key);
                var streetList = kv.Value.ToList();
                foreach (var street in streetList)
                    if (!streets.Contains(street))
                        streets.Add(street);
                streetList.Sort();
                streetList.Insert(0, "Alle");
                townsWithStreets.Add(kv.Key, streetList);
            }

            allStreets = streets.ToList();
            allStreets.Sort();
            allStreets.Insert(0, "Alle");

            // update filter
            towns.Sort();
            towns.Insert(0, "Orts-/Stadt-Teile");

            // Saved and restored rather than reset to false, so a pause set by the caller
            // survives.
            bool pauseSave = pauseEvents;
            pauseEvents = true;
            radioButtonPipes.Enabled = true;
            radioButtonShafts.Enabled = true;
            bool wasPipesChecked = radioButtonPipes.Checked;
            if (wasPipesChecked)
                radioButtonPipes.Checked = true;
            else
                radioButtonShafts.Checked = true;
            comboBoxSubtypes.Enabled = true;

            comboBoxTownParts.Enabled = true;
            comboBoxStreets.Enabled = true;

            // Dropping the old binding first, then binding the new list; selecting index 0 picks
            // the header while handlers are paused, so streets are not narrowed and no UserChange
            // fires.
            comboBoxTownParts.DataSource = null;
            comboBoxTownParts.DataSource = towns;
            comboBoxTownParts.SelectedIndex = 0;
            comboBoxStreets.DataSource = null;
            comboBoxStreets.DataSource = allStreets;
            comboBoxStreets.SelectedIndex = 0;
            pauseEvents = pauseSave;
        }

        /// <summary>
        /// Resets the shared eventData and all selections to their first entries, then disables the
        /// controls; the pause flag is restored to the caller's value.
        /// </summary>
        private void clearAll()
        {
            bool savePause = pauseEvents;
            pauseEvents = true;
            eventData.Clear();
            radioButtonPipes.Checked = true;
            radioButtonPipes.Enabled = false;
            radioButtonShafts.Enabled = false;

            comboBoxSubtypes.SelectedIndex = 0;
            comboBoxSubtypes.Enabled = false;

            // Setting SelectedIndex to 0 on an empty combo would throw, so it is guarded.
            if (comboBoxTownParts.Items.Count > 0)
                comboBoxTownParts.SelectedIndex = 0;
            comboBoxTownParts.Enabled = false;

            if (comboBoxStreets.Items.Count > 0)
                comboBoxStreets.SelectedIndex = 0;
            comboBoxStreets.Enabled = false;
                
            pauseEvents = savePause;
        }

        private bool pauseEvents = false;
        /// <summary>
        /// Built lazily once per instance and reused on each switch; keys are enum values used as
        /// ValueMember, values are display text.
        /// </summary>
        Dictionary<Filters.PipeSubtypes, string> pipeSubtypesDataSource = null;
        Dictionary<Filters.ShaftSubtypes, string> shaftSubtypesDataSource = null;
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            var checkedControl = (RadioButton)sender;
            // CheckedChanged fires for the button losing its check too; only the newly checked one
            // rebinds.
            if (!checkedControl.Checked) return;
            bool savePause = pauseEvents;
            pauseEvents = true;
            if (checkedControl == radioButtonPipes)
            {
                if (pipeSubtypesDataSource == null)
                {
                    pipeSubtypesDataSource = new Dictionary<Filters.PipeSubtypes, string>();
                    pipeSubtypesDataSource.Add(Filters.PipeSubtypes.ALL, "Typen");
                    pipeSubtypesDataSource.Add(Filters.PipeSubtypes.HALTUNG, "Haltung");
                    pipeSubtypesDataSource.Add(Filters.PipeSubtypes.LEITUNG, "Leitung");
                }
                comboBoxSubtypes.DataSource = null;
                // A BindingSource over a Dictionary yields KeyValuePair items, hence "Value" shown
                // and "Key" as value.
                comboBoxSubtypes.DataSource = new BindingSource(pipeSubtypesDataSource, null);
                comboBoxSubtypes.DisplayMember = "Value";
                comboBoxSubtypes.ValueMember = "Key";
            }
            else
            {
                if (shaftSubtypesDataSource == null)
                {
                    shaftSubtypesDataSource = new Dictionary<Filters.ShaftSubtypes, string>();
                    shaftSubtypesDataSource.Add(Filters.ShaftSubtypes.ALL, "Typen");
                    shaftSubtypesDataSource.Add(Filters.ShaftSubtypes.SCHACHT, "Schacht");
                    shaftSubtypesDataSource.Add(Filters.ShaftSubtypes.ANSCHLUSSPUNKT, "Anschlusspunkt");
                    shaftSubtypesDataSource.Add(Filters.ShaftSubtypes.BAUWERK, "Bauwerk");
                }
                comboBoxSubtypes.DataSource = null;
                comboBoxSubtypes.DataSource = new BindingSource(shaftSubtypesDataSource, null);
                comboBoxSubtypes.DisplayMember = "Value";
                comboBoxSubtypes.ValueMember = "Key";
            }
            pauseEvents = savePause;
            // Raised after the pause is restored, once per switch; the subtype combo's index
            // change during rebinding was suppressed.
            OnFilterChanged();
        }

        private void comboBoxSubtypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index changes made in code are ignored here.
            if (pauseEvents) return;

            if (radioButtonPipes.Checked)
            {
            }
            else
            {
            }
            OnFilterChanged();
        }

        private void comboBoxTownParts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pauseEvents)
                return;
            pauseEvents = true;

            // Header chosen: no town restriction in the shared eventData, and the full street list
            // comes back.
            if (comboBoxTownParts.SelectedIndex == 0)
            {
                eventData.Towns.Clear();
                comboBoxStreets.DataSource = null;
                comboBoxStreets.DataSource = allStreets;
            }
            else
            {
                // DataFilter gets the town before the lookup, because IsTownIncluded decides which
                // entries of townsWithStreets are kept.
                Filters.DataFilter.Instance.SetTownParts(new string[] { (string)comboBoxTownParts.SelectedItem });
                comboBoxStreets.DataSource = null;
                var filteredTownsWithStreets = townsWithStreets
                    .Where(x => Filters.DataFilter.Instance.IsTownIncluded(x.Key))
                    .Select(x => x.Value).ToList();
                if (filteredTownsWithStreets.Count == 1) { }
                else
                {
                    throw new NotImplementedException("Multiple selection of towns not implemented!");
                }
                comboBoxStreets.DataSource = filteredTownsWithStreets[0];
            }
            comboBoxStreets.SelectedIndex = 0;
            // Unpaused before the direct call so the street handler passes its check and raises
            // one UserChange for the town and street change together.
            pauseEvents = false;
            comboBoxStreets_SelectedIndexChanged(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Only signals the change; the chosen street is read later through CurrentData.
        /// </summary>
        private void comboBoxStreets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pauseEvents) return;

            OnFilterChanged();
        }
    }
}
