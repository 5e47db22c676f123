/*
 * Runs the cut-and-fill dialog, where four construction file paths and a left and a right
 * condition are chosen. It saves the chosen paths into AppSettings as the last-used and recent
 * files, and it fills the form from those same settings. Every member works through the single
 * shared CutAndFillForm.Instance. SelectCutAndFill returns an array with fixed slots: 0 fill-fill,
 * 1 fill-cut, 2 cut-fill and 3 cut-cut paths, then 4 and 5 for the left and right condition names.
 */
using Profiler.Enums;
using Profiler.Forms;
using Profiler.Select;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Profiler.Controllers
{
    public class ControllerCutAndFill
    {
        CutAndFillForm form { get { return CutAndFillForm.Instance; } }

        public string[] SelectCutAndFill()
        {

            // Null means the dialog produced no result, and it is passed on as null. Otherwise the
            // array needs at least six slots, since 4 and 5 are overwritten below.
            string[] data = CutAndFillForm.GetCutAndFill(this);

            if (data == null) return null;
            else
            {

                // Only a non-empty path replaces the stored last-used value and is added to the
                // recent files; an empty slot keeps the earlier setting.
                if (data[3] != "")
                {
                    Settings.AppSettings.LastCutCut = data[3];
                    Settings.AppSettings.AddConstructionFileLoaded(data[3]);
                }

                if (data[2] != "")
                {
                    Settings.AppSettings.LastCutFill = data[2];
                    Settings.AppSettings.AddConstructionFileLoaded(data[2]);
                }

                if (data[1] != "")
                {
                    Settings.AppSettings.LastFillCut = data[1];
                    Settings.AppSettings.AddConstructionFileLoaded(data[1]);
                }

                if (data[0] != "")
                {
                    Settings.AppSettings.LastFillFill = data[0];
                    Settings.AppSettings.AddConstructionFileLoaded(data[0]);
                }

                //condition
                data[4] = (string)form.ListBoxLeftCondition.SelectedItem;
                // Read from the form after the dialog has returned; an unselected list gives null
                // in that slot.
                data[5] = (string)form.ListBoxRightCondition.SelectedItem;

                return data;
            }
        }

        /// <summary>
        /// Loads the four text boxes from the last-used paths, fills both condition lists, and adds
        /// one grid row per recent construction file. Layout is suspended around the bulk changes
        /// and resumed at the end.
        /// </summary>
        internal void PopulateData()
        {
            string ff = Settings.AppSettings.LastFillFill;
            string fc = Settings.AppSettings.LastFillCut;
            string cf = Settings.AppSettings.LastCutFill;
            string cc = Settings.AppSettings.LastCutCut;

            form.TextBoxFF.Text = ff;
            form.TextBoxFC.Text = fc;
            form.TextBoxCF.Text = cf;
            form.TextBoxCC.Text = cc;

            List<Condition.IConditionData> cd = Condition.Conditions.Instance.GetConditions();

            List<String> left = new List<string>();
            List<String> right = new List<string>();

            // The default entry always sits at index 0, which ValidateData checks for when it
            // tests whether the ground level is set.
            left.Add(Settings.BasicObjectsNames.Default);
            right.Add(Settings.BasicObjectsNames.Default);

            foreach (Condition.IConditionData cdata in cd)
            {
                if (cdata.Side == DisplaySide.LEFT) left.Add(cdata.Name);
                else if (cdata.Side == DisplaySide.RIGHT) right.Add(cdata.Name);
                else throw new NotSupportedException();
            }

            form.SuspendLayout();

            form.ListBoxLeftCondition.Items.Clear();
            form.ListBoxLeftCondition.Items.AddRange(left.ToArray());

            form.ListBoxRightCondition.Items.Clear();
            form.ListBoxRightCondition.Items.AddRange(right.ToArray());

            form.DataGridViewRecentConstructions.SuspendLayout();

            foreach (string fulfilePath in Settings.AppSettings.RecentConstructionLoad)
            {

                DataGridViewRow dgvRow = new DataGridViewRow();

                string path = fulfilePath;

                //zde je to zkráceno pro lepší orientaci...

                int slashIndex = path.LastIndexOf('\\');
                if (slashIndex > 0) slashIndex = path.LastIndexOf('\\', slashIndex - 1);
                if (slashIndex > 0) slashIndex = path.LastIndexOf('\\', slashIndex - 1);

                String shortpath = path.Substring(slashIndex + 1);

                dgvRow.CreateCells(form.DataGridViewRecentConstructions, "...", shortpath);

                // The full path is kept in the row's Tag, where UseRecentConstruction and
                // OpenFolder read it back.
                dgvRow.Tag = path;

                form.DataGridViewRecentConstructions.Rows.Add(dgvRow);

                // The row just added is the last one, and both of its cells show the full path as
                // a tooltip.
                int actualRow = form.DataGridViewRecentConstructions.Rows.Count - 1;

                form.DataGridViewRecentConstructions.Rows[actualRow].Cells[0].ToolTipText = path;
                form.DataGridViewRecentConstructions.Rows[actualRow].Cells[1].ToolTipText = path;
            }

            form.DataGridViewRecentConstructions.ResumeLayout(false);
            form.DataGridViewRecentConstructions.PerformLayout();
            form.ResumeLayout(false);
            form.PerformLayout();
        }

        /// <summary>
        /// Copies the full path of the grid's current row into the given text box, so a row must be
        /// current.
        /// </summary>
        internal void UseRecentConstruction(TextBox dest)
        {
            String path = (String)form.DataGridViewRecentConstructions.CurrentRow.Tag;
            dest.Text = path;
        }

        internal void OpenFolder()
        {
            String path = (String)form.DataGridViewRecentConstructions.CurrentRow.Tag;
            // The /Select argument opens Explorer on the folder with the file selected.
            System.Diagnostics.Process.Start("Explorer.exe", "/Select, " + path);
        }

        /// <summary>
        /// An empty path is accepted, but a non-empty path must name an existing file. Both
        /// condition lists need a selection, and if either one is the default entry at index 0, the
        /// ground level must already be set.
        /// </summary>
        public bool ValidateData(String ff, String fc, String cf, String cc
                                    )
        {
            String path = ff;
            if (path != "" && !System.IO.File.Exists(path))
                return false;

            path = fc;
            if (path != "" && !System.IO.File.Exists(path))
                return false;

            path = cf;
            if (path != "" && !System.IO.File.Exists(path))
                return false;

            path = cc;
            if (path != "" && !System.IO.File.Exists(path))
                return false;

            if (form.ListBoxLeftCondition.SelectedIndex == -1) return false;
            if (form.ListBoxRightCondition.SelectedIndex == -1) return false;

            if (form.ListBoxLeftCondition.SelectedIndex == 0
                || form.ListBoxRightCondition.SelectedIndex == 0)
                if (!Construction.Level.IsGroundLevelSet) return false;



            return true;
        }
    }
}
