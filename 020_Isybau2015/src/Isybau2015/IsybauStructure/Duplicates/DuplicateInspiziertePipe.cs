/*
 * Builds and applies the per-field choices for two duplicate pipe inspections. CreateData wraps
 * the selectors with the id and the first inspection's date, or returns null when there is nothing
 * to choose. Apply later reads the same selectors by position and copies each field marked VALUE_2
 * from the second pipe's data onto the first.
 */
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.IsybauStructure.DuplicateViews;
using Isybau2015.ReferenceTables.G;
using Isybau2015.ReferenceTables.U;

namespace Isybau2015.IsybauStructure.Duplicates {
	internal class DuplicateInspiziertePipe {

		public static DuplicateData CreateData(DataElementId id, InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			var selectors = CreateSelectorsIfNeeded(iab1, iab2);
			if (selectors != null) {
				DuplicateData d = new DuplicateData(id, iab1.OptischeInspektion.Inspektionsdatum, selectors);
				return d;
			}
			return null;
		}

		/// <summary>
		/// Differences count only when both inspection directions match, ignoring case, and both
		/// pipes carry RGrunddaten. Otherwise null is returned even if profile or material differ,
		/// so no dialog is shown for the pair.
		/// </summary>
		private static List<FieldSelector> CreateSelectorsIfNeeded(InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			List<FieldSelector> list = null;

			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr1 = (InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)iab1.OptischeInspektion.Auswahlelement;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr2 = (InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)iab2.OptischeInspektion.Auswahlelement;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten rgd1 = rohr1.RGrunddaten;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten rgd2 = rohr2.RGrunddaten;

			bool foundDifferences = false;

			if (string.Compare(rohr1.Inspektionsrichtung, rohr2.Inspektionsrichtung, true /*ignoreCase */) == 0) {
				if (rgd1 != null && rgd2 != null) {
					if (rgd1.ProfilartFormatted != rgd2.ProfilartFormatted) foundDifferences = true;
					if (rgd1.ProfilhoeheFormatted != rgd2.ProfilhoeheFormatted) foundDifferences = true;
					if (rgd1.MaterialFormatted != rgd2.MaterialFormatted) foundDifferences = true;
				}
			}

			// Once any of Profilart, Profilhoehe or Material differs, all four selectors are
			// built, and equal ones start as NONE.
			if (foundDifferences) {
				list = new List<FieldSelector>();
				int i = 0;

				string name = "Profilart";
				string val1, val2;
				val1 = rgd1.Profilart.ToString();
				val2 = rgd2.Profilart.ToString();
				val1 = string.IsNullOrEmpty(rgd1.ProfilartFormatted) ? "" : (val1 + ": " + G205.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(rgd2.ProfilartFormatted) ? "" : (val2 + ": " + G205.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Profilhöhe";
				val1 = rgd1.Profilhoehe.ToString();
				val2 = rgd2.Profilhoehe.ToString();
				// Profilhoehe is shown as its bare value, with no reference-table lookup.
				val1 = string.IsNullOrEmpty(rgd1.ProfilhoeheFormatted) ? "" : (val1);
				val2 = string.IsNullOrEmpty(rgd2.ProfilhoeheFormatted) ? "" : (val2);
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "Material";
				val1 = rgd1.Material;
				val2 = rgd2.Material;
				val1 = string.IsNullOrEmpty(rgd1.MaterialFormatted) ? "" : (val1 + ": " + G102.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(rgd2.MaterialFormatted) ? "" : (val2 + ": " + G102.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				// The directions already match ignoring case, so this selector usually starts as
				// NONE.
				name = "Inspektionsrichtung";
				val1 = rohr1.Inspektionsrichtung;
				val2 = rohr2.Inspektionsrichtung;
				// Direction codes are looked up in U104, unlike the G tables used for the other
				// fields.
				val1 = string.IsNullOrEmpty(rohr1.InspektionsrichtungFormatted) ? "" : (val1 + ": " + U104.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(rohr2.InspektionsrichtungFormatted) ? "" : (val2 + ": " + U104.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));
			}
			return list;
		}

		/// <summary>
		/// Field order 0 Profilart, 1 Profilhoehe, 2 Material, 3 Inspektionsrichtung must match
		/// CreateSelectorsIfNeeded. rgd1 and rgd2 are used without null checks, which holds because
		/// selectors are created only when both exist.
		/// </summary>
		public static void Apply(DuplicateData d, InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			var fields = (List<FieldSelector>)d.Fields;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr1 = (InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)iab1.OptischeInspektion.Auswahlelement;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr2 = (InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)iab2.OptischeInspektion.Auswahlelement;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten rgd1 = rohr1.RGrunddaten;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten rgd2 = rohr2.RGrunddaten;



			int i = 0;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) rgd1.Profilart = rgd2.Profilart;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) rgd1.Profilhoehe = rgd2.Profilhoehe;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) rgd1.Material = rgd2.Material;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) rohr1.Inspektionsrichtung = rohr2.Inspektionsrichtung;
		}
	}
}
