/*
 * Merges groups of inspected installations that share a DataElementId by pairing the first two
 * records of a group. Work goes to DuplicateInspiziertePipe or DuplicateInspizierteShaft,
 * depending on whether the first record's optical inspection holds a Rohrleitung or a Knoten.
 * After the user's choices are applied, the second record is removed and groups left with one
 * record are dropped from source. StartSelection repeats while duplicates remain.
 */
using InspizierteAbwassertechnischeAnlagens = Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.IsybauStructure.DuplicateViews;
using System;
using System.Collections.Generic;

namespace Isybau2015.IsybauStructure.Duplicates {
	internal class DuplicateHelperInspizierte : IDuplicateHelper {

		private IDictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> source;
		private List<DuplicateData> data;


		public DuplicateHelperInspizierte(IDictionary<DataElementId, List<InspizierteAbwassertechnischeAnlagen>> source) {
			this.source = source;
			this.data = new List<DuplicateData>();
		}

		public void StartSelection() {

			prepareData();
			if (data.Count > 0)
				DuplicateController.ShowView("InspizierteAbwassertechnische anlagen", data);

			foreach (var d in data)
				apply(d);

			// prepareData appends without clearing, so the list is emptied here before the next
			// pass.
			data.Clear();
			List<DataElementId> keysToDelete;
			bool restart = false;
			// Keys are collected and removed after the loop, since removing keys from a standard
			// Dictionary while enumerating it throws.
			keysToDelete = new List<DataElementId>();
			foreach (var group in source) {
				if (group.Value.Count > 1) {
					InspizierteAbwassertechnischeAnlagen iab = group.Value[1];
					group.Value.RemoveAt(1);
					iab.Parent.InspizierteAbwassertechnischeAnlagens.Remove(iab);
				}

				if (group.Value.Count > 1) restart = true; else keysToDelete.Add(group.Key);
			}

			foreach (var k in keysToDelete)
				source.Remove(k);

			if (restart)
				this.StartSelection();
		}

		private void apply(DuplicateData d) {
			var list = source[d.Id];
			InspizierteAbwassertechnischeAnlagen iab1 = list[0];
			InspizierteAbwassertechnischeAnlagen iab2 = list[1];

			if (iab1.OptischeInspektion.Auswahlelement is InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung) DuplicateInspiziertePipe.Apply(d, iab1, iab2);
			if (iab1.OptischeInspektion.Auswahlelement is InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten) DuplicateInspizierteShaft.Apply(d, iab1, iab2);
			var fields = (List<FieldSelector>)d.Fields;
			// Pipe data has four selectors and shaft data two, so only the first two ids are
			// required and the third is checked only if present.
			System.Diagnostics.Debug.Assert(fields[0].Id == 0 && fields[1].Id == 1 && (fields.Count < 3 || fields[2].Id == 2), "Order has changed! Data is not valid!");
		}

		private void prepareData() {
			foreach (var group in source) {
				if (group.Value.Count < 2)
					continue; //nothing to obtain

				var iab1 = group.Value[0];
				var iab2 = group.Value[1];
				// Groups where either inspection lacks its element are skipped here, but
				// StartSelection still reduces them.
				if (iab1.OptischeInspektion.Auswahlelement == null || iab2.OptischeInspektion.Auswahlelement == null) continue;


				if (iab1.OptischeInspektion.Auswahlelement is InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung) {
					DuplicateData d = DuplicateInspiziertePipe.CreateData(group.Key, iab1, iab2);
					if (d != null)
						data.Add(d);
				}
				if (iab1.OptischeInspektion.Auswahlelement is InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten) {
					DuplicateData d = DuplicateInspizierteShaft.CreateData(group.Key, iab1, iab2);
					if (d != null)
						data.Add(d);
				}
			}

		}

	}
}
