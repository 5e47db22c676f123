/*
 * Keeps one drawing entity per pipe and shaft id in a 2d layout, with entity data stored under the
 * layout's dictionary through nodManager. LoadFromNod rebuilds the entities from the ids saved
 * there. DrawElementInternal creates or refreshes entities for the given elements and can delete
 * those not passed in.
 */
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout2ds;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts;

internal class Layout2d : LayoutBase
{
    public override LayoutModes CurrentMode => LayoutModes.Layout2d;
    protected override INodLayout nodManager { get; }

    public Layout2d(LayoutHelper helper) : base(helper)
    {
        // Built from the dictionary id that the base constructor has already set, since it runs
        // first.
        nodManager = new NodLayout2d(helper.Doc!, currentLayoutDictionaryId!);
    }

    public override void LoadFromNod()
    {
        var pipeIds = nodManager.GetAllPipeIds()!;
        var shaftIds = nodManager.GetAllShaftIds()!;

        foreach (var pipeId in pipeIds)
        {
            // Each entity is registered before its stored data is loaded into it.
            var entity = new PipeEntityLayout2d(pipeId, Helper, true);
            AddPipeEntity(entity, true);
            nodManager.LoadPipe(entity);

        }

        foreach (var shaftId in shaftIds)
        {
            var entity = new ShaftEntityLayout2d(shaftId, Helper);
            AddShaftEntity(entity, true);
            nodManager.LoadShaft(entity);

        }
    }

    protected override void DrawElementInternal(IEnumerable<SewageElement> elements, bool deleteOthers = false)
    {
        // Starts with every known pipe and shaft id. Ids of the given elements are removed, so
        // only entities missing from this call remain for deletion.
        HashSet<int> lookup = new HashSet<int>(AllPipesId.Concat(AllShaftsId));
        foreach (var element in elements)
        {
            if (lookup.Contains(element.Id))
                lookup.Remove(element.Id);

            if (element is Pipe pipe)
            {
                PipeEntity? pipeEntity = null;

                if (!DoesPipeEntityExist(pipe.Id))
                {
                    pipeEntity = new PipeEntityLayout2d(pipe.Id, Helper, true);
                    AddPipeEntity(pipeEntity, true);
                }
                else
                    pipeEntity = GetPipeEntity(pipe.Id);

                pipeEntity.Refresh(pipe);
            }
            else if (element is Shaft shaft)
            {
                ShaftEntity? shaftEntity = null;

                if (!DoesShaftEntityExist(shaft.Id))
                {
                    shaftEntity = new ShaftEntityLayout2d(element.Id, Helper);
                    AddShaftEntity(shaftEntity, true);
                }
                else
                    shaftEntity = GetShaftEntity(element.Id);

                shaftEntity.Refresh(shaft);
            }
            else
                throw new MyExceptions.GeneralException("Element is not pipe nor shaft!");
        }

        if (deleteOthers)
        {
            foreach (var id in lookup)
            {
                var pipeEntity = GetPipeEntity(id);
                var shaftEntity = GetShaftEntity(id);

                // The pipe entity is checked first. An id with neither a pipe nor a shaft entity
                // is skipped.
                if (pipeEntity != null)
                {
                    pipeEntity!.DeleteFromDrawing();
                }
                else if (shaftEntity != null)
                {
                    shaftEntity!.DeleteFromDrawing();
                }
            }
        }
    }

    protected override void UpdatePipeDrawMode(PipeDrawMode oldMode, IEnumerable<Pipe> pipes)
    {
        foreach (var pipe in pipes)
        {
            var pipeEntity = GetPipeEntity(pipe.Id);

            pipeEntity.UpdatePipeDrawMode(oldMode, pipe);
        }
    }
    protected override void CreateSinglePipeLine()
    {
        throw new NotImplementedException();
    }

    protected override void DeleteSinglePipeLine()
    {
        if (SinglePipe == null) return;
        throw new NotImplementedException();
    }
}
