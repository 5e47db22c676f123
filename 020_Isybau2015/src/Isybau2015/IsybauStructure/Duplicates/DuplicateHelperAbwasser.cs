/*
 * Merges groups of waste-water installation records that share a DataElementId, two at a time,
 * into the first record of each group. prepareData compares the first two records of every group
 * and builds six FieldSelectors when any of their formatted fields differ. The view then lets the
 * user pick a value per field, and apply copies each field marked VALUE_2 from the second record
 * onto the first. StartSelection then drops the second record from the group and from its parent's
 * collection, and calls itself again while any group still holds more than one record.
 */
using AbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.IsybauStructure.DuplicateViews;
using Isybau2015.ReferenceTables;
using Isybau2015.ReferenceTables.G;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Isybau2015.IsybauStructure.Duplicates {
	internal class DuplicateHelperAbwasser : IDuplicateHelper {

		/// <summary>
		/// Records grouped by id; index 0 is the record that survives, and each pass shortens a
		/// list by one as later records are removed.
		/// </summary>
		private IDictionary<DataElementId, List<AbwassertechnischeAnlagen>> source;
		/// <summary>
		/// Selector sets for the current pass, cleared and rebuilt by prepareData.
		/// </summary>
		private List<DuplicateData> data;


		public DuplicateHelperAbwasser(IDictionary<DataElementId, List<AbwassertechnischeAnlagen>> source) {
			this.source = source;
			this.data = new List<DuplicateData>();
		}

		/// <summary>
		/// One pass per call. A group of three records takes two passes: the first merges [0] with
		/// [1] and removes [1], the second merges with the former [2], and then one record is left,
		/// so there is no restart.
		/// </summary>
		public void StartSelection() {
			prepareData();
			if (data.Count > 0)
				DuplicateController.ShowView("Abwassertechnische anlagen", data);

			// apply reads each selector's Selected value right after ShowView, so the choices must
			// be stored by the time ShowView returns.
			foreach (var d in data)
				apply(d);

			bool restart = false;
			foreach (var group in source) {
				//if there are still some relicates left, remove them and repeat selection
				if (group.Value.Count > 1) {
					AbwassertechnischeAnlagen ab = group.Value[1];
					group.Value.RemoveAt(1);
					ab.Parent.AbwassertechnischeAnlagen.Remove(ab);
				} else {
					Debug.Write("");
				}

				if (group.Value.Count > 1)
					restart = true;
			}

			if (restart)
				this.StartSelection();
		}

		/// <summary>
		/// Selectors are read by position, so fields 0 to 5 must stay in the order
		/// createSelectorsIfNeeded adds them; the assertion checks this only in debug builds.
		/// VALUE_1 and NONE leave the first record unchanged.
		/// </summary>
		private void apply(DuplicateData d) {
			var list = source[d.Id];
			AbwassertechnischeAnlagen ab1 = list[0];
			AbwassertechnischeAnlagen ab2 = list[1];
			AbwassertechnischeAnlagens.Umweltparameter up1 = ab1.Umweltparameter;
			AbwassertechnischeAnlagens.Umweltparameter up2 = ab2.Umweltparameter;

			var fields = (List<FieldSelector>)d.Fields;
			Debug.Assert(fields[0].Id == 0 && fields[1].Id == 1 && fields[2].Id == 2 && fields[3].Id == 3 && fields[4].Id == 4 && fields[5].Id == 5, "Order has changed! Data is not valid!");

			int i = 0;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) ab1.Entwaesserungsart = ab2.Entwaesserungsart;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) up1.Abwasserart = up2.Abwasserart;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) up1.Wasserschutzzone = up2.Wasserschutzzone;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) up1.GWabstand = up2.GWabstand;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) up1.Bodenart = up2.Bodenart;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) ab1.Status = ab2.Status;

		}

		private void prepareData() {

			data.Clear();
			foreach (KeyValuePair<DataElementId, List<AbwassertechnischeAnlagen>> group in source) {
				if (group.Value.Count < 2)
					continue; //nothing to obtain

				AbwassertechnischeAnlagen ab1 = group.Value[0];
				AbwassertechnischeAnlagen ab2 = group.Value[1];

				// Without the second record's Umweltparameter there is nothing to compare, so no
				// selectors are built for this group.
				if (ab2.Umweltparameter == null) {
					continue;
				}
				// An empty Umweltparameter is attached to the first record so the comparisons and
				// the copies in apply can read and write through it.
				if (ab1.Umweltparameter == null)
					ab1.Umweltparameter = new AbwassertechnischeAnlagens.Umweltparameter(ab1);

				var selectors = createSelectorsIfNeeded(ab1, ab2);
				if (selectors != null) {
					DuplicateData d = new DuplicateData(group.Key, null, selectors);
					data.Add(d);
				}
			}

		}

		/// <summary>
		/// Returns null when all six formatted values are equal. Otherwise it returns all six
		/// selectors, including the equal ones, which FieldSelector marks NONE.
		/// </summary>
		private List<FieldSelector> createSelectorsIfNeeded(AbwassertechnischeAnlagen ab1, AbwassertechnischeAnlagen ab2) {
			List<FieldSelector> list = null;
			AbwassertechnischeAnlagens.Umweltparameter up1 = ab1.Umweltparameter;
			AbwassertechnischeAnlagens.Umweltparameter up2 = ab2.Umweltparameter;
			bool foundDifferences = false;
			if (ab1.EntwaesserungsartFormatted != ab2.EntwaesserungsartFormatted) foundDifferences = true;
			if (up1.AbwasserartFormatted != up2.AbwasserartFormatted) foundDifferences = true;
			if (up1.WasserschutzzoneFormatted != up2.WasserschutzzoneFormatted) foundDifferences = true;
			if (up1.GWabstandFormatted != up2.GWabstandFormatted) foundDifferences = true;
			if (up1.BodenartFormatted != up2.BodenartFormatted) foundDifferences = true;
			if (ab1.StatusFormatted != ab2.StatusFormatted) foundDifferences = true;

			if (foundDifferences) {
				int i = 0;
				list = new List<FieldSelector>();

				string name = "Entwässerungssystem";
				string val1 = ab1.Entwaesserungsart;
				string val2 = ab2.Entwaesserungsart;
				// Display text is the code followed by its G101 meaning, or empty when the
				// formatted value is empty, so two empty values compare equal.
				val1 = string.IsNullOrEmpty(ab1.EntwaesserungsartFormatted) ? "" : (val1 + ": " + G101.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(ab2.EntwaesserungsartFormatted) ? "" : (val2 + ": " + G101.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Abwasserart";
				val1 = up1.Abwasserart.ToString();
				val2 = up2.Abwasserart.ToString();
				val1 = string.IsNullOrEmpty(up1.AbwasserartFormatted) ? "" : (val1 + ": " + G107.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(up2.AbwasserartFormatted) ? "" : (val2 + ": " + G107.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Wasserschutzzone";
				val1 = up1.Wasserschutzzone.ToString();
				val2 = up2.Wasserschutzzone.ToString();
				val1 = string.IsNullOrEmpty(up1.WasserschutzzoneFormatted) ? "" : (val1 + ": " + G110.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(up2.WasserschutzzoneFormatted) ? "" : (val2 + ": " + G110.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Grundwasserabstand";
				val1 = up1.GWabstand.ToString();
				val2 = up2.GWabstand.ToString();
				val1 = string.IsNullOrEmpty(up1.GWabstandFormatted) ? "" : (val1 + ": " + G109.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(up2.GWabstandFormatted) ? "" : (val2 + ": " + G109.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Bodenart";
				val1 = up1.Bodenart.ToString();
				val2 = up2.Bodenart.ToString();
				val1 = string.IsNullOrEmpty(up1.BodenartFormatted) ? "" : (val1 + ": " + G111.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(up2.BodenartFormatted) ? "" : (val2 + ": " + G111.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Status";
				val1 = ab1.Status.ToString();
				val2 = ab2.Status.ToString();
				// Unlike the other fields, Status joins code and meaning with a space instead of a
				// colon.
				val1 = string.IsNullOrEmpty(ab1.StatusFormatted) ? "" : (val1 + " " + G105.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(ab2.StatusFormatted) ? "" : (val2 + " " + G105.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));
			}

			return list;
		}

	}
}
