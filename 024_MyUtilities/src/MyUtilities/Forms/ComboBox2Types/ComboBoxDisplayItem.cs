/*
 * Holds one combobox entry, which is an object value together with the text shown for it and a
 * description.
 */
using System.Windows.Forms.VisualStyles;




namespace MyUtilities.Forms.ComboBox2Types
{
    /// <summary>
    /// Item to insert into combobox
    /// </summary>
    public class ComboBoxDisplayItem
    {
        public object Value { get; set; }
        public string ValueText { get; set; }
        public string ValueDescription { get; set; }
        public ComboBoxDisplayItem(object value, string text, string description)
        {
            this.Value = value;
            this.ValueText = text;
            this.ValueDescription = description;
        }
        /// <summary>
        /// Example: ("A", "Alpha") gives Value "A", ValueText "A" and ValueDescription "Alpha".
        /// </summary>
        public ComboBoxDisplayItem(string value, string description) : this(value, value, description) { }

    }
}
