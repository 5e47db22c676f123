namespace OBDEREL
{
    partial class usrRowTab
    {
        /// <summary>
        /// notwendige Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(usrRowTab));
            lstOtherRows = new System.Windows.Forms.ListView();
            hdrRows = new System.Windows.Forms.ColumnHeader();
            lstVisibleRows = new System.Windows.Forms.ListView();
            hdrIndex = new System.Windows.Forms.ColumnHeader();
            hdrDescr = new System.Windows.Forms.ColumnHeader();
            btnRowVisible = new System.Windows.Forms.Button();
            btnRowInvisible = new System.Windows.Forms.Button();
            btnRowDown = new System.Windows.Forms.Button();
            btnRowUp = new System.Windows.Forms.Button();
            btnDuplicateRow = new System.Windows.Forms.Button();
            ttip = new System.Windows.Forms.ToolTip(components);
            btnRowEdit = new System.Windows.Forms.Button();
            btnRowSave = new System.Windows.Forms.Button();
            CheckBoxApplyToMulti = new System.Windows.Forms.CheckBox();
            ListBoxMultiProfiles = new System.Windows.Forms.ListBox();
            usrRowControl = new UsrCtrlSectRow();
            SuspendLayout();
            // 
            // lstOtherRows
            // 
            lstOtherRows.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { hdrRows });
            lstOtherRows.FullRowSelect = true;
            lstOtherRows.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            lstOtherRows.HideSelection = false;
            lstOtherRows.Location = new System.Drawing.Point(0, 325);
            lstOtherRows.MultiSelect = false;
            lstOtherRows.Name = "lstOtherRows";
            lstOtherRows.Size = new System.Drawing.Size(375, 151);
            lstOtherRows.TabIndex = 7;
            lstOtherRows.UseCompatibleStateImageBehavior = false;
            lstOtherRows.View = System.Windows.Forms.View.Details;
            // 
            // hdrRows
            // 
            hdrRows.Text = "Nicht eingefügte Zeilen";
            hdrRows.Width = 371;
            // 
            // lstVisibleRows
            // 
            lstVisibleRows.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { hdrIndex, hdrDescr });
            lstVisibleRows.FullRowSelect = true;
            lstVisibleRows.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            lstVisibleRows.HideSelection = false;
            lstVisibleRows.Location = new System.Drawing.Point(0, 0);
            lstVisibleRows.Name = "lstVisibleRows";
            lstVisibleRows.Size = new System.Drawing.Size(375, 177);
            lstVisibleRows.TabIndex = 1;
            lstVisibleRows.UseCompatibleStateImageBehavior = false;
            lstVisibleRows.View = System.Windows.Forms.View.Details;
            // 
            // hdrIndex
            // 
            hdrIndex.Text = "Nr.";
            hdrIndex.Width = 30;
            // 
            // hdrDescr
            // 
            hdrDescr.Text = "Eingefügte Zeilen";
            hdrDescr.Width = 341;
            // 
            // btnRowVisible
            // 
            btnRowVisible.Enabled = false;
            btnRowVisible.Image = (System.Drawing.Image)resources.GetObject("btnRowVisible.Image");
            btnRowVisible.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnRowVisible.Location = new System.Drawing.Point(380, 325);
            btnRowVisible.Name = "btnRowVisible";
            btnRowVisible.Size = new System.Drawing.Size(26, 25);
            btnRowVisible.TabIndex = 8;
            ttip.SetToolTip(btnRowVisible, "Gewählte Zeile soll in diesem Schnitt dargestellt werden");
            // 
            // btnRowInvisible
            // 
            btnRowInvisible.Enabled = false;
            btnRowInvisible.Image = (System.Drawing.Image)resources.GetObject("btnRowInvisible.Image");
            btnRowInvisible.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnRowInvisible.Location = new System.Drawing.Point(380, 152);
            btnRowInvisible.Name = "btnRowInvisible";
            btnRowInvisible.Size = new System.Drawing.Size(26, 25);
            btnRowInvisible.TabIndex = 5;
            ttip.SetToolTip(btnRowInvisible, "Gewählte Zeile soll in diesem Schnitt nicht dargestellt werden");
            // 
            // btnRowDown
            // 
            btnRowDown.Enabled = false;
            btnRowDown.Image = (System.Drawing.Image)resources.GetObject("btnRowDown.Image");
            btnRowDown.Location = new System.Drawing.Point(380, 27);
            btnRowDown.Name = "btnRowDown";
            btnRowDown.Size = new System.Drawing.Size(26, 25);
            btnRowDown.TabIndex = 3;
            ttip.SetToolTip(btnRowDown, "Verschiebt die gewählte Zeile um eine Position nach unten");
            // 
            // btnRowUp
            // 
            btnRowUp.Enabled = false;
            btnRowUp.Image = (System.Drawing.Image)resources.GetObject("btnRowUp.Image");
            btnRowUp.Location = new System.Drawing.Point(380, 0);
            btnRowUp.Name = "btnRowUp";
            btnRowUp.Size = new System.Drawing.Size(26, 25);
            btnRowUp.TabIndex = 2;
            ttip.SetToolTip(btnRowUp, "Verschiebt die gewählte Zeile um eine Position nach oben");
            // 
            // btnDuplicateRow
            // 
            btnDuplicateRow.Enabled = false;
            btnDuplicateRow.Image = (System.Drawing.Image)resources.GetObject("btnDuplicateRow.Image");
            btnDuplicateRow.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            btnDuplicateRow.Location = new System.Drawing.Point(380, 58);
            btnDuplicateRow.Name = "btnDuplicateRow";
            btnDuplicateRow.Size = new System.Drawing.Size(26, 25);
            btnDuplicateRow.TabIndex = 4;
            ttip.SetToolTip(btnDuplicateRow, "Erstellt eine Kopie der gewählten Zeile");
            // 
            // btnRowEdit
            // 
            btnRowEdit.Enabled = false;
            btnRowEdit.Image = (System.Drawing.Image)resources.GetObject("btnRowEdit.Image");
            btnRowEdit.Location = new System.Drawing.Point(217, 185);
            btnRowEdit.Name = "btnRowEdit";
            btnRowEdit.Size = new System.Drawing.Size(26, 25);
            btnRowEdit.TabIndex = 9;
            ttip.SetToolTip(btnRowEdit, "Öffnet das Fenster zur detaillierten Darstellung der Stützstellen in einer Zeile");
            // 
            // btnRowSave
            // 
            btnRowSave.Enabled = false;
            btnRowSave.Image = (System.Drawing.Image)resources.GetObject("btnRowSave.Image");
            btnRowSave.Location = new System.Drawing.Point(249, 185);
            btnRowSave.Name = "btnRowSave";
            btnRowSave.Size = new System.Drawing.Size(26, 25);
            btnRowSave.TabIndex = 10;
            ttip.SetToolTip(btnRowSave, "Speichert die Zeileninformation in eine Datei");
            // 
            // CheckBoxApplyToMulti
            // 
            CheckBoxApplyToMulti.AutoSize = true;
            CheckBoxApplyToMulti.Location = new System.Drawing.Point(428, 3);
            CheckBoxApplyToMulti.Name = "CheckBoxApplyToMulti";
            CheckBoxApplyToMulti.Size = new System.Drawing.Size(102, 17);
            CheckBoxApplyToMulti.TabIndex = 11;
            CheckBoxApplyToMulti.Text = "Zeilen zuweisen";
            CheckBoxApplyToMulti.UseVisualStyleBackColor = true;
            // 
            // ListBoxMultiProfiles
            // 
            ListBoxMultiProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ListBoxMultiProfiles.Enabled = false;
            ListBoxMultiProfiles.FormattingEnabled = true;
            ListBoxMultiProfiles.Location = new System.Drawing.Point(428, 26);
            ListBoxMultiProfiles.MaximumSize = new System.Drawing.Size(160, 2000);
            ListBoxMultiProfiles.Name = "ListBoxMultiProfiles";
            ListBoxMultiProfiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            ListBoxMultiProfiles.Size = new System.Drawing.Size(111, 459);
            ListBoxMultiProfiles.TabIndex = 12;
            // 
            // usrRowControl
            // 
            usrRowControl.Location = new System.Drawing.Point(0, 185);
            usrRowControl.Name = "usrRowControl";
            usrRowControl.Size = new System.Drawing.Size(200, 120);
            usrRowControl.TabIndex = 6;
            // 
            // usrRowTab
            // 
            Controls.Add(ListBoxMultiProfiles);
            Controls.Add(CheckBoxApplyToMulti);
            Controls.Add(btnRowSave);
            Controls.Add(btnRowEdit);
            Controls.Add(usrRowControl);
            Controls.Add(lstOtherRows);
            Controls.Add(lstVisibleRows);
            Controls.Add(btnRowVisible);
            Controls.Add(btnRowInvisible);
            Controls.Add(btnRowDown);
            Controls.Add(btnRowUp);
            Controls.Add(btnDuplicateRow);
            Name = "usrRowTab";
            Size = new System.Drawing.Size(552, 492);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private UsrCtrlSectRow _usrRowControl;
        internal virtual UsrCtrlSectRow usrRowControl
        {
            get
            {
                return _usrRowControl;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _usrRowControl = value;
            }
        }

        private System.Windows.Forms.ListView _lstOtherRows;
        internal virtual System.Windows.Forms.ListView lstOtherRows
        {
            get
            {
                return _lstOtherRows;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_SelectedIndexChanged = lstOtherRows_SelectedIndexChanged;
                if (_lstOtherRows != null)
                {
                    _lstOtherRows.SelectedIndexChanged -= value_SelectedIndexChanged;
                }

                _lstOtherRows = value;
                if (_lstOtherRows != null)
                {
                    _lstOtherRows.SelectedIndexChanged += value_SelectedIndexChanged;
                }
            }
        }

        private System.Windows.Forms.ColumnHeader _hdrRows;
        internal virtual System.Windows.Forms.ColumnHeader hdrRows
        {
            get
            {
                return _hdrRows;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _hdrRows = value;
            }
        }

        private System.Windows.Forms.ListView _lstVisibleRows;
        internal virtual System.Windows.Forms.ListView lstVisibleRows
        {
            get
            {
                return _lstVisibleRows;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_SelectedIndexChanged = lstVisibleRows_SelectedIndexChanged;
                if (_lstVisibleRows != null)
                {
                    _lstVisibleRows.SelectedIndexChanged -= value_SelectedIndexChanged;
                }

                _lstVisibleRows = value;
                if (_lstVisibleRows != null)
                {
                    _lstVisibleRows.SelectedIndexChanged += value_SelectedIndexChanged;
                }
            }
        }

        private System.Windows.Forms.ColumnHeader _hdrIndex;
        internal virtual System.Windows.Forms.ColumnHeader hdrIndex
        {
            get
            {
                return _hdrIndex;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _hdrIndex = value;
            }
        }

        private System.Windows.Forms.ColumnHeader _hdrDescr;
        internal virtual System.Windows.Forms.ColumnHeader hdrDescr
        {
            get
            {
                return _hdrDescr;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _hdrDescr = value;
            }
        }

        private System.Windows.Forms.Button _btnRowVisible;
        internal virtual System.Windows.Forms.Button btnRowVisible
        {
            get
            {
                return _btnRowVisible;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowVisible_Click;
                if (_btnRowVisible != null)
                {
                    _btnRowVisible.Click -= value_Click;
                }

                _btnRowVisible = value;
                if (_btnRowVisible != null)
                {
                    _btnRowVisible.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnRowInvisible;
        internal virtual System.Windows.Forms.Button btnRowInvisible
        {
            get
            {
                return _btnRowInvisible;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowInvisible_Click;
                if (_btnRowInvisible != null)
                {
                    _btnRowInvisible.Click -= value_Click;
                }

                _btnRowInvisible = value;
                if (_btnRowInvisible != null)
                {
                    _btnRowInvisible.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnRowDown;
        internal virtual System.Windows.Forms.Button btnRowDown
        {
            get
            {
                return _btnRowDown;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowDown_Click;
                if (_btnRowDown != null)
                {
                    _btnRowDown.Click -= value_Click;
                }

                _btnRowDown = value;
                if (_btnRowDown != null)
                {
                    _btnRowDown.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnRowUp;
        internal virtual System.Windows.Forms.Button btnRowUp
        {
            get
            {
                return _btnRowUp;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowUp_Click;
                if (_btnRowUp != null)
                {
                    _btnRowUp.Click -= value_Click;
                }

                _btnRowUp = value;
                if (_btnRowUp != null)
                {
                    _btnRowUp.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Button _btnDuplicateRow;
        internal virtual System.Windows.Forms.Button btnDuplicateRow
        {
            get
            {
                return _btnDuplicateRow;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnDuplicateRow_Click;
                if (_btnDuplicateRow != null)
                {
                    _btnDuplicateRow.Click -= value_Click;
                }

                _btnDuplicateRow = value;
                if (_btnDuplicateRow != null)
                {
                    _btnDuplicateRow.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.ToolTip _ttip;
        internal virtual System.Windows.Forms.ToolTip ttip
        {
            get
            {
                return _ttip;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ttip = value;
            }
        }

        private System.Windows.Forms.Button _btnRowEdit;
        internal virtual System.Windows.Forms.Button btnRowEdit
        {
            get
            {
                return _btnRowEdit;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowEdit_Click;
                if (_btnRowEdit != null)
                {
                    _btnRowEdit.Click -= value_Click;
                }

                _btnRowEdit = value;
                if (_btnRowEdit != null)
                {
                    _btnRowEdit.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.CheckBox _CheckBoxApplyToMulti;
        internal virtual System.Windows.Forms.CheckBox CheckBoxApplyToMulti
        {
            get
            {
                return _CheckBoxApplyToMulti;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_CheckedChanged = CheckBoxApplyToMulti_CheckedChanged;
                if (_CheckBoxApplyToMulti != null)
                {
                    _CheckBoxApplyToMulti.CheckedChanged -= value_CheckedChanged;
                }

                _CheckBoxApplyToMulti = value;
                if (_CheckBoxApplyToMulti != null)
                {
                    _CheckBoxApplyToMulti.CheckedChanged += value_CheckedChanged;
                }
            }
        }

        private System.Windows.Forms.ListBox _ListBoxMultiProfiles;
        internal virtual System.Windows.Forms.ListBox ListBoxMultiProfiles
        {
            get
            {
                return _ListBoxMultiProfiles;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ListBoxMultiProfiles = value;
            }
        }

        private System.Windows.Forms.Button _btnRowSave;
        internal virtual System.Windows.Forms.Button btnRowSave
        {
            get
            {
                return _btnRowSave;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler value_Click = btnRowSave_Click;
                if (_btnRowSave != null)
                {
                    _btnRowSave.Click -= value_Click;
                }

                _btnRowSave = value;
                if (_btnRowSave != null)
                {
                    _btnRowSave.Click += value_Click;
                }
            }
        }
    }
}
