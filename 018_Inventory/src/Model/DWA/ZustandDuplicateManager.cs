/*
 * Regroups the inspection entries of all condition data collections so that each rebuilt
 * collection holds at most one inspection per object and date. Process flattens the entries of
 * every collection and splits each object's entries into a pipe row (Anlagentyp 1 or 2) and a
 * shaft row (any other type), each sorted by inspection date. It then walks every row date by date
 * and puts an object's k-th distinct date into output list k. For shafts it keeps the first entry
 * per date, and for pipes the first entry per direction value. Last, it replaces the original
 * collections with these lists, named ZUS01, ZUS02 and so on, and reports how many entries it
 * skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Isybau2015;
using System;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;

namespace Inventory.Model.DWA
{
    class ZustandDuplicateManager
    {
        /// <summary>
        /// Works on id in place: the existing condition collections are discarded after grouping,
        /// and every kept entry is moved into a newly added one.
        /// </summary>
        public static void Process(Isybau2015.Identifikation id)
        {
            int duplicatesP = 0, duplicatesS = 0;

            MyLog.MyTraceSource.Information("Started reorganizing ZUS");
            var anlagen = id.Datenkollektive.Zustandsdatenkollektiv.SelectMany(x => x.InspizierteAbwassertechnischeAnlagens);
            // Grouping is by Objektbezeichnung across all source collections, so the same object
            // listed in several collections ends up in one group.
            var grouped = anlagen.GroupBy(x => x.Objektbezeichnung);
            int detector1 = 1, detector2 = 2;
            // Item1 of each dictionary value holds the pipe entries and Item2 the shaft entries;
            // the keys are unique because they are the grouping keys.
            var collected = grouped.Select(x => 
                new {x.Key, Pipes = x.Where(y=>y.Anlagentyp == detector1 || y.Anlagentyp == detector2), Shafts = x.Where(y=>y.Anlagentyp!= detector1 &&                 !(y.Anlagentyp == detector2)) })
                .ToDictionary(t=>t.Key, q=>new Tuple<List<InspizierteAbwassertechnischeAnlagen>,List<InspizierteAbwassertechnischeAnlagen>>(q.Pipes.ToList(), q.Shafts.ToList()));

            // Each object contributes one row per non-empty list, so an object with only pipe
            // entries adds 1 and one with both kinds adds 2, which sizes items and zusPipes
            // exactly for the loop below.
            int rowsCount = collected.Sum(x => (x.Value.Item1.Count > 0 ? 1 : 0) + (x.Value.Item2.Count > 0 ? 1 : 0));
            InspizierteAbwassertechnischeAnlagen[][] items = new InspizierteAbwassertechnischeAnlagen[rowsCount][];
            bool[] zusPipes = new bool[rowsCount];
            int currentRowIndex = 0;
            foreach(var kvp in collected)
            {
                if(kvp.Value.Item1.Count > 0)
                {
                    // OrderBy is stable, so entries sharing a date keep their input order, and the
                    // first one in source order is the one kept later.
                    items[currentRowIndex] = kvp.Value.Item1.OrderBy(x => x.OptischeInspektion.Inspektionsdatum).ToArray();
                    zusPipes[currentRowIndex] = true;
                    currentRowIndex++;
                }

                if (kvp.Value.Item2.Count > 0)
                    items[currentRowIndex++] = kvp.Value.Item2.OrderBy(x=>x.OptischeInspektion.Inspektionsdatum).ToArray();
            }

            List<List<InspizierteAbwassertechnischeAnlagen>> zusCollection = new List<List<InspizierteAbwassertechnischeAnlagen>>();
            Action<int, InspizierteAbwassertechnischeAnlagen> AddToCollection = (zusIndex, iab) =>
            {
                // Grows the outer list on demand, so asking for index 2 while only index 0 exists
                // first adds two empty lists.
                while (zusCollection.Count <= zusIndex)
                    zusCollection.Add(new List<InspizierteAbwassertechnischeAnlagen>());
                zusCollection[zusIndex].Add(iab);
            };
            for (int rowIndex = 0; rowIndex < items.Length; rowIndex++)
            {
                var element = items[rowIndex];
                // zusIndex restarts at 0 for every row and rises once per distinct date. Example:
                // object A inspected on two dates and object B on one date give list 0 = {A's
                // earlier entry, B} and list 1 = {A's later entry}.
                var grouppedbydata = element.GroupBy(x => x.OptischeInspektion.Inspektionsdatum).OrderBy(x=>x.Key);
                int zusIndex = 0;
                if (zusPipes[rowIndex]) // Kanaltypus
                {
                    foreach (var elemg in grouppedbydata)
                    {
                        // Per date, at most one entry with direction "O" and one with "U" are
                        // kept, and later ones with the same direction count as pipe duplicates.
                        // Entries with any other direction value are neither added nor counted.
                        bool hasBottomOrientationElement = false, hasTopOrientationElement = false;
                        foreach(var elem in elemg)
                        {
                            // The cast requires every entry in a pipe row to carry a Rohrleitung
                            // as its Auswahlelement.
                            var pipe = (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)elem.OptischeInspektion.Auswahlelement;
                            switch (pipe.Inspektionsrichtung)
                            {
                                case "O":
                                    if (hasTopOrientationElement)
                                    {
                                        duplicatesP++;
                                        MyLog.MyTraceSource.Information($"Skipping status pipe upstream: {elem.Objektbezeichnung} of date {elemg.Key}");
                                        continue;
                                    }

                                    AddToCollection(zusIndex, elem);
                                    hasTopOrientationElement = true;
                                    break;
                                case "U":
                                    if (hasBottomOrientationElement)
                                    {
                                        duplicatesP++;
                                        MyLog.MyTraceSource.Information($"Skipping status pipe upstream: {elem.Objektbezeichnung} of date {elemg.Key}");
                                        continue;
                                    }

                                    AddToCollection(zusIndex, elem);
                                    hasBottomOrientationElement = true;
                                    break;
                            }
                        }
                        // Advances once per date even when no entry of that date was added.
                        zusIndex++;
                    }
                }
                else // shaft
                {
                    foreach (var elemg in grouppedbydata)
                    {
                        bool validElementFound = false;
                        foreach (var elem in elemg)
                        {   
                            // For shafts only the first entry of each date is kept, whatever its
                            // other data.
                            if(!validElementFound)
                            {
                                AddToCollection(zusIndex, elem);
                                validElementFound = true;
                            }
                            else
                            {
                                duplicatesS++;
                                MyLog.MyTraceSource.Information($"Skipping status shaft: {elem.Objektbezeichnung} of date {elemg.Key}");
                            }
                        }
                        zusIndex++;
                    }
                }
            }

            // The old collections are dropped only after every kept entry has been gathered in
            // zusCollection.
            id.Datenkollektive.Zustandsdatenkollektiv.Clear();
            int index = 1;
            foreach (var l in zusCollection)
            {
                Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv ds;
                // Numbering starts at 1 and is padded to two digits, so the first list becomes
                // ZUS01 and the tenth ZUS10.
                string zusName = "ZUS" + (index++).ToString("00");
                ds = id.AddStatusData(zusName);
                foreach (var anlage in l)
                {
                    // Each kept entry's Parent is pointed at the new collection that now holds it.
                    anlage.Parent = ds;
                    ds.InspizierteAbwassertechnischeAnlagens.Add(anlage);
                }
            }

            MyLog.MyTraceSource.Information("End reorganizing ZUS");

            // The warning box appears only when at least one entry was skipped; the individual
            // skips are in the trace log.
            if(duplicatesP > 0 || duplicatesS > 0)
            {
                string text = "Duplicates status objects had been removed! \n";
                text += $"Total pipes {duplicatesP} \n Total shafts {duplicatesS} \n";
                text += "Check log file for details.";

                System.Windows.Forms.MessageBox.Show(text, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }
    }
}
