/*
 * Shows a dialog where the user picks block references in the drawing and then reorders, shows or
 * hides, and sets decimal places for the attributes of the first picked reference. Picking fills
 * Data with the block name, the ids of every picked reference that shares the first one's name,
 * and one SingleAttributeData per attribute tag. The grid rows follow the attributes from top to
 * bottom, and each row keeps the attribute's ObjectId in its Tag. Both apply buttons run SaveData
 * to copy the grid back into Data, record which button was pressed in ApplyToAll, and close with
 * OK. DecimalsSource converts between the combo box strings and decimal counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.BlockAttributeManagers
{
    public class BlockAttributeManagerView : System.Windows.Forms.Form
    {
        #region Fields

        private Document doc;

        private Button buttonSelectBlocks;
        private TextBox textBoxBlockName;
        private DataGridView dataGridView;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Button buttonApplyToSelection;
        private Button buttonToAll;
        private Button buttonCancel;
        private Label labelSelection;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewCheckBoxColumn ColumnVisible;
        private DataGridViewComboBoxColumn ColumnDecimals;

        /// <summary>
        /// Result of the dialog, read by the caller after the form closes; filled by picking and by
        /// SaveData.
        /// </summary>
        public Data data { get; }

        /// <summary>
        /// The same instance builds the combo items, formats each row's initial value and reads the
        /// choice back, so all three use one list.
        /// </summary>
        DecimalsSource decimalMgr = new DecimalsSource();

        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Constructors/Destructors

        public BlockAttributeManagerView(Document doc)
        {
            InitializeComponent();
            labelSelection.Text = "";

            this.doc = doc;
            data = new Data();

            // Any edit to any cell marks the data as changed.
            dataGridView.CellValueChanged += (_, _) =>
            {
                data.HasDataChanged = true;
            };

            // Picking runs inside the constructor, so the user selects blocks before the form is
            // shown; if nothing is picked the grid stays empty.
            buttonSelectBlocks_Click(null, null);

            // The empty handler stops the grid from showing its default error dialog when a cell
            // value cannot be handled.
            dataGridView.DataError += DataGridView_DataError;
            // Item position equals decimal count, so "-" stands for 0 places and "0.00" for 2.
            ColumnDecimals.Items.AddRange(decimalMgr.GetAllDecimals());

            // Must run after InitializeComponent, because it overwrites the texts set there.
            SetGerman();
        }
        #endregion Constructors/Destructors

        #region Methods

        void SetGerman()
        {
            buttonSelectBlocks.Text = "Wähle Block";
            buttonToAll.Text = "Alle";
            buttonApplyToSelection.Text = "Einzel";
            buttonCancel.Text = "Abbruch";
            ColumnVisible.HeaderText = "Sichtbar";
            ColumnDecimals.HeaderText = "Dezimal";
        }


        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds AttributeData from atts in the given order, so each entry's Index is its
        /// position in that order, starting at 0. Keys are tags, and a repeated tag makes
        /// Dictionary.Add throw. br is not read.
        /// </summary>
        private void InitializeWith(BlockReference br, IEnumerable<AttributeReference> atts)
        {
            data.AttributeData.Clear();

            int counter = 0;
            foreach (AttributeReference att in atts)
            {
                var ad = new SingleAttributeData(att.Tag, !att.Invisible, counter++);
                data.AttributeData.Add(att.Tag, ad);

                ad.InitializeWithContent(att.TextString);
            }
        }

        private void buttonSelectBlocks_Click(object sender, EventArgs e)
        {
            var objectIds = CADSelectionHelper.SelectBlockReferences(false);
            // Returning here leaves the previous grid and Data unchanged.
            if ((objectIds == null) || (objectIds.Count == 0)) return;

            dataGridView.Rows.Clear();
            data.selectedBlocks = new List<ObjectId>();

            string? selectedBlockName = null;

            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in objectIds)
                {
                    var br = tr.GetObject(id, OpenMode.ForRead) as BlockReference;
                    if (br == null) continue;

                    // The first reference that opens as a BlockReference fixes the block name for
                    // the whole selection.
                    if (selectedBlockName == null)
                    {
                        selectedBlockName = br.Name;
                        textBoxBlockName.Text = selectedBlockName;
                        data.BlockName = selectedBlockName;
                    }

                    // References with a different block name are dropped without notice.
                    if (selectedBlockName == br.Name)
                        data.selectedBlocks.Add(id);
                }

                // temporarily transform the first block reference to 0 degree
                var brFirst = tr.GetObject(data.selectedBlocks[0], OpenMode.ForWrite) as BlockReference;
                // With the rotation removed, attribute Y positions follow the block's own up
                // direction, so the sort gives top-to-bottom order for a rotated block too. At 90
                // degrees, world Y would otherwise follow each attribute's offset along the
                // block's local X axis.
                double rotation = brFirst.Rotation;
                var matrix = Matrix3d.Rotation(-rotation, Vector3d.ZAxis, brFirst.Position);
                brFirst.TransformBy(matrix);

                var atts = new List<AttributeReference>();
                foreach (ObjectId id in brFirst.AttributeCollection)
                {
                    var att = tr.GetObject(id, OpenMode.ForRead) as AttributeReference;
                    atts.Add(att);
                }

                // sort them by Y-position (descending)
                atts = atts.OrderByDescending(x => x.Position.Y).ToList();

                // Indexes therefore follow the top-to-bottom order.
                InitializeWith(brFirst, atts);
                foreach (var att in atts)
                {
                    var ad = data.AttributeData[att.Tag];
                    // Counts beyond the list are clamped, so 6 places shows as "0.0000".
                    var dd = decimalMgr.GetFormat(ad.DecimalPlaces);
                    int indexRow = dataGridView.Rows.Add(new object[] { ad.Name, ad.Visible, dd });
                    // SaveData uses a non-null Tag to tell real rows apart.
                    dataGridView.Rows[indexRow].Tag = att.ObjectId; //store data in row using Tag Property
                }

                // restore the transformation
                matrix = Matrix3d.Rotation(rotation, Vector3d.ZAxis, brFirst.Position);
                // Rotating back about the same insertion point undoes the first transform, so the
                // block is left unchanged when the transaction commits.
                brFirst.TransformBy(matrix);
                brFirst.DowngradeOpen();

                tr.Commit();
            }
        }

        /// <summary>
        /// Swaps the current row with the one above by moving that row below it. With the cursor on
        /// row 2, row 1 is removed and inserted at 2, and the cursor follows to index 1.
        /// </summary>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell == null) return;
            int currentRowIndex = dataGridView.CurrentCell.RowIndex;
            // Row 0 cannot move up.
            if (currentRowIndex < 1) return;

            data.HasOrderChanged = true;
            var row = dataGridView.Rows[currentRowIndex - 1];
            dataGridView.Rows.RemoveAt(currentRowIndex - 1);
            dataGridView.Rows.Insert(currentRowIndex, row);
            dataGridView.CurrentCell = dataGridView[dataGridView.CurrentCell.ColumnIndex, currentRowIndex - 1];
        }

        /// <summary>
        /// Moves the current row below its successor. With 4 rows, index 3 fails the guard (3 &gt;
        /// 2), so the last row stays in place.
        /// </summary>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell == null) return;
            int currentRowIndex = dataGridView.CurrentCell.RowIndex;
            if (currentRowIndex > dataGridView.Rows.Count - 2) return;

            data.HasOrderChanged = true;
            var row = dataGridView.Rows[currentRowIndex];
            dataGridView.Rows.RemoveAt(currentRowIndex);
            dataGridView.Rows.Insert(currentRowIndex + 1, row);
            dataGridView.CurrentCell = dataGridView[dataGridView.CurrentCell.ColumnIndex, currentRowIndex + 1];
        }

        /// <summary>
        /// Sets each attribute's Invisible flag from the mask entry for its tag, where true means
        /// visible. Attributes whose tag is not in the mask are still opened for write but left
        /// unchanged.
        /// </summary>
        public void ApplyAttributeVisibility(Transaction tr, BlockReference br,
            Dictionary<string, bool> visibleMask)
        {
            foreach (ObjectId id in br.AttributeCollection)
            {
                var obj = tr.GetObject(id, OpenMode.ForWrite) as AttributeReference;
                if (visibleMask.ContainsKey(obj.Tag))
                    obj.Invisible = !visibleMask[obj.Tag];
            }
        }

        private void buttonToAll_Click(object sender, EventArgs e)
        {
            // Saving before closing lets the caller read the edited values from Data.
            SaveData();

            data.ApplyToAll = true;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Copies visibility, row position and decimal choice from every grid row into the matching
        /// SingleAttributeData, which is found by the tag shown in the Name column.
        /// </summary>
        void SaveData()
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Tag == null) //this is the empty default last row
                    continue;

                // load data from table
                string attrName = (string)row.Cells[ColumnName.Index].Value;
                bool visible = (bool)row.Cells[ColumnVisible.Index].Value;
                var decimalsString = (string)row.Cells[ColumnDecimals.Index].Value;

                // update data 
                var asd = data.AttributeData[attrName];
                asd.Visible = visible;
                // row.Index reflects the moves made with the arrow buttons, so Index holds the
                // final display order.
                asd.Index = row.Index;

                // only update if has changed
                var decimals = decimalMgr.GetDecimalsPlaces(decimalsString);
                // SetDecimals ignores the value for attributes without a number.
                asd.SetDecimals(decimals);
            }
        }

        private void buttonApplyToSelection_Click(object sender, EventArgs e)
        {
            SaveData();

            data.ApplyToAll = false;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Data keeps the picked blocks but no grid edits, because SaveData is not called.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockAttributeManagerView));
            buttonSelectBlocks = new Button();
            textBoxBlockName = new TextBox();
            dataGridView = new DataGridView();
            buttonMoveUp = new Button();
            buttonMoveDown = new Button();
            buttonApplyToSelection = new Button();
            buttonToAll = new Button();
            buttonCancel = new Button();
            labelSelection = new Label();
            ColumnName = new DataGridViewTextBoxColumn();
            ColumnVisible = new DataGridViewCheckBoxColumn();
            ColumnDecimals = new DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // buttonSelectBlocks
            // 
            buttonSelectBlocks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSelectBlocks.Location = new Point(369, 20);
            buttonSelectBlocks.Name = "buttonSelectBlocks";
            buttonSelectBlocks.Size = new Size(94, 23);
            buttonSelectBlocks.TabIndex = 0;
            buttonSelectBlocks.Text = "Select blocks";
            buttonSelectBlocks.UseVisualStyleBackColor = true;
            buttonSelectBlocks.Click += buttonSelectBlocks_Click;
            // 
            // textBoxBlockName
            // 
            textBoxBlockName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxBlockName.Location = new Point(28, 23);
            textBoxBlockName.Name = "textBoxBlockName";
            textBoxBlockName.ReadOnly = true;
            textBoxBlockName.Size = new Size(318, 20);
            textBoxBlockName.TabIndex = 1;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnName, ColumnVisible, ColumnDecimals });
            dataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridView.Location = new Point(28, 95);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.Size = new Size(435, 178);
            dataGridView.TabIndex = 2;
            // 
            // buttonMoveUp
            // 
            buttonMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonMoveUp.BackgroundImage = Properties.Resources.up_arrow1;
            buttonMoveUp.BackgroundImageLayout = ImageLayout.Stretch;
            buttonMoveUp.Location = new Point(391, 65);
            buttonMoveUp.Name = "buttonMoveUp";
            buttonMoveUp.Size = new Size(30, 24);
            buttonMoveUp.TabIndex = 3;
            buttonMoveUp.UseVisualStyleBackColor = true;
            buttonMoveUp.Click += buttonMoveUp_Click;
            // 
            // buttonMoveDown
            // 
            buttonMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonMoveDown.BackgroundImage = Properties.Resources.down_arrow1;
            buttonMoveDown.BackgroundImageLayout = ImageLayout.Stretch;
            buttonMoveDown.Location = new Point(430, 65);
            buttonMoveDown.Name = "buttonMoveDown";
            buttonMoveDown.Size = new Size(33, 24);
            buttonMoveDown.TabIndex = 4;
            buttonMoveDown.UseVisualStyleBackColor = true;
            buttonMoveDown.Click += buttonMoveDown_Click;
            // 
            // buttonApplyToSelection
            // 
            buttonApplyToSelection.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonApplyToSelection.Location = new Point(280, 322);
            buttonApplyToSelection.Name = "buttonApplyToSelection";
            buttonApplyToSelection.Size = new Size(100, 23);
            buttonApplyToSelection.TabIndex = 5;
            buttonApplyToSelection.Text = "Apply selection";
            buttonApplyToSelection.UseVisualStyleBackColor = true;
            buttonApplyToSelection.Click += buttonApplyToSelection_Click;
            // 
            // buttonToAll
            // 
            buttonToAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonToAll.Location = new Point(280, 293);
            buttonToAll.Name = "buttonToAll";
            buttonToAll.Size = new Size(100, 23);
            buttonToAll.TabIndex = 6;
            buttonToAll.Text = "Apply to all";
            buttonToAll.UseVisualStyleBackColor = true;
            buttonToAll.Click += buttonToAll_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(388, 322);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 7;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // labelSelection
            // 
            labelSelection.AutoSize = true;
            labelSelection.Location = new Point(41, 54);
            labelSelection.Name = "labelSelection";
            labelSelection.Size = new Size(35, 13);
            labelSelection.TabIndex = 8;
            labelSelection.Text = "label1";
            // 
            // ColumnName
            // 
            ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnName.HeaderText = "Name";
            ColumnName.Name = "ColumnName";
            ColumnName.ReadOnly = true;
            // 
            // ColumnVisible
            // 
            ColumnVisible.HeaderText = "Visible";
            ColumnVisible.Name = "ColumnVisible";
            ColumnVisible.Width = 60;
            // 
            // ColumnDecimals
            // 
            ColumnDecimals.HeaderText = "Decimals";
            ColumnDecimals.Name = "ColumnDecimals";
            ColumnDecimals.Width = 60;
            // 
            // BlockAttributeManagerView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(482, 364);
            Controls.Add(labelSelection);
            Controls.Add(buttonCancel);
            Controls.Add(buttonToAll);
            Controls.Add(buttonApplyToSelection);
            Controls.Add(buttonMoveDown);
            Controls.Add(buttonMoveUp);
            Controls.Add(dataGridView);
            Controls.Add(textBoxBlockName);
            Controls.Add(buttonSelectBlocks);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "BlockAttributeManagerView";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "TALNORIO Block Attribute Manager";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Methods

        #region Nested Classes

        /// <summary>
        /// Holds the state of one attribute: its tag, visibility, row order and decimal places. It
        /// can rewrite the first number in an attribute text to the chosen number of decimal
        /// places.
        /// </summary>
        public class SingleAttributeData
        {
            #region Properties
            public string Name { get; private set; }

            public bool Visible { get; set; }

            public int Index { get; set; }

            public bool ContainsDecimalNumber { get; private set; }
            public int InitialDecimalPlaces { get; private set; }
            public int DecimalPlaces { get; private set; }
            #endregion Properties

            #region Constructors/Destructors

            public SingleAttributeData(string name)
            {
                Name = name;
            }

            public SingleAttributeData(string name, bool visible)
            {
                Name = name;
                Visible = visible;
            }

            public SingleAttributeData(string name, bool visible, int index)
            {
                Name = name;
                Visible = visible;
                Index = index;
            }
            #endregion Constructors/Destructors

            #region Methods

            public void InitializeWithContent(string content)
            {
                // Attributes with this tag are never treated as numbers, so SetDecimals and
                // AdjustAttributeContent leave them unchanged.
                if (Name == "BEZEICHNUNG") //cannot format this
                {
                    ContainsDecimalNumber = false;
                    return;
                }

                ContainsDecimalNumber = false;
                // For "L=12.50m" the match is "12.50".
                var numberString = GetNumberString(content);
                if (System.DoubleHelper.TryParseDoubleInvariant(numberString, out double value))
                {
                    ContainsDecimalNumber = true;
                    int dotIndex = numberString.IndexOf('.');
                    // Counts the characters after the first dot: "12.50" gives dotIndex 2 and
                    // "50", so 2 places; "125" gives 0.
                    InitialDecimalPlaces = dotIndex < 0 ? 0 : numberString[(dotIndex + 1)..].Length;
                    DecimalPlaces = InitialDecimalPlaces;
                }
            }

            public void SetDecimals(int val)
            {
                // Text without a number keeps its format, whatever the grid says.
                if (!ContainsDecimalNumber) return;

                DecimalPlaces = val;
            }

            /// <summary>
            /// Parses the first number in content again and puts it back with DecimalPlaces digits;
            /// the rest of the text is kept.
            /// </summary>
            public string AdjustAttributeContent(string content)
            {
                if (!ContainsDecimalNumber) return content;

                string ret = content;
                var numberString = GetNumberString(content);
                if (System.DoubleHelper.TryParseDoubleInvariant(numberString, out double value))
                {
                    ret = ReplaceNumberString(content, value);
                }
                return ret;
            }

            private string GetNumberString(string content)
            {
                // The pattern needs at least two digits, with one optional character of any kind
                // between them. A lone digit such as "5" gives no match, so match.Value is an
                // empty string.
                string pattern = @"([0-9]+.?[0-9]+)";
                var regex = new System.Text.RegularExpressions.Regex(pattern);
                var match = regex.Match(content);

                string decimalString = match.Value;
                return decimalString;
            }

            private string ReplaceNumberString(string content, double value)
            {
                string pattern = @"([0-9]+.?[0-9]+)";
                var regex = new System.Text.RegularExpressions.Regex(pattern);

                string s = System.DoubleHelper.ToStringInvariant(value, DecimalPlaces);
                // With 0 places the value is cut to an integer, not rounded: 12.75 becomes "12".
                if (DecimalPlaces == 0) s = ((int)value).ToString();

                // The count of 1 replaces only the first match, so later numbers in the text stay
                // as they are.
                string retVal = regex.Replace(content, s, 1);
                return retVal;
            }
            #endregion Methods
        }

        /// <summary>
        /// Shared result of the dialog: the picked references, the block name, the per-tag
        /// attribute settings and the flags the buttons and grid set.
        /// </summary>
        public class Data
        {
            #region Fields

            /// <summary>
            /// Replaced with a new list each time blocks are picked; it holds only references with
            /// the name in BlockName.
            /// </summary>
            public List<ObjectId> selectedBlocks;

            #endregion Fields

            #region Properties

            public string BlockName { get; set; }

            /// <summary>
            /// Keyed by attribute tag, which is also the value shown in the grid's Name column.
            /// </summary>
            public Dictionary<string, SingleAttributeData> AttributeData = new();
            public Dictionary<string, int> AttributeDecimalPlaces = new();

            public bool HasDataChanged = false;
            public bool HasOrderChanged = false;
            /// <summary>
            /// True for the "all" button, false for the selection button.
            /// </summary>
            public bool ApplyToAll = false;

            #endregion Properties
        }

        /// <summary>
        /// Converts between decimal counts and the combo strings; the array index equals the count
        /// of places.
        /// </summary>
        class DecimalsSource
        {
            string[] decimals = new string[] { "-", "0.0", "0.00", "0.000", "0.0000" };

            public string[] GetAllDecimals() => decimals;

            public string GetFormat(int decimalCount)
            {
                var i = decimalCount;
                // Out-of-range counts are clamped: 7 gives "0.0000" and -1 gives "-".
                if (i >= decimals.Length) i = decimals.Length - 1;
                else if (i < 0) i = 0;

                return decimals[i];
            }

            public int GetDecimalsPlaces(string format)
            {
                string? selected = null;
                int retVal = 0;
                // "-" means 0 places.
                if (format == decimals[0]) retVal = 0; //  "-"
                else
                {
                    foreach (string f in decimals)
                        if (f == format)
                        {
                            selected = f;
                            // Subtracting the "0." prefix gives the places: "0.00" has length 4,
                            // so 2. A string not in the list leaves retVal at 0.
                            retVal = f.Length - 2;
                            break;
                        }
                }
                return retVal;
            }
        }

        #endregion Nested Classes
    }
}
