/*
 * Builds a main sewage path from block references the user picks one after another. The first pick
 * is a template whose attribute tags the user maps to shaft properties in a dialog. Each later
 * pick extends a temporary 3D polyline that is erased when picking ends. The blocks, in pick
 * order, then become alternating shafts and pipes, and SewageElementPropertiesAssigner parses
 * numbers out of their attribute values.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyUtilities.Geometry;
using BrameFen.Networks;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = MyUtilities.Geometry.Vector3d;

namespace BrameFen.CADModels.MainPathCreator.PathFromBlocks;

/// <summary>
/// Position and Attributes stay unset until Initialize runs inside a transaction.
/// </summary>
public class LoadedBlock
{
    public ObjectId BlockId { get; }
    public Point3d Position
    {
        get; private set;
    }
    public Dictionary<string, string> Attributes
    {
        get; private set;
    }

    public LoadedBlock(ObjectId blockId)
    {
        BlockId = blockId;
    }

    public void Initialize(TransactionWrapper tw)
    {
        var bl = tw.GetObjectRead<BlockReference>(BlockId)!;
        // ToDictionary throws if the same attribute key appears twice.
        Attributes = CADBlockHelper.ReadAllBlockAttributes(bl, tw).ToDictionary(x => x.Key, y => y.Value);
        Position = bl.Position;

    }
}

class MainPathBlocks : ICreateMainPath
{
    private Document doc;
    private AttributesAssignModel? attributesAssign;

    public IEnumerable<SewageElement> MainElements
    {
        get; private set;
    }
    public IEnumerable<string> MainElementNames
    {
        get; private set;
    }
    /// <summary>
    /// Positions of the picked blocks in pick order, refilled only when a load is not cancelled.
    /// </summary>
    List<Point3d> mainPoints { get; } = new();

    public MainPathBlocks(Document doc)
    {
        this.doc = doc;
    }

    /// <summary>
    /// Replaces the elements only; MainElementNames keeps its previous value.
    /// </summary>
    public void UseExistingMainPath(SewageNetwork network) => MainElements = network.GetMainPathElements();

    public IEnumerable<ConnectionPipeData> GetConnectionPipes()
    {
        List<ConnectionPipeData> connectionPipes = new List<ConnectionPipeData>();
        return connectionPipes;
    }




    public static ObjectId? SelectTemplateBlock(Document doc)
    {
        PromptEntityOptions prOpts = new PromptEntityOptions("Select Block: ");
        prOpts.SetRejectMessage("Not a Block!");

        // Passing true accepts exactly BlockReference and rejects derived classes.
        prOpts.AddAllowedClass(typeof(BlockReference), true);

        PromptEntityResult prRes = doc.Editor.GetEntity(prOpts);
        // Any status other than OK or None gives null.
        if (prRes.Status != PromptStatus.None && prRes.Status != PromptStatus.OK)
            return null;

        return prRes.ObjectId;
    }

    /// <summary>
    /// The model is filled with the template's attribute tags before the dialog opens. It is
    /// returned only when the dialog ends with true, so closing or cancelling gives null.
    /// </summary>
    public static AttributesAssignModel? AssignAttributeDefinitions(Document doc, ObjectId blockId)
    {
        AttributesAssignModel model = new AttributesAssignModel();

        using (TransactionWrapper tr = doc.StartTransaction())
        {
            BlockReference bl = tr.GetObjectRead<BlockReference>(blockId)!;
            if (bl == null) return null;

            var dict = CADBlockHelper.ReadAllBlockAttributes(bl, tr).ToDictionary(x => x.Key, y => y.Value);
            model.SetAttributes(dict.Keys);
            tr.Commit();
        }

        var wind = new AttributesAssign();
        wind.DataContext = model;
        bool? result = wind.ShowDialog();
        if (result != null && result.Value)
            return model;

        return null;
    }

    /// <summary>
    /// The template block is also the first point of the path. A cancel at either setup step
    /// returns before any state changes.
    /// </summary>
    public void LoadMainPathElements()
    {
        ObjectId? blockId = SelectTemplateBlock(doc);
        if (blockId == null) return;

        AttributesAssignModel? atAssign = AssignAttributeDefinitions(doc, blockId.Value);
        if (atAssign == null) return;

        attributesAssign = atAssign;

        ObjectId polylineId = ObjectId.Null;
        List<LoadedBlock> loadedBlocks = new List<LoadedBlock>();

        PromptEntityOptions prOptions = new PromptEntityOptions("Select Block (Esc to cancel, Enter for OK):");
        prOptions.AllowNone = true; // Allow completing the selection with Enter or by selecting nothing
        prOptions.SetRejectMessage("Not a Block!");
        prOptions.AddAllowedClass(typeof(BlockReference), true);

        bool cancelled = false;
        // The loop starts with the template, so every id it handles is loaded before the next
        // prompt.
        var nextId = blockId.Value;
        while (true)
        {
            LoadedBlock loaded = new LoadedBlock(nextId);
            loadedBlocks.Add(loaded);

            using (TransactionWrapper tw = doc.StartTransaction())
            {
                loaded.Initialize(tw);

                // The preview polyline is created when the second block arrives, starting at the
                // first block's position. Each later block appends its own position.
                if (loadedBlocks.Count > 1)
                {
                    Polyline3d poly;
                    if (polylineId.IsNull)
                    {
                        poly = tw.CreateEntity<Polyline3d>();
                        poly.AddPoints(loadedBlocks[0].Position);
                        polylineId = poly.Id;
                    }
                    else
                    {
                        poly = tw.GetObjectWrite<Polyline3d>(polylineId)!;
                    }
                    poly.AddPoints(loadedBlocks.Last().Position);

                }

                // Each block gets its own committed transaction, so the preview is visible while
                // the next pick is prompted.
                tw.Commit();
            }

            PromptEntityResult prResult = doc.Editor.GetEntity(prOptions);
            if (prResult.Status == PromptStatus.OK)
            {
                nextId = prResult.ObjectId;
            }
            else if (prResult.Status == PromptStatus.None)
            {
                // Selection completed
                break;
            }
            else
            {
                // Check if the user canceled the selection
                cancelled = true;
                break;
            }
        }

        // The preview is erased both after Enter and after a cancel.
        if (!polylineId.IsNull)
        {
            using (TransactionWrapper tw = doc.StartTransaction())
            {
                Entity e = tw.GetObjectWrite<Entity>(polylineId)!;
                e.Erase();
                tw.Commit();
            }
        }

        // Cancelling drops all picked blocks, but attributesAssign already holds the new mapping.
        if (cancelled)
            return;

        SewageElementPropertiesAssigner assigner = new SewageElementPropertiesAssigner(atAssign);

        List<SewageElement> newMainElements = new List<SewageElement>();

        // A pipe is added just before each shaft except the first, so Last() is always the
        // previous shaft. For example, three blocks give S0, P(S0→S1), S1, P(S1→S2), S2, which is
        // five elements.
        for (int el = 0; el < loadedBlocks.Count; el++)
        {
            var id = loadedBlocks[el];
            Shaft shaft = new Shaft();
            assigner.AssignShaft(id, shaft);
            if (el > 0)
            {
                Pipe pipe = new Pipe();
                assigner.AssignPipe(newMainElements.Last() as Shaft, shaft, pipe);
                newMainElements.Add(pipe);
            }
            newMainElements.Add(shaft);
        }


        mainPoints.Clear();
        mainPoints.AddRange(loadedBlocks.Select(x => x.Position));
        MainElements = newMainElements;
        // Names are replaced only when a name attribute is mapped and offered by the model;
        // otherwise the old names remain.
        if (!string.IsNullOrEmpty(atAssign.Name) && atAssign.Attributes.Contains(atAssign.Name))
            MainElementNames = newMainElements.Select(x => x.Name).ToArray();

    }

}

public class SewageElementPropertiesAssigner
{
    public AttributesAssignModel source
    {
        get;
    }

    public SewageElementPropertiesAssigner(AttributesAssignModel model)
    {
        source = model;
    }

    /// <summary>
    /// The pipe takes the start shaft's name and gets one straight segment. The segment runs from
    /// the start shaft's DMP centre at its outlet height to the end shaft's DMP centre at its inlet
    /// height.
    /// </summary>
    public void AssignPipe(Shaft startShaft, Shaft endShaft, Pipe el)
    {
        el.Name = startShaft.Name;
        PipeSegment segment = new PipeSegment()
        {
            Start = startShaft.CenterDMP.GetOnZ(startShaft.PipeOutHeight),
            End = endShaft.CenterDMP.GetOnZ(endShaft.PipeInHeight),
        };
        el.AddPipeSegment(segment);
    }

    public void AssignShaft(LoadedBlock shaft, Shaft el)
    {
        if (!string.IsNullOrEmpty(source.Name) && shaft.Attributes.ContainsKey(source.Name))
            el.Name = shaft.Attributes[source.Name];

        // d is reused by every read. A failed read leaves that property at its current value.
        double d = 0.0;
        if (tryExtract(source.DMP, ref d))
            el.CenterDMP = CADGraphicsConverter.FromCADPoint(shaft.Position.GetWithHeight(d));

        if (tryExtract(source.SMP, ref d))
            el.CenterSMP = CADGraphicsConverter.FromCADPoint(shaft.Position.GetWithHeight(d));

        if (tryExtract(source.Depth, ref d))
            el.TotalDepth = d;

        // The two values read fix the third. For example, with DmpDepth, DMP Z 102.5 and depth 2.0
        // give SMP Z 100.5.
        switch (source.Combo)
        {
            case AttributeCombination.DmpSmp:
                el.TotalDepth = el.CenterDMP.Z - el.CenterSMP.Z;
                break;
            case AttributeCombination.DmpDepth:
                el.CenterSMP = el.CenterDMP.Add(new Vector3d(0, 0, -el.TotalDepth));
                break;
            case AttributeCombination.SmpDepth:
                el.CenterDMP = el.CenterSMP.Add(new Vector3d(0, 0, el.TotalDepth));
                break;
        }

        if (tryExtract(source.Diameter, ref d))
            el.Diameter = d;
        // The cover is set even when no diameter was read, for example 1.0 gives 0.8.
        el.DiameterCover = 0.8 * el.Diameter;

        if (tryExtract(source.PipeIn, ref d))
            el.PipeInHeight = d;

        if (tryExtract(source.PipeOut, ref d))
            el.PipeOutHeight = d;

        // Heights outside SMP Z to DMP Z fall back to SMP Z. For example, with DMP 102.5 and SMP
        // 100.5, an inlet at 99 becomes 100.5.
        if (el.PipeInHeight > el.CenterDMP.Z || el.PipeInHeight < el.CenterSMP.Z)
            el.PipeInHeight = el.CenterSMP.Z;

        if (el.PipeOutHeight > el.CenterDMP.Z || el.PipeOutHeight < el.CenterSMP.Z)
            el.PipeOutHeight = el.CenterSMP.Z;

        // Depth is recomputed from the final points, so it matches them whatever Combo was.
        el.TotalDepth = el.CenterDMP.Z - el.CenterSMP.Z;

        // Gives false when no attribute is mapped or the block lacks it.
        bool tryExtract(string attribute, ref double d)
        {
            if (string.IsNullOrEmpty(attribute))
                return false;
            if (!shaft.Attributes.ContainsKey(attribute))
                return false;

            return tryExtractNumber(shaft.Attributes[attribute], ref d);
        }
    }

    /// <summary>
    /// Keeps the first run of digits and dots and skips anything before it. "H=102.45m" gives
    /// "102.45", and "-3.2" gives "3.2" because the minus sign is dropped. d is written only if the
    /// invariant parse succeeds.
    /// </summary>
    bool tryExtractNumber(string s, ref double d)
    {
        string dig = string.Empty;
        double res;
        for (int i = 0; i < s.Length; i++)
        {
            char ch = s[i];
            if (ch is >= '0' and <= '9' or '.')
                dig += ch;
            else
                if (dig.Length > 0)
                break;
        }

        if (DoubleHelper.TryParseInvariant(dig, out res))
        {
            d = res;
            return true;
        }

        return false;
    }
}
