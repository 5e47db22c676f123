/*
 * Keeps the 3D layout's pipe and shaft entities in step with sewage elements and with the layout's
 * store in the drawing's named objects dictionary. The base constructor first creates or opens the
 * layout's sub-dictionary, and this constructor then hands that id to a NodLayout3d, so the store
 * exists before anything loads. LoadFromNod rebuilds entities from the stored ids.
 * DrawElementInternal creates or refreshes an entity for each given element and can erase the rest
 * from the drawing. UpdatePipeDrawMode passes a draw mode to the entity of each listed pipe.
 */
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout3ds;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.CADModels.Layouts
{
    internal class Layout3d : LayoutBase
    {
        public override LayoutModes CurrentMode => LayoutModes.Layout3d;
        protected override INodLayout nodManager { get; }

        public Layout3d(LayoutHelper helper) : base(helper)
        {
            nodManager = new NodLayout3d(helper.Doc, currentLayoutDictionaryId);
        }

        public override void LoadFromNod()
        {
            // Both id lists are read before any entity is built. Each stored id gets a fresh
            // entity, which replaces any entity already held under that id because AddPipeEntity
            // and AddShaftEntity overwrite by default.
            var pipeIds = nodManager.GetAllPipeIds();
            var shaftIds = nodManager.GetAllShaftIds();

            foreach (var id in pipeIds)
            {
                var pipeEntity = new PipeEntityLayout3d(id, Helper);
                AddPipeEntity(pipeEntity);
                // The entity is registered in the map first and only then filled from the stored
                // data by the dictionary manager.
                nodManager.LoadPipe(pipeEntity);
            }

            foreach (var id in shaftIds)
            {
                var shaftEntity = new ShaftEntityLayout3d(id, Helper);
                AddShaftEntity(shaftEntity);
                nodManager.LoadShaft(shaftEntity);
            }
        }


        protected override void DrawElementInternal(IEnumerable<SewageElement> elements, bool deleteOthers = false)
        {
            // Starts with every held pipe and shaft id, and each drawn element's id is taken out,
            // so the ids left are entities this call did not mention. Example: held ids 1, 2 and 3
            // with elements 1 and 3 leave 2.
            var toRemove = new HashSet<int>(AllPipesId.Concat(AllShaftsId));

            foreach (var item in elements)
            {
                if (toRemove.Contains(item.Id)) toRemove.Remove(item.Id);
                Pipe pipe = item as Pipe;
                Shaft shaft = item as Shaft;

                if (pipe != null)
                {
                    PipeEntity pe = null;
                    if (!DoesPipeEntityExist(item.Id))
                    {
                        pe = new PipeEntityLayout3d(pipe.Id, Helper);
                        AddPipeEntity(pe);
                    }
                    else pe = GetPipeEntity(item.Id);
                    // An entity already held is reused; otherwise a new one is added to the map
                    // before it is refreshed from the element.
                    pe.Refresh(pipe);
                }
                else if (shaft != null)
                {
                    ShaftEntity se = null;
                    if (!DoesShaftEntityExist(item.Id))
                    {
                        se = new ShaftEntityLayout3d(item.Id, Helper);
                        AddShaftEntity(se);
                    }
                    else se = GetShaftEntity(item.Id);
                    se.Refresh(shaft);
                }
                else throw new MyExceptions.GeneralException("Element is nor pipe nor shaft!", null);
            }

            // Leftover entities are only erased from the drawing here and stay in the maps, which
            // DrawElementsWithDelete prunes afterwards. The pipe is checked first, so an id held
            // as both a pipe and a shaft erases only the pipe.
            if (deleteOthers)
            {
                foreach (var item in toRemove)
                {
                    var pe = GetPipeEntity(item);
                    var se = GetShaftEntity(item);

                    if (pe != null)
                    {
                        pe.DeleteFromDrawing();
                    }
                    else if (se != null)
                    {
                        se.DeleteFromDrawing();
                    }
                }
            }
        }

        protected override void UpdatePipeDrawMode(PipeDrawMode newMode, IEnumerable<Pipe> pipes)
        {
            foreach (var pipe in pipes)
            {
                var  pe = GetPipeEntity(pipe.Id);
                pe.UpdatePipeDrawMode(newMode, pipe);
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
}
