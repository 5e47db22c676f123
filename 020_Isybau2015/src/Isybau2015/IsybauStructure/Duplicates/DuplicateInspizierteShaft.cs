/*
 * Builds and applies the per-field choices for two duplicate Knoten inspections, covering only
 * Innenschutz and ArtAuskleidung of KGrunddaten. CreateData returns null when the two agree or
 * either lacks KGrunddaten. Apply copies each field marked VALUE_2 from the second onto the first,
 * reading selectors by position.
 */
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.IsybauStructure.DuplicateViews;
using Isybau2015.ReferenceTables.G;
using Isybau2015.ReferenceTables.U;

namespace Isybau2015.IsybauStructure.Duplicates {
	internal class DuplicateInspizierteShaft {

		public static DuplicateData CreateData(DataElementId id, InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			var selectors = CreateSelectorsIfNeeded(iab1, iab2);
			if (selectors != null) {
				DuplicateData d = new DuplicateData(id, iab1.OptischeInspektion.Inspektionsdatum, selectors);
				return d;
			}
			return null;
		}

		private static List<FieldSelector> CreateSelectorsIfNeeded(InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			List<FieldSelector> list = null;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten kgd1 = ((InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)iab1.OptischeInspektion.Auswahlelement).KGrunddaten;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten kgd2 = ((InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)iab2.OptischeInspektion.Auswahlelement).KGrunddaten;

			bool foundDifferences = false;

			// Both sets of KGrunddaten must exist for a difference to be found; otherwise the pair
			// produces no data and no dialog.
			if (kgd1 != null && kgd2 != null) {
				if (kgd1.InnenschutzFormatted != kgd2.InnenschutzFormatted) foundDifferences = true;
				if (kgd1.ArtAuskleidungFormatted != kgd2.ArtAuskleidungFormatted) foundDifferences = true;
			}

			if (foundDifferences) {
				list = new List<FieldSelector>();
				int i = 0;

				string name = "Innenschutz";
				string val1, val2;
				val1 = kgd1.Innenschutz;
				val2 = kgd2.Innenschutz;
				// Innenschutz's display text is tested on the raw value, not its formatted form.
				// It is empty when the raw value is null or empty, and otherwise the code followed
				// by its G103 meaning.
				val1 = string.IsNullOrEmpty(kgd1.Innenschutz) ? "" : (val1 + ": " + G103.Instance.GetValue(val1));
				val2 = string.IsNullOrEmpty(kgd2.Innenschutz) ? "" : (val2 + ": " + G103.Instance.GetValue(val2));
				list.Add(new FieldSelector(name, val1, val2, i++));

				name = "ArtAuskleidung";
				val1 = kgd1.ArtAuskleidung.ToString();
				val2 = kgd2.ArtAuskleidung.ToString();
				// ArtAuskleidung is shown as its bare value, without a lookup.
				val1 = string.IsNullOrEmpty(kgd1.ArtAuskleidungFormatted) ? "" : (val1);
				val2 = string.IsNullOrEmpty(kgd2.ArtAuskleidungFormatted) ? "" : (val2);
				list.Add(new FieldSelector(name, val1, val2, i++));
			}
			return list;
		}

		/// <summary>
		/// Selector 0 is Innenschutz and 1 is ArtAuskleidung, matching CreateSelectorsIfNeeded.
		/// kgd1 and kgd2 are non-null whenever selectors were created for them.
		/// </summary>
		public static void Apply(DuplicateData d, InspizierteAbwassertechnischeAnlagen iab1, InspizierteAbwassertechnischeAnlagen iab2) {
			var fields = (List<FieldSelector>)d.Fields;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten kgd1 = ((InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)iab1.OptischeInspektion.Auswahlelement).KGrunddaten;
			InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten kgd2 = ((InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)iab2.OptischeInspektion.Auswahlelement).KGrunddaten;

			int i = 0;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) kgd1.Innenschutz = kgd2.Innenschutz;
			if (fields[i++].Selected == FieldSelector.SelectedValue.VALUE_2) kgd1.ArtAuskleidung = kgd2.ArtAuskleidung;
		}
	}
}
