/*
 * Walks the given stock objects one by one in a modal dialog, collects a date, comment and photo
 * file name for each, and hands all entries to the structure manager at the end.
 * CreateStatusForObjects checks for non-empty master data, and the private constructor sets up the
 * view, indexes existing inspections by object name and blocks in ShowDialog. Each Next click
 * validates and stores the current entry, then advances the enumerator. Moving past the last
 * object calls CreateShaftStatuses and closes the dialog, while Cancel closes it without creating
 * anything. The formClosed flag keeps a delayed error reset from touching a closed form.
 */
using G = Isybau2015.ReferenceTables.G;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.IsybauStructure;
using Isybau2015.ReferenceTables;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Inventory.View.ShaftInspectionStatus
{
    public class ShaftInspectionStatusController
    {
        /// <summary>
        /// Lets the user enter a status for each of the given knots one after another and creates the statuses
        /// from the entries when all knots have been processed.
        /// </summary>
        public static void CreateStatusForObjects(IEnumerable<AbwassertechnischeAnlagen> data,
            IsybauStructureManager manager)
        {
            // Nothing is shown when there is no identification or the master data collective is
            // missing or empty.
            if (manager.Identifikation == null ||
                manager.Identifikation.Datenkollektive.Stammdatenkollektiv == null ||
                manager.Identifikation.Datenkollektive.Stammdatenkollektiv.Count == 0)
                return;
            // The constructor shows the dialog modally, so this line returns only after the dialog
            // has closed.
            var controller = new ShaftInspectionStatusController(data, manager);

        }

        private ShaftInspectionStatusController(IEnumerable<AbwassertechnischeAnlagen> data,
            IsybauStructureManager manager)
        {
            view = new ShaftStatusView();
            view.Name = "";
            view.Type = "";
            view.Subtype = "";
            view.Date.Value = DateTime.Now;
            view.Comment = "";
            view.Remaining = "0/0";
            view.PhotoFileName = "";
            this.data = data;
            this.manager = manager;
            // data is enumerated twice, once for the count and once through the enumerator, so it
            // must yield the same items both times.
            totalElements = data.Count();
            enumerator = data.GetEnumerator();
            // The index must exist before the dialog is shown, because checkDataValid reads it.
            initialize();
            // The same handler serves the Next button and the first load from Shown below;
            // currentElement 0 marks that first call.
            view.NextElements += View_NextElements;
            view.Cancel += close;
            view.SelectPhoto += View_SelectPhoto;
            ((Form)view).Shown += (_, _) => View_NextElements();
            ((Form)view).FormClosing += (_, _) => Interlocked.Exchange(ref formClosed, 1);
            ((Form)view).ShowDialog();
        }

        private IShaftStatusView view;
        private IEnumerable<AbwassertechnischeAnlagen> data;
        private IsybauStructureManager manager;
        /// <summary>
        /// Current is the object on screen and only advances in setNextElement.
        /// </summary>
        private IEnumerator<AbwassertechnischeAnlagen> enumerator;
        /// <summary>
        /// The 1-based position of the object shown, and 0 until the first object loads.
        /// </summary>
        private int currentElement = 0;
        private int totalElements = 0;
        /// <summary>
        /// Holds the accepted entries, which CreateShaftStatuses receives when the last object is
        /// passed.
        /// </summary>
        private List<ShaftStatusData> selectionsData = new List<ShaftStatusData>();
        /// <summary>
        /// Existing inspections grouped by Objektbezeichnung, built once in initialize.
        /// </summary>
        private Dictionary<string, List<InspizierteAbwassertechnischeAnlagen>> allStatusObjects = new Dictionary<string, List<InspizierteAbwassertechnischeAnlagen>>();

        private void initialize()
        {
            if (manager.Identifikation.Datenkollektive.Zustandsdatenkollektiv != null)
            {
                foreach(var zdk in manager.Identifikation.Datenkollektive.Zustandsdatenkollektiv)
                {
                    foreach(var iab in zdk.InspizierteAbwassertechnischeAnlagens)
                    {
                        // Several inspections of the same object end up in one list.
                        if (!allStatusObjects.ContainsKey(iab.Objektbezeichnung)) allStatusObjects.Add(iab.Objektbezeichnung, new List<InspizierteAbwassertechnischeAnlagen>());
                        allStatusObjects[iab.Objektbezeichnung].Add(iab);
                    }
                }
            }
        }

        private void View_SelectPhoto()
        {
            var dlg = new OpenFileDialog();
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                // Only the file name is kept; the directory is dropped.
                view.PhotoFileName = System.IO.Path.GetFileName(dlg.FileName);
            }
        }

        private void View_NextElements()
        {
            // On the first call nothing is on screen yet, so nothing is validated or stored.
            if (currentElement != 0)
            {
                // When the date collides, the current object stays shown so the user can change
                // the date.
                if (!checkDataValid()) return;
                selectionsData.Add(new ShaftStatusData()
                {
                    Shaft = enumerator.Current,
                    Comment = view.Comment,
                    PhotoFileName = view.PhotoFileName,
                    DateTime = view.Date.Value
                });
            }

            // On false, setNextElement has already saved everything and closed the dialog.
            if (!setNextElement()) return;

            view.Name = enumerator.Current.Objektbezeichnung;
            view.Type = "Knoten";
            // Reads the selection element as Knoten and looks up its KnotenTyp in table G300 to
            // get the subtype text.
            var objekt = enumerator.Current.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
            view.Subtype = G.G300.Instance.GetValue(objekt.KnotenTyp.ToString());
            // The previous comment carries over to the next object only while SaveComment is
            // ticked.
            if (!view.SaveComment) view.Comment = "";
            // With five objects, the second one shown reads "2/5".
            view.Remaining = $"{currentElement}/{totalElements}";
            view.PhotoFileName = "";
        }

        private void close()
        {
            // This path is shared by Cancel and by finishing, so the enumerator is released in
            // both cases.
            enumerator.Dispose();
            ((Form)view).Close();
        }

        private bool setNextElement()
        {
            currentElement++;
            var success = enumerator.MoveNext();
            if (!success)
            {
                // Empty input reaches this point on the first call from Shown, so an empty list is
                // passed and the dialog closes at once.
                manager.CreateShaftStatuses(selectionsData);
                close();
                return false;
            }

            return true;
        }

        private bool checkDataValid()
        {
            bool success = true;
            var stammElement = enumerator.Current;
            var formDate = view.Date.Value;
            if(allStatusObjects.ContainsKey(stammElement.Objektbezeichnung))
            {
                // Check if in existing status data there is one with the given date
                foreach(var statusItem in allStatusObjects[stammElement.Objektbezeichnung])
                {
                    // Inspections without an optical inspection or with an empty formatted date
                    // are skipped.
                    if(statusItem.OptischeInspektion != null && statusItem.OptischeInspektion.InspektionsdatumFormatted != "")
                    {
                        var date = statusItem.OptischeInspektion.Inspektionsdatum;
                        // Only the calendar day is compared, so a match at any time of that day is
                        // rejected.
                        success = !(formDate.Year == date.Year && formDate.Month == date.Month && formDate.Day == date.Day);
                        if (!success) break;
                    }
                }
            }
            if (!success)
            {
                view.ErrorProviderDate.SetError(view.Date, "Date exists!");
                // After two seconds the error is cleared on the UI thread through Invoke; this is
                // skipped once the form has closed.
                Task.Delay(2000).ContinueWith(t =>
                {
                    if (formClosed != 0) return;
                    view.Date.Invoke(new Action(() => view.ErrorProviderDate.SetError(view.Date, null)));
                });
            }

            return success;
        }

        /// <summary>
        /// Set to 1 by FormClosing through Interlocked and read from the delay continuation on a
        /// pool thread.
        /// </summary>
        private int formClosed = 0;
    }
}
