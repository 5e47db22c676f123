/*
 * Does the same job as the 3D layout for the visual 3D mode, using visual pipe and shaft entities
 * and a NodLayout3dVisual store bound to the mode's sub-dictionary. Loading differs from the 3D
 * layout. Entities already held are kept and only reloaded from the store, while ids that are in
 * the store but not held are added and logged as warnings. Start and end log lines naming the
 * network bracket the load. Drawing creates or refreshes an entity for each element and, when
 * asked, erases from the drawing those not passed in. Draw-mode changes go to the entity of each
 * listed pipe.
 */
using Microsoft.Win32;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layouts3dVisuals;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts;
using BrameFen.Networks;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.CADModels.Layouts
{
    internal class Layout3dVisual : LayoutBase
    {
        public override LayoutModes CurrentMode => LayoutModes.Layout3dVisual;
        protected override INodLayout nodManager { get; }

        public Layout3dVisual(LayoutHelper helper) : base(helper)
        {
            nodManager = new NodLayout3dVisual(helper.Doc, currentLayoutDictionaryId);
        }

        public override void LoadFromNod()
        {
            MyLog.MyTraceSource.Information($"Start loading network {Helper.NetworkId}");
            var pipeIds = nodManager.GetAllPipeIds();
            var shaftIds = nodManager.GetAllShaftIds();

            // Unlike the 3D layout, an entity already held is reused and loaded from the
            // dictionary, so loading twice does not throw.
            foreach (var id in pipeIds)
            {
                // The cast relies on held entities being visual ones, and every add in this class
                // creates that type.
                var pipeEntity = DoesPipeEntityExist(id) ? (PipeEntityLayout3dVisual)GetPipeEntity(id) : new PipeEntityLayout3dVisual(id, Helper);
                // This check runs before the add, so the warning fires only for ids the layout did
                // not hold yet.
                if (!DoesPipeEntityExist(id))
                {
                    AddPipeEntity(pipeEntity);
                    MyLog.MyTraceSource.Warning($"Pipe {id} was not found in network (but exists in nod!)");
                }
                    
                nodManager.LoadPipe(pipeEntity);
            }

            foreach (var id in shaftIds)
            {
                var shaftEntity = DoesShaftEntityExist(id) ? (ShaftEntityLayout3dVisual)GetShaftEntity(id) : new ShaftEntityLayout3dVisual(id, Helper);
                if (!DoesShaftEntityExist(id))
                {
                    AddShaftEntity(shaftEntity);
                    MyLog.MyTraceSource.Warning($"Shaft {id} was not found in network (but exists in nod!)");
                }
                nodManager.LoadShaft(shaftEntity);
            }
            MyLog.MyTraceSource.Information($"End loading network {Helper.NetworkId}");
        }


        protected override void DrawElementInternal(IEnumerable<SewageElement> elements, bool deleteOthers = false)
        {
            // Every held id starts in the set and drawn ids are removed, so the remainder is what
            // this call did not mention. Pipe and shaft ids share this one set, so drawing either
            // kind keeps an id that is held as both.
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
                        pe = new PipeEntityLayout3dVisual(pipe.Id, Helper);
                        AddPipeEntity(pe);
                    }
                    else pe = GetPipeEntity(item.Id);
                    // An existing entity is reused; a missing one is created and added before
                    // being refreshed.
                    pe.Refresh(pipe);
                }
                else if (shaft != null)
                {
                    ShaftEntity se = null;
                    if (!DoesShaftEntityExist(item.Id))
                    {
                        se = new ShaftEntityLayout3dVisual(item.Id, Helper);
                        AddShaftEntity(se);
                    }
                    else se = GetShaftEntity(item.Id);
                    se.Refresh(shaft);
                }
                else throw new MyExceptions.GeneralException("Element is nor pipe nor shaft!", null);
            }

            // Leftover entities are erased from the drawing only, and the pipe is tried first.
            // DrawElementsWithDelete removes them from the maps afterwards.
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
                var pe = GetPipeEntity(pipe.Id);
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
