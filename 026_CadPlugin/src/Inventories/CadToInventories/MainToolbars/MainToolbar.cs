/*
 * Turns entities picked in the active drawing into pipes and shafts for an inventory, held in two
 * lists that live as long as the form. Each pick button locks the document, opens a transaction,
 * prompts for a selection restricted by entity type, converts the chosen entities and refreshes
 * the count label. The inventory button passes copies of both lists to DataReady subscribers and
 * closes the form. GetForm hands out one shared instance until that one is disposed.
 */
using System.Drawing;
using System.Windows.Forms;
using Application = Bricscad.ApplicationServices.Application;
using Bricscad.EditorInput;
using CadPlugin.Common;
using Inventory.CAD.CadToInventories.Datas;
using Teigha.DatabaseServices;
using InventoryPoint = Inventory.CAD.Geometry.Point;

namespace CadPlugin.Inventories.CadToInventories.MainToolbars;

/// <summary>
/// Toolbar that collects pipes (lines, polylines) and shafts (circles, block references) picked in
/// the drawing for a new inventory; "Inventar" hands them on (DataReady) and closes the toolbar.
/// One toolbar at a time.
/// </summary>
public class MainToolbar : Form
{
    /// <summary>
    /// Shared instance behind GetForm; once it is disposed, the next call builds a fresh form whose
    /// pipe and shaft lists start empty.
    /// </summary>
    private static MainToolbar? form;
    private readonly List<Pipe> pipes = new();
    private readonly List<Shaft> shafts = new();
    private readonly TextBox textBoxPipePrefix = new() { Name = "textBoxPipePrefix", Text = "H", Bounds = new Rectangle(96, 8, 40, 20) };
    private readonly TextBox textBoxShaftPrefix = new() { Name = "textBoxShaftPrefix", Text = "S", Bounds = new Rectangle(96, 34, 40, 20) };
    private readonly Label labelCount = new() { Name = "labelCount", Bounds = new Rectangle(8, 64, 220, 18) };

    public event Action<DataManager>? DataReady;

    public static MainToolbar GetForm()
    {
        if (form is null || form.IsDisposed) form = new MainToolbar();
        return form;
    }

    public bool FormAlreadyOpened => Visible;

    private MainToolbar()
    {
        Text = "CAD → Inventar";
        ClientSize = new Size(240, 118);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        ShowInTaskbar = false;
        Controls.AddRange(new Control[] { textBoxPipePrefix, textBoxShaftPrefix, labelCount });
        AddButton("buttonPipes", "Haltungen", 8, 6, PickPipes);
        AddButton("buttonShafts", "Schächte", 8, 32, PickShafts);
        AddButton("buttonInventory", "Inventar", 8, 88, () =>
        {
            // The lists are copied, so the DataManager does not follow later changes to them; the
            // Pipe and Shaft objects themselves are shared, not copied.
            DataReady?.Invoke(new DataManager { Pipes = pipes.ToList(), Shafts = shafts.ToList() });
            Close();
        });
        ShowCount();
    }

    private void AddButton(string name, string text, int x, int y, Action click)
    {
        var b = new Button { Name = name, Text = text, Bounds = new Rectangle(x, y, 84, 23) };
        b.Click += (_, __) => click();
        Controls.Add(b);
    }

    private void ShowCount() => labelCount.Text = $"{pipes.Count} Haltungen, {shafts.Count} Schächte";

    private static IEnumerable<Entity> Pick(Transaction tr, string prompt, string types)
    {
        var ed = Application.DocumentManager.MdiActiveDocument.Editor;
        var opts = new PromptSelectionOptions { MessageForAdding = prompt };
        // The filter matches entity type names against the comma-separated list, so only those
        // types can be picked; a cancelled or failed prompt yields an empty sequence.
        var res = ed.GetSelection(opts, new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, types) }));
        if (res.Status != PromptStatus.OK) return Enumerable.Empty<Entity>();
        // ToList opens every entity now, while the caller's transaction is still open, instead of
        // later during enumeration.
        return res.Value.GetObjectIds().Select(id => (Entity)tr.GetObject(id, OpenMode.ForRead)).ToList();
    }

    /// <summary>
    /// Each picked line or polyline becomes a pipe through its vertices, named prefix + number.
    /// </summary>
    private void PickPipes()
    {
        var doc = Application.DocumentManager.MdiActiveDocument;
        // The transaction only reads entities, so committing it writes nothing to the drawing.
        using (doc.LockDocument())
        using (var tr = doc.Database.TransactionManager.StartTransaction())
        {
            foreach (var ent in Pick(tr, "Select pipes:", "LINE,LWPOLYLINE,POLYLINE"))
            {
                var pts = ent is Line l ? new List<Teigha.Geometry.Point3d> { l.StartPoint, l.EndPoint } : ent.GetPoints(tr);
                // Numbers run on from the list size at the time of adding: with two pipes present
                // and prefix "H", the next one is H3, and a changed prefix keeps the count, giving
                // for example X4.
                var pipe = new Pipe { Name = textBoxPipePrefix.Text + (pipes.Count + 1) };
                pipe.Points.AddRange(pts.Select(p => new InventoryPoint(p.X, p.Y, p.Z)));
                pipes.Add(pipe);
            }
            tr.Commit();
        }
        ShowCount();
    }

    /// <summary>
    /// Each picked circle or block reference becomes a shaft at its centre; a circle gives its
    /// diameter (mm).
    /// </summary>
    private void PickShafts()
    {
        var doc = Application.DocumentManager.MdiActiveDocument;
        using (doc.LockDocument())
        using (var tr = doc.Database.TransactionManager.StartTransaction())
        {
            foreach (var ent in Pick(tr, "Select shafts:", "CIRCLE,INSERT"))
            {
                var shaft = new Shaft { Name = textBoxShaftPrefix.Text + (shafts.Count + 1) };
                // Anything that is not a circle is taken to be a block reference, which the INSERT
                // entry of the selection filter assures.
                var c = ent is Circle circle ? circle.Center : ((BlockReference)ent).Position;
                shaft.CenterSMP = new InventoryPoint(c.X, c.Y, c.Z);
                // A radius of 0.4 drawing units gives 0.4 × 2000 = 800; block references leave the
                // diameter unset.
                if (ent is Circle ci) shaft.Diameter = (int)Math.Round(ci.Radius * 2000);
                shafts.Add(shaft);
            }
            tr.Commit();
        }
        ShowCount();
    }
}
