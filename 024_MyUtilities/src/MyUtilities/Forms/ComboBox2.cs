using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using MyUtilities.Forms.ComboBox2Types;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace MyUtilities.Forms
{
    /// <summary>
    /// Custom combobox user-control with drop down preview dialog
    /// </summary>
    [DescriptionAttribute("Combobox used to display drop down with 2 columns ")]
    public class ComboBox2 : UserControl
    {
        private int _DropButtonWidth;
        /// <summary>
        /// Width of the DropDownButton
        /// </summary>
        [CategoryAttribute("Layout")]
        public int DropButtonWidth
        {
            get => this._DropButtonWidth;
            // Values below 10 are raised to 10, so the arrow area never gets narrower than 10
            // pixels.
            set => this._DropButtonWidth = (value >= 10 ? value : 10);
        }

        /// <summary>
        /// Text that appears in the textbox region
        /// </summary>
        [CategoryAttribute("Appearance")]
        public string DisplayedText
        {
            get => this.SelectedItem?.ValueText;
            // Selects the first item whose ValueText matches. With no match, a null value is
            // passed and the selection is cleared. SelectedValueChanged is not raised here.
            set => this.SetSelectedValue(this.Data.Where(x => x.ValueText == value).FirstOrDefault()?.Value);
        }

        /// <summary>
        /// Used to set maximum number of rows displayed in the drop down
        /// </summary>
        private int _MaxDropDownItems;

        /// <summary>
        /// Maximum number of DropDown items (leave 0 for unlimited)
        /// </summary>
        [CategoryAttribute("Behavior"), DescriptionAttribute("Maximum number of DropDown items (leave 0 for unlimited)")]
        public int MaxDropDownItems
        {
            get => this._MaxDropDownItems;
            // Negative values become 0, which stands for no limit.
            set => this._MaxDropDownItems = (value >= 0 ? value : 0);
        }

        /// <summary>
        /// Used to set maximum height of the Drop Down
        /// </summary>
        private int _DropDownHeight;
        /// <summary>
        /// Maximum height of the drop down rectangle (leave 0 for unlimited).
        /// </summary>
        [CategoryAttribute("Behavior"), DescriptionAttribute("Maximum height of the drop down rectangle (leave 0 for unlimited).")]
        public int DropDownHeight
        {
            get => this._DropDownHeight;
            set => this._DropDownHeight = value >= 0 ? value : 0;
        }

        /// <summary>
        /// Used to give our version of text aligning.
        /// </summary>
        [CategoryAttribute("Appearance"), DescriptionAttribute("Alignment of the text in main part of ComboBox.")]
        public ContentAlignment TextAlignment { get; set; }

        /// <summary>
        /// Used to manage DataGridView inside a drop down panel
        /// </summary>
        private DgvDropDownManager dgvMgr;

        /// <summary>
        /// List of items used as datasource in this control
        /// </summary>
        private List<ComboBoxDisplayItem> Data;

        /// <summary>
        /// Whether the drop down is currently shown
        /// </summary>
        private bool IsDroppedDown;

        /// <summary>
        /// Current visual state of the control
        /// </summary>
        private ButtonState CurrentState;

        /// <summary>
        /// Whether the mouse is over the control
        /// </summary>
        private bool IsMouseInsideControl;

        private IContainer components;

        public ComboBox2()
        {
            InitializeComponent();
            this.Data = new List<ComboBoxDisplayItem>();
            this.DropButtonWidth = SystemInformation.VerticalScrollBarWidth;
            this.TextAlignment = ContentAlignment.MiddleLeft;
            this.dgvMgr = new DgvDropDownManager(this);
            this.dgvMgr.SetColumns(2);
            this.dgvMgr.SelectedItemChanged += ComboBoxRowSelected;
            this.dropDown = new ToolStripDropDown() { Padding = Padding.Empty, AutoSize = false };
            this.dropDown.Closed += DropDown_Closed;
            this.MouseClick += ComboBox2_MouseClick;
            this.MouseEnter += ComboBox2_MouseEnter;
            this.MouseLeave += ComboBox2_MouseLeave;
            this.MouseDown += ComboBox2_MouseDown;
            this.MouseUp += ComboBox2_MouseUp;
            this.GotFocus += ComboBox2_GotFocus;
            this.LostFocus += ComboBox2_LostFocus;
        }

        private ComboBoxDisplayItem SelectedItem { get; set; }
        /// <summary>
        /// Get the index of the selected item in the combobox
        /// </summary>
        public int SelectedIndex
        {
            // Returns -1 when nothing is selected. IndexOf uses reference equality on the item.
            get
            {
                if (this.SelectedItem == null) return -1;
                return Data.IndexOf(this.SelectedItem);
            }
            set
            {
                // Both -1 and an index past the end clear the selection. Other negative values
                // reach the indexer and throw.
                if (value == -1 || value >= Data.Count) this.SelectedItem = null;
                else this.SelectedItem = this.Data[value];
                this.Refresh();
            }
        }

        /// <summary>
        /// Get the Value property of the current selected item
        /// </summary>
        public object SelectedValue
        {
            get => SelectedItem?.Value ?? null;
            // Unlike SetSelectedValue, this raises SelectedValueChanged, even when the value is
            // unchanged or matches no item.
            set
            {
                this.SetSelectedValue(value);
                SelectedValueChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Used to manage the drop down event
        /// </summary>
        private ToolStripDropDown dropDown;
        /// <summary>
        /// Used to convert our visual container for the combobox into a ToolStripItem
        /// </summary>
        private ToolStripControlHost host;

        protected override void OnPaint(PaintEventArgs e)
        {
            var pushButtonState = PushButtonState.Normal;
            var comboBoxState = ComboBoxState.Normal;
            switch (CurrentState)
            {
                case ButtonState.Normal:
                    pushButtonState = PushButtonState.Normal;
                    comboBoxState = ComboBoxState.Normal;
                    break;
                case ButtonState.Hot:
                    break;
                case ButtonState.Hovered:
                    pushButtonState = PushButtonState.Hot;
                    comboBoxState = ComboBoxState.Hot;
                    break;
                case ButtonState.Pressed:
                    pushButtonState = PushButtonState.Pressed;
                    comboBoxState = ComboBoxState.Pressed;
                    break;
            }
            // Disabled overrides every hover, press or focus state.
            if (!this.Enabled)
            {
                pushButtonState = PushButtonState.Disabled;
                comboBoxState = ComboBoxState.Disabled;
            }
            TextFormatFlags tfFlags = new TextFormatFlags();
            switch (TextAlignment)
            {
                case ContentAlignment.TopLeft:
                    tfFlags = TextFormatFlags.Default;
                    break;
                case ContentAlignment.MiddleLeft:
                    tfFlags = TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    tfFlags = TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.TopCenter:
                    tfFlags = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    tfFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomCenter:
                    tfFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.TopRight:
                    tfFlags = TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleRight:
                    tfFlags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    tfFlags = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
            }
            // The text area leaves DropButtonWidth pixels free on the right. Focus (Hot) is shown
            // by the focus rectangle rather than a different button state.
            ButtonRenderer.DrawButton(e.Graphics, new System.Drawing.Rectangle(0, 0, this.Width - this.DropButtonWidth, this.Height), this.DisplayedText, this.Font, tfFlags, (this.CurrentState == ButtonState.Hot), pushButtonState);
            // The arrow starts 2 pixels further left and sits 1 pixel in from the top and bottom,
            // so it overlaps the button edge.
            var dropRectangle = new System.Drawing.Rectangle(this.Width - this.DropButtonWidth - 2, 1, this.DropButtonWidth + 2, this.Height - 2);
            // Without visual styles (e.g. under Mono) the classic combo button is drawn instead.
            if (ComboBoxRenderer.IsSupported)
                ComboBoxRenderer.DrawDropDownButton(e.Graphics, dropRectangle, comboBoxState);
            else
                ControlPaint.DrawComboButton(e.Graphics, dropRectangle, this.Enabled ? System.Windows.Forms.ButtonState.Normal : System.Windows.Forms.ButtonState.Inactive);
        }

        #region Dropdown visibility

        /// <summary>
        /// Used to make sure that we won't open the drop down twice by just attempting to close it.
        /// </summary>
        private bool CancelNextOpen;

        /// <summary>
        /// Used to fix the behavior when dropping down a drop down region. Without it the drop down would drop down
        /// when clicking on the button for the second time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The popup closes on the mouse-down itself. If the cursor is on the control, the
            // click that follows would reopen it, so that open is cancelled once.
            var mousePosition = Cursor.Position;
            if (this.ClientRectangle.Contains(this.PointToClient(mousePosition)))
                this.CancelNextOpen = true;
            this.ToggleDrop(false);
            this.IsDroppedDown = false;
        }

        /// <summary>
        /// What to do when disposing the control
        /// </summary>
        /// <param name="disposing"></param>
        protected void DisposeCallback(bool disposing)
        {
            // We need to manually remove and dispose all the items placed into the drop down panel.
            // This is due to the automatized tools not functioning as we want here.
            this.dgvMgr.Dispose();
            // The hosted grid is removed from the items before the popup is disposed, since the
            // grid is disposed separately through dgvMgr.
            this.dropDown?.Items.Clear();
            this.dropDown?.Dispose();
            this.host?.Dispose();
        }

        /// <summary>
        /// Return false if we should be hiding, pass opened = true to make us 100% be shown
        /// </summary>
        /// <param name="opened"></param>
        private void ToggleDrop(bool? opened = null)
        {
            // A null argument toggles. An explicit value that equals the current state does
            // nothing.
            bool open = opened ?? !this.IsDroppedDown;
            if (open == this.IsDroppedDown) return;

            // Create our drop down dialog box
            if (this.IsDroppedDown)
            {
                this.dropDown.Hide();
            }
            else
            {
                // An open skipped because of CancelNextOpen still resets the flag below, so only
                // one open is ever skipped.
                if (this.CancelNextOpen == false)
                {
                    // The host is created lazily, once, on the first open and then reused.
                    if (host == null)
                    {
                        this.host = new ToolStripControlHost(this.dgvMgr.DropDownDgv);
                        this.host.AutoSize = false;
                        this.host.BackColor = System.Drawing.Color.Blue;
                        this.host.Margin = new Padding(0, 0, 0, 0);
                        this.dropDown.Items.Add(host);
                    }

                    // Size and selection are refreshed on every open, so the item changes since
                    // the last drop are shown.
                    dgvMgr.SelectItem(this.DisplayedText);
                    dgvMgr.UpdateSize(this.MaxDropDownItems, this.DropDownHeight);
                    // The 2 extra pixels leave room for the popup border around the grid.
                    this.dropDown.Width = dgvMgr.Width + 2;

                    this.dropDown.Height = dgvMgr.Height + 2;

                    // The popup opens just below the control, overlapping its bottom edge by one
                    // pixel.
                    this.dropDown.Show(this.PointToScreen(new System.Drawing.Point(1, this.Height - 1)));
                }
                this.CancelNextOpen = false;
            }
        }
        #endregion

        #region SET DATA-SOURCE API

        // Compaitbility method with tuple values
        public void SetItems(IEnumerable<Tuple<string, string>> items)
        {
            // Item1 becomes both the value and the text, and Item2 becomes the description.
            this.SetItems(items.Select(x => new ComboBoxDisplayItem(x.Item1, x.Item2)));
        }

        // Compatibility method with dictionary values
        public void SetItems(IEnumerable<KeyValuePair<string, string>> items)
        {
            this.SetItems(items.Select(x => new ComboBoxDisplayItem(x.Key, x.Value)));
        }

        /// <summary>
        /// Values are compared with item.Value.Equals, so an item holding a null Value throws here.
        /// A null argument or no match clears the selection. No event is raised.
        /// </summary>
        public void SetSelectedValue(object val)
        {
            ComboBoxDisplayItem cbi = null;
            if (val != null)
            {
                if (this.Data != null && this.Data.Count > 0)
                {
                    foreach (var item in this.Data)
                    {
                        if (item.Value.Equals(val))
                        {
                            cbi = item; break;
                        }
                    }
                }
            }

            this.SelectedItem = cbi;

            this.Refresh();
        }

        /// <summary>
        /// Adds a new item with the given parameters
        /// </summary>
        /// <param name="value">Associated value</param>
        /// <param name="valueText">Displayed text</param>
        /// <param name="description">Displayed description</param>
        public void AddItem(object value, string valueText, string description)
        {
            this.AddItem(new ComboBoxDisplayItem(value, valueText, description));
        }

        /// <summary>
        /// Adds a new item to combobox using the given data
        /// </summary>
        /// <param name="item">Item to add</param>
        public void AddItem(ComboBoxDisplayItem item)
        {
            // Items are added to both the grid and Data, so the two lists keep the same order.
            if (item == null) throw new NullReferenceException("Combobox Display item can't be null!");
            dgvMgr.AddItem(item);
            Data.Add(item);
            this.Refresh();
        }

        /// <summary>
        /// Used to initialize drop-down dataset
        /// </summary>
        /// <param name="items">Items to initialize to</param>
        public void SetItems(IEnumerable<ComboBoxDisplayItem> items = null)
        {
            // The grid is replaced before Data, and the selection is always cleared. Passing null
            // leaves both lists empty.
            this.dgvMgr.SetData(items);
            Data.Clear();
            this.SelectedItem = null;
            if (items != null) this.Data.AddRange(items != null ? items.ToArray() : null);
            this.Refresh();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            DisposeCallback(disposing);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ComboBox2";
            this.Size = new System.Drawing.Size(197, 22);
            this.ResumeLayout(false);
        }

        #region Events

        /// <summary>
        /// Used to notify that this combobox's selected values have changed.
        /// </summary>
        public event EventHandler SelectedValueChanged;

        private void ComboBoxRowClicked(object sender, EventArgs e)
        {
            this.IsDroppedDown = true;
        }

        /// <summary>
        /// The popup is hidden before the selection changes, so handlers of SelectedValueChanged
        /// see it closed.
        /// </summary>
        private void ComboBoxRowSelected(ComboBoxDisplayItem e)
        {
            this.ToggleDrop(false);
            
            this.SuspendLayout();
            this.SelectedItem = e;
            // Notify about the change in values
            SelectedValueChanged?.Invoke(this, new EventArgs());

            this.ResumeLayout(true);
            this.Refresh();
        }
        /// <summary>
        /// Invert the state of the control when the button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArrowRegion_Button_Clicked(object sender, MouseEventArgs e)
        {
            this.ToggleDrop();
        }

        private void ComboBox2_MouseClick(object sender, MouseEventArgs e)
        {
            ToggleDrop();
        }

        /// <summary>
        /// Used to repaint the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="_"></param>
        private void DgView_UpdateView(object sender, EventArgs _)
        {
            this.Refresh();
        }

        private void ComboBox2_MouseEnter(object sender, EventArgs e)
        {
            IsMouseInsideControl = true;
            CurrentState = ButtonState.Hovered;
            this.Refresh();
        }

        private void ComboBox2_MouseLeave(object sender, EventArgs e)
        {
            IsMouseInsideControl = false;
            CurrentState = ButtonState.Normal;
            this.Refresh();
        }

        private void ComboBox2_MouseDown(object sender, MouseEventArgs e)
        {
            this.CurrentState = ButtonState.Pressed;
            this.Refresh();
        }

        private void ComboBox2_MouseUp(object sender, MouseEventArgs e)
        {
            // After a release the state depends on whether the cursor is still over the control.
            this.CurrentState = IsMouseInsideControl ? ButtonState.Hovered : ButtonState.Normal;
            this.Refresh();
        }

        private void ComboBox2_GotFocus(object sender, EventArgs e)
        {
            this.CurrentState = ButtonState.Hot;
            this.Refresh();
        }

        private void ComboBox2_LostFocus(object sender, EventArgs e)
        {
            this.CurrentState = ButtonState.Normal;
            this.Refresh();
        }
        #endregion

        /// <summary>
        /// Hot marks keyboard focus and Hovered marks the mouse over the control. They are drawn
        /// differently in OnPaint.
        /// </summary>
        private enum ButtonState
        {
            Normal = 0,
            Hot = 1,
            Hovered = 2,
            Pressed = 3,
        }
    }
}
