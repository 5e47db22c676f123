/*
 * Applies one terrain-line or area change, either add or remove, to many cross sections of the
 * current axis in one pass. One of the four Initialize methods must run before the dialog is
 * shown. Each one stores the shared option object, sets the isArea/isAdd mode flags and fills the
 * list with the sections on the active section's axis, all of them preselected. Ok picks one of
 * four Process methods from the two flags, and each hands a per-section step to ForEachSelected,
 * which activates every selected section in turn and then restores the section that was active on
 * entry.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OBDEREL
{
    public partial class dlgMultiAdd : Form
    {
        /// <summary>
        /// Raised once for each area that ProcessAreas creates, so once per processed section.
        /// </summary>
        public event Action AreaCreated;

        public dlgMultiAdd()
        {
            // Starts in terrain-add mode; the Initialize methods change these flags.
            isArea = false;
            isAdd = true;
            InitializeComponent();
            LabelCurrentQS.Text = "";
            LabelCurrentQS.Select();
        }

        /// <summary>
        /// Set by every Initialize method; the filter and all Process methods work through it, so
        /// an Initialize call must come before Ok.
        /// </summary>
        private C123SECTOPT _Opt;
        /// <summary>
        /// Set only by Cancel while processing runs; ForEachSelected checks it between sections,
        /// and ButtonOk_Click turns it into a Cancel result.
        /// </summary>
        private bool cancelRequested;
        /// <summary>
        /// True only while ForEachSelected runs; Cancel uses it to decide whether a running command
        /// has to be broken.
        /// </summary>
        private bool processing;
        /// <summary>
        /// Together with isAdd, selects which of the four Process methods ButtonOk_Click calls.
        /// </summary>
        private bool isArea;
        private bool isAdd;
        // The cross section active when the dialog opened (the filter below leaves another one active).
        private short entrySect;

        // ------------------------------------------------------------
        // HELFER
        // ------------------------------------------------------------
        private IEnumerable<dlgSectOpt.ListBoxSectItem> FilterCurrentAxisProfiles(IEnumerable<dlgSectOpt.ListBoxSectItem> sects)
        {
            var items = new List<dlgSectOpt.ListBoxSectItem>();
            // Must run before the loop below changes the active section; entrySect is what
            // ForEachSelected later restores.
            _Opt.ISect.GetCurrentSectInfo(out entrySect, out int _);
            string axisDesc = _Opt.ISect.AssociatedAxisDescription;
            foreach (var item in sects)
            {
                // The candidate is made active so its axis can be read, and the last candidate
                // stays active afterwards. The checked cast throws if an index exceeds the short
                // range.
                _Opt.ISect.SetActiveQSect(checked((short)item._iIndex));
                // Binary comparison, so case and exact spelling must match.
                if (Operators.CompareString(axisDesc, _Opt.ISect.AssociatedAxisDescription, false) == 0)
                    items.Add(item);
            }
            TextBoxAxis.Text = axisDesc;
            return items;
        }

        // ------------------------------------------------------------
        // INITIALISIERUNGEN
        // ------------------------------------------------------------

        public void InitializeTerrainAdd(ref C123SECTOPT opt, IEnumerable<dlgSectOpt.ListBoxSectItem> sects)
        {
            _Opt = opt;
            Text = "Geländelinien";

            // Standardname & Linienzahl
            string lineID = "10";  
            TextBoxName.Text = "NEUGELÄNDE";
            TextBoxName.SelectedText = "";
            bool terrainExists = false;
            var terrains = (string[])_Opt.ISect.GetTerrains();

            // Finds a multiple of 10 not yet used as a borderline number among the active
            // section's terrains. Each hit raises lineID by 10 and forces another full pass.
            // Example with numbers [20, 10]: pass 1 hits 10 and gives 20, pass 2 hits 20 and gives
            // 30, pass 3 finds nothing and keeps 30.
            do
            {
                terrainExists = true;  
                foreach (var terr in terrains)
                {
                    _Opt.ITerr.SetTerrain(terr);
                    if (Operators.CompareString(opt.ITerr.BorderlineNumber, lineID, false) == 0)
                    {
                        terrainExists = false;
                        lineID = (int.Parse(lineID) + 10).ToString();
                    }
                }
            } while (!terrainExists);

            TextBoxLevelline.Text = lineID;  

            // 🔹 Querschnitte nur der aktuellen Achse laden
            var filteredSects = FilterCurrentAxisProfiles(sects).ToList();
            // Every matching section starts selected, so Ok affects the whole axis unless the user
            // deselects some.
            ListBoxProfiles.Items.AddRange(filteredSects.ToArray());
            foreach (var item in filteredSects)
                ListBoxProfiles.SelectedItems.Add(item);

            LabelCurrentQS.Select();
        }

        public void InitializeTerrainRemove(ref C123SECTOPT opt, IEnumerable<dlgSectOpt.ListBoxSectItem> sects, string terrainName)
        {
            _Opt = opt;
            isAdd = false;
            Text = "Geländelinien";
            LabelCurrentQS.Text = "";

            TextBoxLevelline.Visible = false;
            LabelLevelline.Visible = false;

            // The name box shows the current terrain's description, and Tag holds its internal
            // name; ProcessTerrainsRemove removes a terrain that matches either one.
            TextBoxName.ReadOnly = true;
            TextBoxName.Text = _Opt.ITerr.Description;
            TextBoxName.Tag = terrainName;
            TextBoxName.SelectedText = "";

            var filteredSects = FilterCurrentAxisProfiles(sects).ToList();
            ListBoxProfiles.Items.AddRange(filteredSects.ToArray());
            foreach (var item in filteredSects)
                ListBoxProfiles.SelectedItems.Add(item);

            LabelCurrentQS.Select();
        }

        public void InitializeArea(string areaName, ref C123SECTOPT opt, IEnumerable<dlgSectOpt.ListBoxSectItem> sects)
        {
            _Opt = opt;
            isArea = true;
            Text = "Flächen";
            LabelCurrentQS.Text = "";
            TextBoxLevelline.Visible = false;
            LabelLevelline.Visible = false;
            LabelName.Text = "Name";
            // This text becomes the AreaType of every area that ProcessAreas creates.
            TextBoxName.Text = areaName;
            TextBoxName.ReadOnly = true;
            TextBoxName.SelectedText = "";

            // 🔹 Querschnitte nur der aktuellen Achse laden
            var filteredSects = FilterCurrentAxisProfiles(sects).ToList();
            ListBoxProfiles.Items.AddRange(filteredSects.ToArray());
            foreach (var item in filteredSects)
                ListBoxProfiles.SelectedItems.Add(item);

            LabelCurrentQS.Select();
        }

        public void InitializeAreaRemove(ref C123SECTOPT opt, IEnumerable<dlgSectOpt.ListBoxSectItem> sects, string areaName)
        {
            _Opt = opt;
            isArea = true;
            isAdd = false;
            Text = "Flächen";
            LabelCurrentQS.Text = "";

            TextBoxLevelline.Visible = false;
            LabelLevelline.Visible = false;

            TextBoxName.ReadOnly = true;
            // ProcessAreasRemove looks areas up by this type text; it does not read the Tag.
            TextBoxName.Text = _Opt.IArea.AreaType;
            TextBoxName.Tag = areaName; 
            TextBoxName.SelectedText = "";

            var filteredSects = FilterCurrentAxisProfiles(sects).ToList();
            ListBoxProfiles.Items.AddRange(filteredSects.ToArray());
            foreach (var item in filteredSects)
                ListBoxProfiles.SelectedItems.Add(item);

            LabelCurrentQS.Select();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            if (isArea)
            {
                if (isAdd)
                    ProcessAreas();
                else
                    ProcessAreasRemove();
            }
            else
            {
                if (isAdd)
                    ProcessTerrainsAdd();
                else
                    ProcessTerrainsRemove();
            }

            // Clears the Visual Basic Err object before the result is set.
            Information.Err().Clear();

            // A cancel still gives Cancel, yet this method undoes nothing in the sections that
            // were already processed.
            if (cancelRequested)
                DialogResult = DialogResult.Cancel;
            else
                DialogResult = DialogResult.OK;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // ForEachSelected calls DoEvents, so this handler can run while Ok is still looping.
            // The button is disabled so that the break is requested only once.
            if (processing)
            {
                cancelRequested = true;
                ButtonCancel.Enabled = false;
                _Opt.IApp.BreakCommand();
            }
            DialogResult = DialogResult.Cancel;
        }
    
        /// <summary>
        /// Runs one step per selected cross section with that section active; stops at a cancel and
        /// makes the section active on entry active again.
        /// </summary>
        private void ForEachSelected(Action step)
        {
            short iCurrent = entrySect;
            processing = true;
            try
            {
                // ToList takes a copy first, because DoEvents lets the user change the selection
                // during the loop.
                foreach (dlgSectOpt.ListBoxSectItem item in ListBoxProfiles.SelectedItems.Cast<dlgSectOpt.ListBoxSectItem>().ToList())
                {
                    // Lets pending clicks, such as Cancel, and the label update be handled between
                    // sections.
                    Application.DoEvents();
                    if (cancelRequested)
                        break;
                    _Opt.ISect.SetActiveQSect(checked((short)item._iIndex));
                    LabelCurrentQS.Text = item._strDescr;
                    step();
                }
            }
            finally
            {
                processing = false;
                // The finally block restores the entry section even when a step throws or a cancel
                // breaks the loop.
                _Opt.ISect.SetActiveQSect(iCurrent);
            }
        }

        private void ProcessTerrainsAdd()
        {
            ForEachSelected(() =>
            {
                // Each section gets a new terrain that carries the dialog's description and
                // borderline number.
                string name = _Opt.ISect.AddNewTerrain2();
                _Opt.ISect.SetTerrainDescription(name, TextBoxName.Text);
                _Opt.ITerr.SetTerrain(name);
                _Opt.ITerr.BorderlineNumber = TextBoxLevelline.Text;
            });
        }

        private void ProcessTerrainsRemove()
        {
            ForEachSelected(() =>
            {
                // Removes at most one terrain per section: the first one other than TERR_0 whose
                // name equals the Tag or whose description equals the name text.
                foreach (string terr in (string[])_Opt.ISect.GetTerrains())
                {
                    _Opt.ITerr.SetTerrain(terr);
                    if (terr != "TERR_0" && (terr == (string)TextBoxName.Tag || _Opt.ITerr.Description == TextBoxName.Text))
                    {
                        _Opt.ISect.RemoveTerrain(terr);
                        break;
                    }
                }
            });
        }

        private void ProcessAreas()
        {
            ForEachSelected(() =>
            {
                string name = _Opt.ISect.AddNewArea2();
                _Opt.IArea.SetActiveArea(name);
                _Opt.IArea.AreaType = TextBoxName.Text;
                AreaCreated?.Invoke();
            });
        }

        private void ProcessAreasRemove()
        {
            ForEachSelected(() =>
            {
                // An empty name means this section has no area of that type, so it is skipped.
                string name = _Opt.ISect.GetAreaOfType(TextBoxName.Text);
                if (name.Length > 0)
                    _Opt.ISect.RemoveArea(name);
            });
        }
}
}
