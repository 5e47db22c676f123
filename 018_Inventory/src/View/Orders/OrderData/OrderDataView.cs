/*
 * Edits an order and the dates its measures share, in a two-column table of labels and inputs that
 * Fields keys by property name. The text boxes and date pickers are read from and written back to
 * Auftrag and CommonDates by reflection over the names in textFields and dateFields. Those names
 * must therefore be string properties (texts) or DateTime properties (dates) of those types.
 * Nothing is written unless the form closes with DialogResult.OK.
 */
using Inventory.View.Orders.Models;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Inventory.View.Orders.OrderData
{
    /// <summary>
    /// Order main data (number, name, date, contractor) and the dates common to all its measures;
    /// OK writes them back and gives the dates to every measure of the order in the objects.
    /// </summary>
    public class OrderDataView : Form
    {
        private static readonly string[] textFields = { nameof(Auftrag.Auftragsnummer), nameof(Auftrag.Auftragsbezeichnung), nameof(Auftrag.Auftragnehmer) };
        private static readonly string[] dateFields = { nameof(CommonDates.Ausfuehrungsbeginn), nameof(CommonDates.Ausfuehrungsende), nameof(CommonDates.Abnahmedatum), nameof(CommonDates.Gewaehrleistungsende) };
        internal Dictionary<string, Control> Fields { get; } = new();
        internal Button ButtonOK { get; } = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public OrderDataView(Auftrag order, CommonDates dates, IEnumerable<AbwassertechnischeAnlagen> objects)
        {
            Text = "Auftrag";
            var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            void add(string name, Control c)
            {
                panel.Controls.Add(new Label { Text = name, AutoSize = true });
                panel.Controls.Add(c);
                // The label text is also the key, so a repeated name would overwrite the earlier
                // control in Fields.
                Fields[name] = c;
            }
            foreach (var f in textFields)
                add(f, new TextBox { Width = 200, Text = (string)typeof(Auftrag).GetProperty(f).GetValue(order) });
            // An unset order date is shown as today; since OK always writes this picker back,
            // confirming sets the date.
            add(nameof(Auftrag.Auftragsdatum), new DateTimePicker { Value = order.AuftragsdatumIsSet ? order.Auftragsdatum : DateTime.Today });
            foreach (var f in dateFields)
                add(f, new DateTimePicker { Value = (DateTime)typeof(CommonDates).GetProperty(f).GetValue(dates) });
            panel.Controls.Add(ButtonOK);
            Controls.Add(panel);
            AcceptButton = ButtonOK;
            Size = new Size(360, 330);

            // FormClosed fires for every close; the OK button's DialogResult, also reached through
            // Enter via AcceptButton, is what allows the write-back.
            FormClosed += (_, __) =>
            {
                if (DialogResult != DialogResult.OK) return;
                foreach (var f in textFields)
                    typeof(Auftrag).GetProperty(f).SetValue(order, Fields[f].Text);
                // .Date drops the time of day, so only the calendar date is stored.
                order.Auftragsdatum = ((DateTimePicker)Fields[nameof(Auftrag.Auftragsdatum)]).Value.Date;
                foreach (var f in dateFields)
                    typeof(CommonDates).GetProperty(f).SetValue(dates, ((DateTimePicker)Fields[f]).Value.Date);
                // The objects sequence is enumerated here, at close time; null objects and objects
                // without Sanierung are skipped, and only measures with this order's
                // Auftragskennung receive the four dates.
                foreach (var m in objects.Where(x => x?.Sanierung != null).SelectMany(x => x.Sanierung.Massnahmes).Where(x => x.Auftragskennung == order.Auftragskennung))
                {
                    m.Ausfuehrungsbeginn = dates.Ausfuehrungsbeginn;
                    m.Ausfuehrungsende = dates.Ausfuehrungsende;
                    m.Abnahmedatum = dates.Abnahmedatum;
                    m.Gewaehrleistungsende = dates.Gewaehrleistungsende;
                }
            };
        }
    }
}
