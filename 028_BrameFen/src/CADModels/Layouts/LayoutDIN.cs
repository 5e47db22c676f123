/*
 * Implements the DIN layout mode, which keeps one DIN pipe or shaft entity per network element id
 * and keeps those entities in step with the drawing. LoadFromNod reads the stored pipe and shaft
 * ids from the layout's named-objects dictionary manager. It registers an entity for any id the
 * network lacks, then lets that manager load each entity. DrawElementInternal creates or refreshes
 * entities for the elements passed in, and can erase the drawings of all the others. The
 * dictionary manager is built in the constructor from the document and the layout dictionary id.
 */
using CadPlugin.Common;
using BrameFen.CADModels.Layouts.Layouts3dVisuals;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Layouts;

internal class LayoutDIN : LayoutBase
{

    public override LayoutModes CurrentMode =>
        LayoutModes.DIN;

    protected override INodLayout nodManager { get; }

    public LayoutDIN(LayoutHelper helper)
        : base(helper)
    {
        nodManager = new NodLayoutDIN(helper.Doc, currentLayoutDictionaryId);
    }

    public override void LoadFromNod()
    {
        MyLog.MyTraceSource.Information($"Start loading network {Helper.NetworkId}");
        
        var pipeIds = nodManager.GetAllPipeIds();
        var shaftIds = nodManager.GetAllShaftIds();

        foreach (var pipeId in pipeIds)
        {
            // An id stored in the dictionary but missing from the network gets a fresh entity,
            // which is registered with a warning. An existing entity is cast to the DIN type, and
            // that cast throws if another entity type was registered for the id.
            var pipe = DoesPipeEntityExist(pipeId)
                ? (LayoutDINs.PipeEntityLayoutDIN)GetPipeEntity(pipeId)
                : new LayoutDINs.PipeEntityLayoutDIN(pipeId, Helper);
            if (!DoesPipeEntityExist(pipeId))
            {
                AddPipeEntity(pipe, true);
                MyLog.MyTraceSource.Warning($"Pipe {pipeId} was not found in network (but exists in nod!)");
            }

            // Every id, whether found or new, is passed to the dictionary manager to load only
            // after its entity is registered.
            nodManager.LoadPipe(pipe);
        }

        foreach (var shaftId in shaftIds)
        {
            var shaft = DoesShaftEntityExist(shaftId)
                ? (LayoutDINs.ShaftEntityLayoutDIN)GetShaftEntity(shaftId)
                : new LayoutDINs.ShaftEntityLayoutDIN(shaftId, Helper);
            if (!DoesShaftEntityExist(shaftId))
            {
                AddShaftEntity(shaft, true);
                MyLog.MyTraceSource.Warning($"Shaft {shaftId} was not found in network (but exists in nod!)");
            }
            nodManager.LoadShaft(shaft);
        }
        
        MyLog.MyTraceSource.Information($"End loading network {Helper.NetworkId}");
        
    }

    protected override void DrawElementInternal(IEnumerable<SewageElement> elements, bool deleteOthers = false)
    {
        // Starts with every known pipe and shaft id and strikes out each id passed in, so the
        // leftovers are the elements missing from this call. Example: with known ids {1,2,3} and
        // elements {2,5}, id 5 gets a new entity, 2 is refreshed, and {1,3} remain.
        var to_delete = new HashSet<int>(AllPipesId.Concat(AllShaftsId));

        foreach (var element in elements)
        {
            if (to_delete.Contains(element.Id))
                to_delete.Remove(element.Id);


            // Any element that is neither a pipe nor a shaft throws, but only after the earlier
            // elements in the sequence have already been refreshed.
            if (element is Pipe pipe)
            {
                Entities.PipeEntity entity = null;
                if (!DoesPipeEntityExist(element.Id))
                {
                    entity = new LayoutDINs.PipeEntityLayoutDIN(pipe.Id, Helper);
                    AddPipeEntity(entity, true);
                }
                else
                    entity = GetPipeEntity(element.Id);

                entity.Refresh(pipe);
            }
            else if (element is Shaft shaft)
            {
                Entities.ShaftEntity entity = null;
                if (!DoesShaftEntityExist(element.Id))
                {
                    entity = new LayoutDINs.ShaftEntityLayoutDIN(element.Id, Helper);
                    AddShaftEntity(entity, true);
                }
                else
                    entity = GetShaftEntity(element.Id);

                entity.Refresh(shaft);
            }
            else
                throw new MyExceptions.GeneralException("Element is nor pipe nor shaft!");
        }

        if (deleteOthers)
        {
            // Pipe and shaft ids share one set, so each leftover id is looked up as a pipe first
            // and is treated as a shaft only when no pipe entity has it.
            foreach (var x in to_delete)
            {
                var pipe = GetPipeEntity(x);
                var shaft = GetShaftEntity(x);
                if (pipe != null)
                {
                    pipe.DeleteFromDrawing();
                }
                else if (shaft != null)
                {
                    shaft.DeleteFromDrawing();
                }
            }
        }
        
    }

    protected override void UpdatePipeDrawMode(PipeDrawMode newMode, IEnumerable<Pipe> pipes)
    {
    }

    protected override void CreateSinglePipeLine()
    {
        throw new NotImplementedException();
    }

    protected override void DeleteSinglePipeLine()
    {
        if (SinglePipe == null)
            return;

        throw new NotImplementedException();
    }
}
