using System.ComponentModel;
using System.Windows.Forms;

namespace Inventory.View.Orders.ObjectsSelection
{
    partial class ObjectSelectionView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectSelectionView));
            radioButtonNewOrder = new System.Windows.Forms.RadioButton();
            radioButtonExistingOrder = new System.Windows.Forms.RadioButton();
            comboBoxOrders = new System.Windows.Forms.ComboBox();
            checkBoxPipes = new System.Windows.Forms.CheckBox();
            checkedListBoxPipes = new System.Windows.Forms.CheckedListBox();
            checkedListBoxShafts = new System.Windows.Forms.CheckedListBox();
            checkBoxShafts = new System.Windows.Forms.CheckBox();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOk = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // radioButtonNewOrder
            // 
            radioButtonNewOrder.AutoSize = true;
            radioButtonNewOrder.Checked = true;
            radioButtonNewOrder.Location = new System.Drawing.Point(33, 21);
            radioButtonNewOrder.Name = "radioButtonNewOrder";
            radioButtonNewOrder.Size = new System.Drawing.Size(108, 17);
            radioButtonNewOrder.TabIndex = 0;
            radioButtonNewOrder.TabStop = true;
            radioButtonNewOrder.Text = "Create new Order";
            radioButtonNewOrder.UseVisualStyleBackColor = true;
            // 
            // radioButtonExistingOrder
            // 
            radioButtonExistingOrder.AutoSize = true;
            radioButtonExistingOrder.Location = new System.Drawing.Point(33, 45);
            radioButtonExistingOrder.Name = "radioButtonExistingOrder";
            radioButtonExistingOrder.Size = new System.Drawing.Size(123, 17);
            radioButtonExistingOrder.TabIndex = 1;
            radioButtonExistingOrder.Text = "Add to existing Order";
            radioButtonExistingOrder.UseVisualStyleBackColor = true;
            // 
            // comboBoxOrders
            // 
            comboBoxOrders.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxOrders.Enabled = false;
            comboBoxOrders.FormattingEnabled = true;
            comboBoxOrders.Location = new System.Drawing.Point(172, 44);
            comboBoxOrders.Name = "comboBoxOrders";
            comboBoxOrders.Size = new System.Drawing.Size(188, 21);
            comboBoxOrders.TabIndex = 2;
            // 
            // checkBoxPipes
            // 
            checkBoxPipes.AutoSize = true;
            checkBoxPipes.Checked = true;
            checkBoxPipes.CheckState = CheckState.Checked;
            checkBoxPipes.Location = new System.Drawing.Point(33, 96);
            checkBoxPipes.Name = "checkBoxPipes";
            checkBoxPipes.Size = new System.Drawing.Size(90, 17);
            checkBoxPipes.TabIndex = 3;
            checkBoxPipes.Text = "Include Pipes";
            checkBoxPipes.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxPipes
            // 
            checkedListBoxPipes.FormattingEnabled = true;
            checkedListBoxPipes.Items.AddRange(new object[] { "543RFMS010.1" });
            checkedListBoxPipes.Location = new System.Drawing.Point(33, 119);
            checkedListBoxPipes.Name = "checkedListBoxPipes";
            checkedListBoxPipes.ScrollAlwaysVisible = true;
            checkedListBoxPipes.Size = new System.Drawing.Size(151, 169);
            checkedListBoxPipes.TabIndex = 4;
            // 
            // checkedListBoxShafts
            // 
            checkedListBoxShafts.FormattingEnabled = true;
            checkedListBoxShafts.Location = new System.Drawing.Point(209, 119);
            checkedListBoxShafts.Name = "checkedListBoxShafts";
            checkedListBoxShafts.ScrollAlwaysVisible = true;
            checkedListBoxShafts.Size = new System.Drawing.Size(151, 169);
            checkedListBoxShafts.TabIndex = 6;
            // 
            // checkBoxShafts
            // 
            checkBoxShafts.AutoSize = true;
            checkBoxShafts.Checked = true;
            checkBoxShafts.CheckState = CheckState.Checked;
            checkBoxShafts.Location = new System.Drawing.Point(209, 96);
            checkBoxShafts.Name = "checkBoxShafts";
            checkBoxShafts.Size = new System.Drawing.Size(94, 17);
            checkBoxShafts.TabIndex = 5;
            checkBoxShafts.Text = "Include Shafts";
            checkBoxShafts.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new System.Drawing.Point(294, 303);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(66, 23);
            buttonCancel.TabIndex = 7;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new System.Drawing.Point(218, 303);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(66, 23);
            buttonOk.TabIndex = 8;
            buttonOk.Text = "Ok";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // ObjectSelectionView
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(372, 338);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Controls.Add(checkedListBoxShafts);
            Controls.Add(checkBoxShafts);
            Controls.Add(checkedListBoxPipes);
            Controls.Add(checkBoxPipes);
            Controls.Add(comboBoxOrders);
            Controls.Add(radioButtonExistingOrder);
            Controls.Add(radioButtonNewOrder);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "ObjectSelectionView";
            StartPosition = FormStartPosition.CenterParent;
            Text = "ObjectSelectionView";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private RadioButton radioButtonNewOrder;
        private RadioButton radioButtonExistingOrder;
        private ComboBox comboBoxOrders;
        private CheckBox checkBoxPipes;
        private CheckedListBox checkedListBoxPipes;
        private CheckedListBox checkedListBoxShafts;
        private CheckBox checkBoxShafts;
        private Button buttonCancel;
        private Button buttonOk;
    }
}
