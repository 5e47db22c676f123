/*
 * Holds one layout's pipe and shaft entities in two id-keyed maps and coordinates three places
 * that must agree: the drawing, the layout's store in a sub-dictionary of the named objects
 * dictionary, and these maps. The drawing and deleting calls first check that the layout is not
 * deleted. They then let the subclass draw or change entities, save them through the subclass's
 * nodManager, and where elements were dropped, prune the maps. The constructor creates the
 * sub-dictionary named after CurrentMode and makes sure the layer exists. DeleteLayout tears all
 * of this down and marks the layout deleted, so later guarded calls throw.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyExceptions;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.Networks;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using System.Runtime.CompilerServices;
using MyLog;

namespace BrameFen.CADModels.Layouts
{
    internal abstract class LayoutBase : ILayout
    {
        public abstract LayoutModes CurrentMode { get; }
        /// <summary>
        /// Keyed by element id; pipes and shafts live in separate maps, so one id may appear in
        /// both.
        /// </summary>
        private Dictionary<int, PipeEntity> pipes { get; set; } = new Dictionary<int, PipeEntity>();
        private Dictionary<int, ShaftEntity> shafts { get; set; } = new Dictionary<int, ShaftEntity>();
        /// <summary>
        /// These are read lazily from the maps, so code that removes entries while walking them
        /// must copy the ids first.
        /// </summary>
        public IEnumerable<int> AllPipesId => PipeEntities.Select(x => x.PipeId);
        public IEnumerable<int> AllShaftsId => ShaftEntities.Select(x => x.ShaftId);
        public int TotalElements { get; }
        public int TotalPipes { get; }
        public int TotalShafts { get; }
        public LayoutHelper Helper { get; }
        public PipeEntity SinglePipe { get; protected set; }
        private ObjectId layoutDictionaryId { get; set; }
        protected ObjectId currentLayoutDictionaryId { get;  }
        protected IEnumerable<PipeEntity> PipeEntities => pipes.Values;
        protected IEnumerable<ShaftEntity> ShaftEntities => shafts.Values;
        protected abstract INodLayout nodManager { get; }
        /// <summary>
        /// Set by DeleteLayout and tested by CheckDeleted; nothing clears it.
        /// </summary>
        private bool IsDeleted = false;

        /// <summary>
        /// Runs before the subclass constructor, so currentLayoutDictionaryId is already set when a
        /// subclass builds its nodManager from it. CurrentMode is read here even though it is
        /// abstract; the subclasses return constants, which name the sub-dictionary.
        /// </summary>
        protected LayoutBase(LayoutHelper helper)
        {
            using(var trans = helper.Doc.StartTransaction() )
            {
                var mainDict = trans.GetObjectWrite<DBDictionary>(helper.LayoutDBDictionaryId, false);
                trans.NOD.UpgradeOpen();
                var currentDict = mainDict.OpenOrCreateSubDictionary(trans.Tr, CurrentMode.ToString());
                currentLayoutDictionaryId = currentDict.ObjectId;
                trans.Commit();
            }
            Helper = helper;
            // Creates the layout's layer in the drawing database only if it is missing.
            CADLayerHelper.AddLayerIfDoesntExist(Helper.Doc.Database, Helper.LayerName);
        }

        protected abstract void CreateSinglePipeLine();
        protected abstract void DeleteSinglePipeLine();
        protected abstract void UpdatePipeDrawMode(PipeDrawMode oldMode, IEnumerable<Pipe> pipes);
        protected abstract void DrawElementInternal(IEnumerable<SewageElement> elements, bool deleteOthers = false);
        protected virtual void DeleteLayoutInternal() { }
        protected virtual void DeleteEntitiesInternal(IEnumerable<SewageElement> elements) { }

        public abstract void LoadFromNod();

        /// <summary>
        /// Looks the id up in both maps. When the id is held as both, the shaft's entities win
        /// because they are read last. Null comes back when neither map holds the id.
        /// </summary>
        public ElementEntities GetEntities(int elementId)
        {
            ElementEntities ret = null;

            if (DoesPipeEntityExist(elementId))
            {
                var pe = GetPipeEntity(elementId);
                ret = pe.GetEntities(elementId);
            }
            if(DoesShaftEntityExist(elementId))
            {
                var se = GetShaftEntity(elementId);
                ret = se.GetEntities(elementId);
            }

            return ret;
        }

        protected bool DoesPipeEntityExist(int id) => pipes.ContainsKey(id);
        protected bool DoesShaftEntityExist(int id) => shafts.ContainsKey(id);
        protected void AddPipeEntity(PipeEntity pe, bool overwrite = true)
        {
            // With overwrite true an existing entry is replaced; the flag only skips the
            // add when false and the id exists.
            if (overwrite || !DoesPipeEntityExist(pe.PipeId)) pipes[pe.PipeId] = pe;
        }
        protected void AddShaftEntity(ShaftEntity se, bool overwrite = true)
        {
            if (overwrite || !DoesShaftEntityExist(se.ShaftId)) shafts[se.ShaftId] = se;
        }
        protected PipeEntity GetPipeEntity(int id)
        {
            if (DoesPipeEntityExist(id)) return pipes[id];
            else return null;
        }
        protected ShaftEntity GetShaftEntity(int id)
        {
            if (DoesShaftEntityExist(id)) return shafts[id];
            else return null;
        }

        protected void RemovePipeEntity(int id)
            { if (pipes.ContainsKey(id)) pipes.Remove(id); }
        protected void RemoveShaftEntity(int id)
            { if (shafts.ContainsKey(id)) shafts.Remove(id);}

        /// <summary>
        /// Saves the entities of the given elements to the store, so it must run after drawing has
        /// created them. Anything that is not a Pipe is treated as a shaft.
        /// </summary>
        private void RefreshNod(IEnumerable<SewageElement> elements, bool deleteOthers = false)
        {
            var pes = new List<PipeEntity>();
            var ses = new List<ShaftEntity>();

            foreach (var item in elements)
            {
                if (item is Pipe) pes.Add(GetPipeEntity(item.Id));
                else ses.Add(GetShaftEntity(item.Id));
            }

            // With deleteOthers, held entities not among the elements are deleted from the store
            // before the saves. The lists are built first, so the deletes work on fixed sets.
            if (deleteOthers)
            {
                var ids = new HashSet<int>(pes.Select(x => x.PipeId));
                var toDelete = PipeEntities.Where(x => !ids.Contains(x.PipeId)).ToList();
                ids = new HashSet<int>(ses.Select(x => x.ShaftId));
                var toDelete2 = ShaftEntities.Where(x => !ids.Contains(x.ShaftId)).ToList();
                nodManager.DeletePipes(toDelete.ToArray());
                nodManager.DeleteShafts(toDelete2.ToArray());
            }

            nodManager.SavePipes(pes);
            nodManager.SaveShafts(ses);
        }

        private void CheckDeleted([CallerMemberName] string name = null)
        {
            if (IsDeleted) throw new MyExceptions.NotSupportedException("Layout has been deleted!",null);
        }

        /// <summary>
        /// Drawing comes before saving because RefreshNod looks up the entities that
        /// DrawElementInternal creates.
        /// </summary>
        public void DrawElements(IEnumerable<SewageElement> elements)
        {
            CheckDeleted();
            DrawElementInternal(elements);
            RefreshNod(elements);
        }

        /// <summary>
        /// Runs the subclass draw and the store refresh with deletion, then drops from the maps
        /// each entity whose id is not among the elements of its own kind. Example: with pipes 1
        /// and 2 held and only pipe 1 passed, pipe 2 is erased from the drawing, deleted from the
        /// store and then removed here.
        /// </summary>
        public void DrawElementsWithDelete(IEnumerable<SewageElement> elements)
        {
            CheckDeleted();
            DrawElementInternal(elements, true);
            RefreshNod(elements, true);
            var pipes = new HashSet<int>(elements.Where(x => x is Pipe).Select(x => x.Id));
            var shafts = new HashSet<int>(elements.Where(x => x is Shaft).Select(x => x.Id));
            // ToList copies the ids before removal, because removing from a Dictionary while
            // enumerating its Values throws.
            var toRemove1 = PipeEntities.Where(x => !pipes.Contains(x.PipeId)).Select(x => x.PipeId).ToList();
            var toRemove2 = ShaftEntities.Where(x => !shafts.Contains(x.ShaftId)).Select(x => x.ShaftId).ToList();
            foreach (var item in toRemove1) RemovePipeEntity(item);
            foreach (var item in toRemove2) RemoveShaftEntity(item);
                }

        /// <summary>
        /// Compares the current settings with oldSettings and redoes only the aspects that changed,
        /// then saves the elements to the store.
        /// </summary>
        public void UpdateDrawingSettings(ILayoutSettings oldSettings, IEnumerable<SewageElement> elements)
        {
            CheckDeleted();
            if (Helper.Settings.PipeDraw != oldSettings.PipeDraw)
            {
                UpdatePipeDrawMode(oldSettings.PipeDraw, elements.Where(x => x is Pipe).Select(x => (Pipe)x));
            }

            if(Helper.Settings.DrawSingleLine != oldSettings.DrawSingleLine)
            {
                // DrawSingleLine was off before and is on now, so the line is created; the
                // opposite change deletes it.
                if (!oldSettings.DrawSingleLine)
                {
                    CreateSinglePipeLine();
                }
                else
                {
                    DeleteSinglePipeLine();
                }
            }

            RefreshNod(elements);
        }

        /// <summary>
        /// Each held id is looked up in the network, pipes through GetPipeAny and shafts through
        /// GetShaft, and the entity recolours itself from that element.
        /// </summary>
        public void RefreshColors(ISewageNetwork network)
        {
            foreach (var id in AllPipesId)
            {
                var pipeEntity = GetPipeEntity(id);
                var pipe = network.GetPipeAny(id);
                pipeEntity.RefreshColors(pipe);                
            }

            foreach (var id in AllShaftsId)
            {
                var shaftEntity = GetShaftEntity(id);
                var shaft = network.GetShaft(id);
                shaftEntity.RefreshColors(shaft);
            }
        }

        public void DeleteElements(IEnumerable<SewageElement> elements)
        {
            CheckDeleted();
            // Both lookups run for every element, so an id held as both a pipe and a shaft has
            // both removed. The arrays fix the sets before the maps change.
            var pipesEntities = elements.Select(x => GetPipeEntity(x.Id)).Where(x => x != null).ToArray();
            var shaftsEntities = elements.Select(x => GetShaftEntity(x.Id)).Where(x => x != null).ToArray();
            // The steps run in order: erase from the drawing, delete from the store while the
            // entities are still at hand, drop from the maps, then run the subclass hook.
            foreach(var pe in pipesEntities) pe.DeleteFromDrawing();
            foreach(var se in shaftsEntities) se.DeleteFromDrawing();
            nodManager.DeletePipes(pipesEntities);
            nodManager.DeleteShafts(shaftsEntities);
            foreach(var pe in pipesEntities) RemovePipeEntity(pe.PipeId);
            foreach(var se in shaftsEntities) RemoveShaftEntity(se.ShaftId);
            DeleteEntitiesInternal(elements);
        }

        /// <summary>
        /// Marks the layout deleted first, so guarded calls throw from here on. It then deletes the
        /// store, removes the sub-dictionary from the layout dictionary, runs the subclass hook,
        /// erases every entity from the drawing and finally drops both maps.
        /// </summary>
        public void DeleteLayout()
        {            
            IsDeleted = true;
            nodManager.DeleteLayout();
            using(var trans = Helper.Doc.StartTransaction())
            {
                var mainDict = trans.GetObjectWrite<DBDictionary>(Helper.LayoutDBDictionaryId, false);
                mainDict.Remove(currentLayoutDictionaryId);
                trans.Commit();
            }
            DeleteLayoutInternal();

            foreach (var pes in pipes) pes.Value.DeleteFromDrawing();
            foreach (var ses in shafts) ses.Value.DeleteFromDrawing();
            // The layer goes after its entities, as a layer still in use is kept.
            Helper.DeleteLayer();
            pipes = null;
            shafts = null;
        }



    }
}
