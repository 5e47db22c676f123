/*
 * Holds one field's name, its two display values and which of them to keep.
 */
namespace Isybau2015.IsybauStructure.Duplicates {
	public class FieldSelector {

		public enum SelectedValue { NONE, VALUE_1, VALUE_2 };


		public string Name { get; private set; }
		public string Value1 { get; private set; }
		public string Value2 { get; private set; }

		public SelectedValue Selected { get; set; }

		public int Id { get; private set; }


		public FieldSelector(string name, string val1, string val2, int index) {
			this.Name = name;
			this.Value1 = val1;
			this.Value2 = val2;
			// Equal values start as NONE and differing ones as VALUE_1, keeping the first record's
			// value unless changed.
			Selected = val1 == val2 ? SelectedValue.NONE : SelectedValue.VALUE_1;
			Id = index;
		}

	}
}
