/*
 * Lists the elling's null cross sections in a tree and lets the user edit, add and delete them.
 * Initialize must run first: it stores the elling, the options and the elling's axis-data
 * interface, fills the area-type combo, then builds the tree and the detail fields. Top tree nodes
 * carry a section in their Tag and child nodes carry one of its area types; SelectedNullQSect
 * climbs to the parent, so either level resolves to the section. Apply, New and Delete each change
 * the model, call RebuildAll on the elling, then rebuild the tree and refresh the details.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    public partial class dlgNullQSects
    {
        public dlgNullQSects()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by Initialize; the handlers and Show methods dereference these fields, so the
        /// dialog must not be used before Initialize runs.
        /// </summary>
        private C123Elling _Elling;
        private I123AxisData _itfAxData;
        private C123SECTOPT _Opt;

        public void Initialize(ref C123Elling elling, ref C123SECTOPT opt)
        {
            _Elling = elling;
            _Opt = opt;

            // Copy interface pointers from parent
            _itfAxData = _Elling._itfAxData;

            // Fill combo with area types

            int i;
            // Each name is read by late binding on the _strName member, so the combo follows the
            // order of _aAreaTypes.
            for (i = 0; i <= _Elling._aAreaTypes.Count - 1; i++)
                cmbAreaTypes.Items.Add(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(_Elling._aAreaTypes[i], null, "_strName", new object[0], null, null, null)));
            // Setting index 0 throws ArgumentOutOfRangeException if the elling has no area types.
            cmbAreaTypes.SelectedIndex = 0;

            // Set initial values

            double dStation = 0;
            txtStation.Text = dStation.ToString("#0.000");

            // Display initial data

            ShowNullQSects();
            ShowDetails();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            _Opt.IApp.CallHelp(112);
        }

        public void ShowNullQSects()
        {
            // The tree is rebuilt from scratch on every call; only sections with _bNull set get a
            // top node, labelled by station, with one child per area type.
            trvNullQSects.Nodes.Clear();
            for (int n = 0; n <= _Elling._aQSects.Count - 1; n++)
            {
                var pQSect = (C123EllingQSectBase)_Elling._aQSects[n];
                if (pQSect is null)
                    Debug.Assert(false);
                if (pQSect._bNull)
                {
                    Debug.Assert(pQSect._aAreaTypes.Count > 0);
                    var treeNode2 = new TreeNode();
                    // Stations show three decimals, e.g. 12.5 becomes "12.500".
                    treeNode2.Text = pQSect.GetStation().ToString("#0.000");
                    treeNode2.Tag = pQSect;
                    trvNullQSects.Nodes.Add(treeNode2);
                    checked
                    {
                        for (int i = 0, loopTo = pQSect._aAreaTypes.Count - 1; i <= loopTo; i++)
                        {
                            var treeNode3 = new TreeNode();
                            treeNode3.Text = Conversions.ToString(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(pQSect._aAreaTypes[i], null, "_strName", new object[0], null, null, null)));
                            treeNode3.Tag = RuntimeHelpers.GetObjectValue(pQSect._aAreaTypes[i]);
                            treeNode2.Nodes.Add(treeNode3);
                        }
                    }
                }
            }

            trvNullQSects.ExpandAll();
        }

        private void trvNullQSects_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }

        /// <summary>
        /// Details are refreshed without storing, so edits not yet applied are overwritten when
        /// another node is selected.
        /// </summary>
        private void trvNullQSects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Display selected data
            ShowDetails();
        }

        private void txtStation_Leave(object sender, EventArgs e)
        {
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Rebuild and refresh happen only when StoreCurrent succeeds; with no selection or a
            // bad number the model and view stay as they were.
            if (StoreCurrent())
            {
                // Update affected curves
                _Elling.RebuildAll();
                ShowNullQSects();
                ShowDetails();
            }
        }
    
        private C123EllingQSectNull SelectedNullQSect()
        {
            TreeNode node = trvNullQSects.SelectedNode;
            if (node is null)
                return null;
            // A child node holds an area type, so its parent is used; a Tag that is not a
            // C123EllingQSectNull yields null.
            if (node.Parent != null)
                node = node.Parent;
            return node.Tag as C123EllingQSectNull;
        }

        /// <summary>
        /// Shows station, curve and centre distance of the selected null section (of its selected
        /// area type, else its first).
        /// </summary>
        private void ShowDetails()
        {
            C123EllingQSectNull pNull = SelectedNullQSect();
            btnDelete.Enabled = pNull != null;
            btnApply.Enabled = pNull != null;
            if (pNull is null)
            {
                txtCurve.Text = "";
                txtCenterX.Text = "";
                return;
            }
            // On a top node the Tag is the section, so the cast gives null and the first area type
            // is used; this relies on _aAreaTypes being non-empty.
            C123AreaType pAreaType = trvNullQSects.SelectedNode.Tag as C123AreaType ?? (C123AreaType)pNull._aAreaTypes[0];
            cmbAreaTypes.Text = pAreaType._strName;
            txtStation.Text = pNull.GetStation().ToString("#0.000");
            // Curve shows five decimals, e.g. 0.0125 becomes "0.01250", while center X shows
            // three.
            txtCurve.Text = pNull.GetCurve().ToString("#0.00000");
            txtCenterX.Text = pNull.GetCenterX(pAreaType._strName).ToString("#0.000");
        }

        /// <summary>
        /// Writes the station, curve and centre distance shown back to the selected null section;
        /// false when a value is not a number.
        /// </summary>
        private bool StoreCurrent()
        {
            C123EllingQSectNull pNull = SelectedNullQSect();
            if (pNull is null)
                return false;
            // All three fields must parse before anything is written, so a section is never half
            // updated; parsing follows the current culture.
            if (!double.TryParse(txtStation.Text, out double dStation) || !double.TryParse(txtCurve.Text, out double dCurve) || !double.TryParse(txtCenterX.Text, out double dCenterX))
            {
                Interaction.MsgBox("Ungültige Zahl.", MsgBoxStyle.Exclamation, null);
                return false;
            }
            // The same area-type choice as ShowDetails, so center X is written back to the area
            // type it was read from.
            string strAreaType = trvNullQSects.SelectedNode.Tag is C123AreaType pArea ? pArea._strName : ((C123AreaType)pNull._aAreaTypes[0])._strName;
            pNull.SetStation(dStation);
            pNull.SetCurve(dCurve);
            pNull.SetCenterX(strAreaType, dCenterX);
            return true;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Without a numeric station or a chosen area type the click does nothing.
            if (!double.TryParse(txtStation.Text, out double dStation) || cmbAreaTypes.SelectedIndex < 0)
                return;
            _itfAxData.AddNullQSect(dStation, cmbAreaTypes.Text);
            _Elling.RebuildAll();
            ShowNullQSects();
            ShowDetails();
        }

        /// <summary>
        /// Deletes the selected null section with all its area types.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            C123EllingQSectNull pNull = SelectedNullQSect();
            if (pNull is null)
                return;
            var aIndices = new System.Collections.Generic.List<int>();
            foreach (object o in pNull._hIndex.Values)
                aIndices.Add(Conversions.ToInteger(o));
            // Sorted then reversed so deletion runs from highest index to lowest, e.g. 2, 7, 4
            // becomes 7, 4, 2.
            aIndices.Sort();
            aIndices.Reverse();
            foreach (int i in aIndices)
                _itfAxData.DeleteNullQSect(checked((short)i));
            _Elling.RebuildAll();
            ShowNullQSects();
            ShowDetails();
        }
}
}
