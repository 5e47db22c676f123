using System.Drawing;
using System.Windows.Forms;
using CadPlugin.Common;
using CadPlugin.Inventories.GeometryAssignment.Data;
using CadPlugin.Inventories.GeometryAssignment.DataFetch.DataViews;
using Inventory.CAD.GeometryAssignment.Data;

namespace CadPlugin.Inventories.GeometryAssignment.View;

/// <summary>
/// Geometry assignment: links the inventory's pipes and shafts to entities picked in the drawing
/// (through CadManager), reads pipe data from drawn labels, and marks the data for writing back
/// into the inventory when Apply closes the form.
/// </summary>
public class MainForm : Form
{
    private readonly CadManager cad;
    private DataManagerEventArgs data = new();
    private readonly ListBox listBoxPipes = new() { Name = "listBoxPipes", Bounds = new Rectangle(12, 28, 200, 160), DisplayMember = nameof(IAdapter.Name) };
    private readonly ListBox listBoxShafts = new() { Name = "listBoxShafts", Bounds = new Rectangle(224, 28, 200, 160), DisplayMember = nameof(IAdapter.Name) };
    private readonly SliderControl slider = new() { Name = "sliderZoom", Location = new Point(12, 228) };
    private readonly Label labelState = new() { Name = "labelState", Bounds = new Rectangle(12, 262, 412, 20) };

    public MainForm(CadManager cad)
    {
        this.cad = cad;
        Text = "Geometrie zuweisen";
        ClientSize = new Size(436, 324);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Controls.Add(new Label { Text = "Haltungen", Bounds = new Rectangle(12, 8, 200, 18) });
        Controls.Add(new Label { Text = "Schächte", Bounds = new Rectangle(224, 8, 200, 18) });
        Controls.AddRange(new Control[] { listBoxPipes, listBoxShafts, slider, labelState });
        AddButton("buttonAssignPipe", "Zuweisen", 12, 194, () => { if (SelectedPipe is PipeAdapter p && cad.AssignPipeEntity(p)) ShowState(p); });
        AddButton("buttonReversePipe", "Umkehren", 80, 194, () => { if (SelectedPipe is PipeAdapter p && p.IsCadObjectAssigned) cad.ReversePipePoints(p); });
        AddButton("buttonPipeData", "Daten", 148, 194, ReadPipeData);
        AddButton("buttonAssignShaft", "Zuweisen", 224, 194, () => { if (SelectedShaft is ShaftAdapter s && cad.AssignShaftEntity(s)) ShowState(s); });
        AcceptButton = AddButton("buttonApply", "Übernehmen", 268, 290, () => { data.CreateGeometry = true; Close(); });
        CancelButton = AddButton("buttonCancel", "Abbrechen", 352, 290, Close);

        listBoxPipes.SelectedIndexChanged += (_, __) => ZoomTo(SelectedPipe);
        listBoxShafts.SelectedIndexChanged += (_, __) => ZoomTo(SelectedShaft);
        slider.ZoomChanged += _ => ZoomTo((IAdapter?)SelectedPipe ?? SelectedShaft);
        cad.PipeUpdated += ShowState;
        cad.ShaftUpdated += ShowState;
        FormClosed += (_, __) =>
        {
            cad.PipeUpdated -= ShowState;
            cad.ShaftUpdated -= ShowState;
            cad.UnselectCurrentObject();
        };
    }

    private PipeAdapter? SelectedPipe => listBoxPipes.SelectedItem as PipeAdapter;
    private ShaftAdapter? SelectedShaft => listBoxShafts.SelectedItem as ShaftAdapter;

    private Button AddButton(string name, string text, int x, int y, Action click)
    {
        var b = new Button { Name = name, Text = text, Bounds = new Rectangle(x, y, 66, 23) };
        b.Click += (_, __) => click();
        Controls.Add(b);
        return b;
    }

    /// <summary>
    /// Shows the pipes and shafts of the inventory selection; objects drawn already are linked to
    /// nothing until an entity is picked for them.
    /// </summary>
    public void Initialize(DataManagerEventArgs data)
    {
        this.data = data;
        listBoxPipes.Items.Clear();
        listBoxShafts.Items.Clear();
        foreach (var p in data.Pipes ?? Enumerable.Empty<Pipe>()) listBoxPipes.Items.Add(new PipeAdapter(p));
        foreach (var s in data.Shafts ?? Enumerable.Empty<Shaft>()) listBoxShafts.Items.Add(new ShaftAdapter(s));
    }

    /// <summary>
    /// Diameter, material and slope (percent) of the selected pipe, read from drawn texts.
    /// </summary>
    private void ReadPipeData()
    {
        if (SelectedPipe is not PipeAdapter p) return;
        var loaded = PipeDataParserController.Start(cad, p.Name);
        if (loaded is null) return;
        if (loaded.IsDiameterSet) p.Pipe.Diameter = loaded.Diameter;
        if (loaded.IsMaterialSet) p.Pipe.Material = loaded.Material;
        if (loaded.IsSlopeSet) p.Pipe.SlopePermille = loaded.Slope * 10;
        ShowState(p);
    }

    private void ShowState(IAdapter a) =>
        labelState.Text = $"{a.Name}: " + (a.IsCadObjectAssigned ? "zugewiesen" : a.IsGeometryAssigned ? "Geometrie" : a.IsybauGeometryExists ? "ISYBAU-Geometrie" : "ohne Geometrie");

    /// <summary>
    /// Zooms to the entity linked to the object; the slider sets the margin (out: wide, in: close).
    /// </summary>
    private void ZoomTo(IAdapter? a)
    {
        if (a is null) return;
        ShowState(a);
        var ids = a.GetAssociatedObjectIds().ToArray();
        if (ids.Length > 0) CADZoomHelper.ZoomToEntities(cad.document, ids, (15 - slider.Current.Value) * 100);
    }
}
