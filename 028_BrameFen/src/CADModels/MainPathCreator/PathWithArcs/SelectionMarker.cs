/*
 * Highlights polylines in a drawing while they are being selected and restores their look
 * afterwards. The constructor marks the main polyline red with weight 0.40; AddConnection marks a
 * polyline blue and AddInput marks one green, both with weight 0.30, and every marked polyline
 * gets the DASHED2 linetype at scale 0.1. Before each change the polyline's color, line weight,
 * linetype id and linetype scale are stored with its id. Dispose writes every stored set back in
 * one transaction.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyExceptions;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs;
public class SelectionMarker:IDisposable
{
    private string linetype => "DASHED2";
    private double linetypeScale => 0.1;
    private ObjectId linetypeId { get; set; }

    public Document Doc { get; }
    public ObjectId MainPipePoly3d { get; }

    /// <summary>
    /// Yields the ids lazily in the order they were added; adding a pipe while this is being
    /// enumerated makes the List throw.
    /// </summary>
    public IEnumerable<ObjectId> ConnectionPipes
    {
        get
        {
            foreach(var id in connectionPipes) yield return id.Item1;
        }
    }

    public IEnumerable<ObjectId> InputPipes
    {
        get
        {
            foreach (var id in inputPipes) yield return id.Item1;
        }
    }

    private OriginalSettings MainPipeSettings { get; } = new();
    private List<Tuple<ObjectId, OriginalSettings>> connectionPipes { get; } = new ();
    private List<Tuple<ObjectId, OriginalSettings>> inputPipes { get; } = new ();

    public SelectionMarker(Document doc, ObjectId mainPipePoly3d)
    {
        MainPipePoly3d = mainPipePoly3d;
        Doc = doc;
        // The linetype id is resolved once and must be set before MarkMainPipe, which assigns it
        // to the main polyline.
        linetypeId=CADLineTypeHelper.GetLineTypeId(doc.Database, linetype);

        MarkMainPipe();
    }

    /// <summary>
    /// Only connection and input pipes are searched, so the main polyline's id returns false;
    /// FirstOrDefault gives null when no Tuple matches.
    /// </summary>
    public bool DoesExist(ObjectId id)
    {
        if(connectionPipes.FirstOrDefault(x=>x.Item1==id)!=null || inputPipes.FirstOrDefault(x => x.Item1 == id) != null) return true; else return false;
    }

    public void AddConnection(ObjectId poly3d)
    {
        // A polyline may appear only once across both lists, and callers are expected to test
        // DoesExist first.
        if(DoesExist(poly3d)) throw new DuplicateObjectException("First check if polyline is loaded!");

        MarkConnectionPipe(poly3d);
    }

    public void AddInput(ObjectId poly3d)
    {
        if (DoesExist(poly3d)) throw new DuplicateObjectException("First check if polyline is loaded!");

        MarkInputPipe(poly3d);
    }

    private void MarkMainPipe()
    {
        using(var tw=Doc.StartTransaction())
        {
            var pl = tw.GetObjectWrite<Polyline3d>(MainPipePoly3d)!;
            MainPipeSettings.Color = pl.Color;
            MainPipeSettings.LineWeight = pl.LineWeight;
            MainPipeSettings.LineType = pl.LinetypeId;
            MainPipeSettings.LineTypeScale = pl.LinetypeScale;

            pl.Color = Color.FromColor(System.Drawing.Color.Red);
            pl.LineWeight = LineWeight.LineWeight040;
            pl.LinetypeId = linetypeId;
            pl.LinetypeScale = linetypeScale;

            tw.Commit();
        }
    }

    private void MarkConnectionPipe(ObjectId poly3d)
    {
        // The entry is added first and reached through Count - 1, so the settings saved below
        // belong to the polyline just added.
        connectionPipes.Add(new(poly3d, new()));
        int index = connectionPipes.Count - 1;

        using (var tw = Doc.StartTransaction())
        {
            var pl = tw.GetObjectWrite<Polyline3d>(poly3d)!;
            connectionPipes[index].Item2.Color = pl.Color;
            connectionPipes[index].Item2.LineWeight = pl.LineWeight;
            connectionPipes[index].Item2.LineType = pl.LinetypeId;
            connectionPipes[index].Item2.LineTypeScale = pl.LinetypeScale;

            pl.Color = Color.FromColor(System.Drawing.Color.Blue);
            pl.LineWeight = LineWeight.LineWeight030;
            pl.LinetypeId = linetypeId;
            pl.LinetypeScale = linetypeScale;

            tw.Commit();
        }
    }

    private void MarkInputPipe(ObjectId poly3d)
    {
        inputPipes.Add(new(poly3d, new()));
        int index = inputPipes.Count - 1;

        using (var tw = Doc.StartTransaction())
        {
            var pl = tw.GetObjectWrite<Polyline3d>(poly3d)!;
            inputPipes[index].Item2.Color = pl.Color;
            inputPipes[index].Item2.LineWeight = pl.LineWeight;
            inputPipes[index].Item2.LineType = pl.LinetypeId;
            inputPipes[index].Item2.LineTypeScale = pl.LinetypeScale;

            pl.Color = Color.FromColor(System.Drawing.Color.Green);
            pl.LineWeight = LineWeight.LineWeight030;
            pl.LinetypeId = linetypeId;
            pl.LinetypeScale = linetypeScale;

            tw.Commit();
        }
    }

    /// <summary>
    /// Runs inside the caller's transaction; DowngradeOpen returns the polyline to read mode after
    /// its four properties are restored.
    /// </summary>
    private void UnmarkPipe(TransactionWrapper tw, ObjectId id, OriginalSettings settings)
    {
        var pl = tw.GetObjectWrite<Polyline3d>(id)!;
        pl.Color = settings.Color;
        pl.LineWeight = settings.LineWeight;
        pl.LinetypeId = settings.LineType;
        pl.LinetypeScale = settings.LineTypeScale;
        pl.DowngradeOpen();
    }

    public void Dispose()
    {
        // One transaction restores the connections, then the inputs, then the main polyline; the
        // lists are not cleared, so a second call writes the same saved settings again.
        using(var tw=Doc.StartTransaction())
        {
            foreach(var p in connectionPipes) UnmarkPipe(tw, p.Item1, p.Item2);
            foreach (var p in inputPipes) UnmarkPipe(tw, p.Item1, p.Item2);

            UnmarkPipe(tw, MainPipePoly3d, MainPipeSettings);
            tw.Commit();
        }
    }

    /// <summary>
    /// Holds the four display properties captured before a polyline is restyled.
    /// </summary>
    private class OriginalSettings
    {
        public Color Color { get; set; }
        public LineWeight LineWeight { get; set; }
        public ObjectId LineType { get; set; }
        public double LineTypeScale { get; set; }
    }
}
