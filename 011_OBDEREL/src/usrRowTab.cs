/*
 * Edits which table rows of a section are drawn and in what order. Two list views split the
 * section's rows by their draw flag, and buttons show, hide, move, duplicate, edit or export the
 * selected row. Initialize must run first, because it takes the section and row objects from the
 * options, and every other method uses them. Each change goes to the section object first.
 * UpdateData then rebuilds both lists and reselects the last chosen row, and
 * UpdateVisibleRowSelection passes the selection to the embedded row control and recomputes which
 * buttons are enabled. When IsQSect is set, a change can also be repeated on the other sections
 * picked in the multi-profile list.
 */
using Interop.C123YardXRXLib;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using static OBDEREL.dlgSectOpt;

namespace OBDEREL
{

    public partial class usrRowTab : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Filter for the save dialog in btnRowSave_Click: text files, or all files.
        /// </summary>
        private const string C123_ROW_TEXT_FILE_FILTER = @"Text Dateien|*.txt|Alle Dateien|*.*";

        /// <summary>
        /// Shared row object: SetTableRow points it at one row by name before Title, Draw, TypeInt
        /// or ExportRowData are read.
        /// </summary>
        private Co123SectTableRow _itfRow;
        private Co123Sect _itfSect;
        private int _iSectIndex;

        /// <summary>
        /// Name of the first selected visible row. It survives UpdateData, so the same row can be
        /// selected again after the lists are rebuilt.
        /// </summary>
        private string _strLastSelName;

        private C123SECTOPT _Opt;

        public usrRowTab() : base()
        {

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

        }
        /// <summary>
        /// Must be called before any other member, since the section and row objects stay null
        /// until here.
        /// </summary>
        public void Initialize(ref C123SECTOPT opt)
        {

            _Opt = opt;

            _itfSect = (Co123Sect)_Opt.ISect;
            _itfRow = (Co123SectTableRow)_Opt.IRow;

            usrRowControl.Initialize(ref _Opt);

            // Passes null as the selection, so the row control starts without any selected row.
            ArrayList dummy = null;
            usrRowControl.DisplayData(ref dummy);

            // The multi-apply checkbox and the profile list only matter for cross sections, so
            // they are hidden otherwise.
            CheckBoxApplyToMulti.Visible = opt.IsQSect;
            ListBoxMultiProfiles.Visible = opt.IsQSect;

            _iSectIndex = -1;

        }
        public void StoreData()
        {
            usrRowControl.StoreData();
        }
        public string UpdateVisibleRowSelection()
        {

            // Saves pending edits of the row control before it is handed a new selection;
            // otherwise they would be lost.
            usrRowControl.StoreData();

            string strSelName = "";

            var collSelectedItems = lstVisibleRows.SelectedItems;

            var collSelectedRows = new ArrayList();

            bool bCanDuplicate = true;
            // Gathers the names of all selected visible rows. Once CanDuplicateRow returns 0 for
            // one row, the check is skipped for the remaining rows, and duplication stays off.
            foreach (SectRow itemA in collSelectedItems)
            {
                if (bCanDuplicate)
                    bCanDuplicate = _itfSect.CanDuplicateRow(itemA._strName) != 0;

                collSelectedRows.Add(itemA._strName);
            }

            usrRowControl.DisplayData(ref collSelectedRows);

            EnableButtons(ref collSelectedItems);

            if (collSelectedItems.Count > 0)
            {
                SectRow itemB = (SectRow)collSelectedItems[0];
                if (itemB != null)
                    _strLastSelName = itemB._strName;
                else
                    _strLastSelName = null;
            }
            else
                _strLastSelName = null;

            // Returns the first selected name, or null when nothing is selected. Callers stop on
            // null.
            strSelName = _strLastSelName;
            // Replaces the value that EnableButtons gave the duplicate button with the result of
            // the CanDuplicateRow loop.
            btnDuplicateRow.Enabled = bCanDuplicate;

            return strSelName;

        }
        /// <summary>
        /// Returns the name of the hidden row only when exactly one is selected; otherwise it
        /// returns an empty string.
        /// </summary>
        public string SetSelectedInvisibleToActive()
        {

            var collSelectedItems = lstOtherRows.SelectedItems;

            if (collSelectedItems.Count != 1) return "";

            SectRow itemA = (SectRow)collSelectedItems[0];
            if (itemA == null) return "";

            return itemA._strName;

        }

        /// <summary>
        /// Repeats method on the other cross sections selected in the profile list, only while the
        /// multi-apply box is checked. Each target is made the active section, and method runs only
        /// if that section has a row named rowName. The originally active section is restored and
        /// updated at the end, so the caller's section is active again afterwards.
        /// </summary>
        private void ApplyRowUpdateToMultiStations(string rowName, Action<string> method)
        {

            if (_Opt.IsQSect && CheckBoxApplyToMulti.Checked)
            {
                short i = _itfSect.index;
                System.Collections.Generic.IEnumerable<short> indices = from dlgSectOpt.ListBoxSectItem t in ListBoxMultiProfiles.SelectedItems select (short)t._iIndex;
                foreach (short iS in indices)
                {
                    // The active section was already changed by the caller, so it is skipped here
                    // to avoid applying the change twice.
                    if (iS == i)
                        continue;
                    _itfSect.SetActiveQSect(iS);
                    var tableRows = (string[])_Opt.ISect.GetTableRows();

                    if (tableRows.Contains(rowName))
                    {
                        method(rowName);
                        _itfSect.Update();
                    }
                }

                // Wiederherstellung der aktiven Station
                _itfSect.SetActiveQSect(i);
                _itfSect.Update();
            }
        }

        

        public void MakeVisible()
        {

            string strInvisName;

            strInvisName = SetSelectedInvisibleToActive();
            if (strInvisName == null) return;

            // A draw value of 1 puts the row into the visible list on the next UpdateData, because
            // that method sorts rows by Draw != 0.
            _itfSect.SetTableRowDraw(strInvisName, 1);
            UpdateData(null);

            Action<string> rowInvisibleMethod = (string x) => _itfSect.SetTableRowDraw(x, 1);
            ApplyRowUpdateToMultiStations(strInvisName, rowInvisibleMethod);

        }

        public void MakeInvisible()
        {

            string strVisName;

            strVisName = UpdateVisibleRowSelection();
            if (strVisName == null) return;

            // A draw value of 0 moves the row into the list of rows that are not inserted.
            _itfSect.SetTableRowDraw(strVisName, 0);
            UpdateData(null);

            Action<string> rowInvisibleMethod = (string x) => _itfSect.SetTableRowDraw(x, 0);
            ApplyRowUpdateToMultiStations(strVisName, rowInvisibleMethod);


        }

        public void DuplicateRow()
        {

            string strVisName;

            strVisName = UpdateVisibleRowSelection();
            if (strVisName == null) return;

            // Any exception from DuplicateRow is caught, and the lists are refreshed either way.
            // Unlike the other actions, duplication is not repeated on other sections.
            try
            {
                _itfSect.DuplicateRow(strVisName);
            }
            catch (Exception)
            {
            }

            UpdateData(null);

        }

        public void MoveSelectedRowUp()
        {

            string strVisName;

            strVisName = UpdateVisibleRowSelection();
            if (strVisName == null) return;

            // Moving up passes -1 as the step.
            _itfSect.MoveRow(strVisName, -1);
            UpdateData(null);


            Action<string> rowMoveMethod = (string x) => _itfSect.MoveRow(x, -1);
            ApplyRowUpdateToMultiStations(strVisName, rowMoveMethod);

        }

        public void MoveSelectedRowDown()
        {

            string strVisName;

            strVisName = UpdateVisibleRowSelection();
            if (strVisName == null) return;

            // Moving down passes 0 as the step, where moving up passes -1.
            _itfSect.MoveRow(strVisName, 0);
            UpdateData(null);

            Action<string> rowMoveMethod = (string x) => _itfSect.MoveRow(x, 0);
            ApplyRowUpdateToMultiStations(strVisName, rowMoveMethod);


        }

        /// <summary>
        /// Sets the enabled state of all row buttons from the visible selection. The show button
        /// depends only on the hidden list.
        /// </summary>
        public void EnableButtons(ref ListView.SelectedListViewItemCollection collSelRows)
        {

            btnRowVisible.Enabled = lstOtherRows.SelectedItems.Count == 1;

            bool bNoSelection = false;
            if (collSelRows == null)
                bNoSelection = true;
            else if (collSelRows.Count == 0)
                bNoSelection = true;

            if (bNoSelection)
            {

                btnRowUp.Enabled = false;
                btnRowDown.Enabled = false;
                btnDuplicateRow.Enabled = false;
                btnRowInvisible.Enabled = false;
                btnRowEdit.Enabled = false;
                btnRowSave.Enabled = false;

            }
            else
            {

                SectRow aTypeSelItem = (SectRow)collSelRows[0];
                if (aTypeSelItem == null)
                    return;

                // Up and down need a single selection away from the matching end. Example: with 3
                // visible rows, index 0 disables up, and index 2 disables down, since 2 < 3 - 1 is
                // false.
                btnRowUp.Enabled = (collSelRows.Count == 1 & aTypeSelItem._iRowIndex > 0);
                btnRowDown.Enabled = (collSelRows.Count == 1 & aTypeSelItem._iRowIndex < _itfSect.VisibleRowCount - 1);
                btnDuplicateRow.Enabled = collSelRows.Count == 1;
                btnRowInvisible.Enabled = collSelRows.Count == 1;

                bool bEnableRowEditButton = false;
                if (collSelRows.Count == 1)
                {

                    // The row type comes from the shared row object, so it reflects whichever row
                    // was last set on it, not aTypeSelItem itself.
                    switch (_itfRow.TypeInt)
                    {
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowFixed:
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowColour:
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowRigidity:
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowDynamic:
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowProfileStd:
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowProfile:
                            bEnableRowEditButton = true;
                            break;
                        default:
                            break;
                    }
                }


                btnRowEdit.Enabled = bEnableRowEditButton;

                bool bEnableRowSaveButton = false;
                if (collSelRows.Count == 1)
                {

                    // More row types can be exported to a file than can be opened in the detail
                    // window.
                    switch (_itfRow.TypeInt)
                    {
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowFixed: // fixe x-Koordinaten
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowProfileStd: // Normquerschnitt nach DIN 1026/4815
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowDynamic: // dynamische Genauigkeitsbereiche
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowMarker: // Hintergrundmarken
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowColour: // Farbskala (nicht Farbsignatur; eher Farbmaßstab)
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowRigidity: // Verformungsbilder rigider Körper
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowText: // Texte
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowLegend: // Legenden
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowPartSpan: // Spann-/Bauphasen
                        case (short)dsMCSectionRowTypeEnum.ssMCSectionRowProfile: // Profilquerschnitt hergeleitet
                            bEnableRowSaveButton = true;
                            break;
                        default:
                            break;
                    }
                }


                btnRowSave.Enabled = bEnableRowSaveButton;

            }
        }

        /// <summary>
        /// List entry that carries the row name used by the section calls, and the row's position
        /// among the visible rows. That position is used for the up and down limits.
        /// </summary>
        private class SectRow : ListViewItem
        {
            public string _strName;
            public int _iRowIndex;
        }

        private void lstVisibleRows_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the other list's selection, so only one of the two lists has a selection at a
            // time.
            if (lstVisibleRows.SelectedItems.Count > 0)
                lstOtherRows.SelectedItems.Clear();
            UpdateVisibleRowSelection();
        }

        private void btnRowVisible_Click(object sender, EventArgs e)
        {
            MakeVisible();
        }
        private void btnRowUp_Click(object sender, EventArgs e)
        {
            MoveSelectedRowUp();
        }

        private void btnRowDown_Click(object sender, EventArgs e)
        {
            MoveSelectedRowDown();
        }

        private void btnDuplicateRow_Click(object sender, EventArgs e)
        {
            DuplicateRow();
        }

        private void btnRowInvisible_Click(object sender, EventArgs e)
        {
            MakeInvisible();
        }

        /// <summary>
        /// Mirrors the visible-list handler: a single hidden selection enables the show button and
        /// clears the visible selection.
        /// </summary>
        private void lstOtherRows_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRowVisible.Enabled = lstOtherRows.SelectedItems.Count == 1;
            if (lstOtherRows.SelectedItems.Count == 1)
                lstVisibleRows.SelectedItems.Clear();
        }

        private void btnRowEdit_Click(object sender, EventArgs e)
        {

            System.Diagnostics.Debug.Assert(lstVisibleRows.SelectedItems.Count == 1);

            var frm = new dlgSectRowDetails();
            // Passes ApplyRowUpdateToMultiStations to the dialog, so edits made there can also be
            // applied to the other selected cross sections.
            frm.Initialize(ref _Opt, ApplyRowUpdateToMultiStations);
            frm.ShowDialog();

        }

        /// <summary>
        /// Picking target sections is only possible while the multi-apply box is checked.
        /// </summary>
        private void CheckBoxApplyToMulti_CheckedChanged(object sender, EventArgs e)
        {
            ListBoxMultiProfiles.Enabled = CheckBoxApplyToMulti.Checked;
        }
    
        /// <summary>
        /// Fills the visible and hidden row lists of the active section (sects, when given: the
        /// sections offered for changing several at once) and selects the last selected row again.
        /// </summary>
        public void UpdateData(System.Collections.Generic.IEnumerable<ListBoxSectItem> sects)
        {
            if (sects != null && _Opt.IsQSect)
            {
                ListBoxMultiProfiles.Items.Clear();
                ListBoxMultiProfiles.Items.AddRange(sects.Cast<object>().ToArray());
            }
            // Copied first, because the selection handler rewrites _strLastSelName while the lists
            // are cleared and refilled.
            string strLast = _strLastSelName;
            lstVisibleRows.Items.Clear();
            lstOtherRows.Items.Clear();
            int iVisible = 0;
            foreach (string strRow in (string[])_itfSect.GetTableRows())
            {
                _itfRow.SetTableRow(strRow);
                // Shows the title, or the description if the title is empty.
                var item = new SectRow { Text = _itfRow.Title.Length > 0 ? _itfRow.Title : _itfRow.Description, _strName = strRow };
                if (_itfRow.Draw != 0)
                {
                    // Visible rows are numbered in table order, skipping hidden ones. Example: A
                    // drawn, B hidden, C drawn gives A index 0 and C index 1.
                    item._iRowIndex = iVisible++;
                    lstVisibleRows.Items.Add(item);
                    item.Selected = strRow == strLast;
                }
                else
                    lstOtherRows.Items.Add(item);
            }
            // Brings the row control and the button states in line with the rebuilt selection.
            UpdateVisibleRowSelection();
        }

        /// <summary>
        /// Writes the data of the selected row to a text file (folder kept under File_Dialog RowData).
        /// </summary>
        private void btnRowSave_Click(object sender, EventArgs e)
        {
            string strRow = UpdateVisibleRowSelection();
            if (string.IsNullOrEmpty(strRow))
                return;
            string strKey = C123SECTOPT.C123_FILE_DIALOG_ROW_DATA;
            var defaults = new C123VBDefaults { Key = C123SECTOPT.C123_FILE_DIALOG_REG_KEY };
            // Opens in the folder that was stored under the row-data key the last time a file was
            // saved.
            var dlg = new SaveFileDialog { Filter = C123_ROW_TEXT_FILE_FILTER, InitialDirectory = defaults.RegString(ref strKey) };
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // Stores the chosen folder for the next save before exporting.
            defaults.SetRegString(ref strKey, System.IO.Path.GetDirectoryName(dlg.FileName));
            // Points the shared row object at the selected row, because ExportRowData writes
            // whichever row it currently holds.
            _itfRow.SetTableRow(strRow);
            _itfRow.ExportRowData(dlg.FileName);
        }
}
}
