/*
 * Keeps one label object per network element id in six dictionaries, one for each label kind, and
 * uses them to draw, refresh, delete or prune labels in the CAD document. Draw walks every network
 * element and checks the flags from the settings given to UpdateSettings: where a label kind is
 * enabled it creates or updates the label, and where it is disabled it deletes it. Update only
 * refreshes labels already tracked for the given elements. Each pass runs inside one document
 * transaction, then updateData tags the label entities with the network and element ids, and all
 * blocks are refreshed. AssignExisting seeds the dictionaries from labels found earlier, and Clean
 * or Delete drop labels whose elements left the network or were chosen.
 */
using BlocksAttributes;
using CadPlugin.Inventories.Colors;
using KSopt.Exceptions;
using BrameFen.CADModels.Labels;
using BrameFen.CADModels.Layouts;
using BrameFen.Isybau;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using SharedUtilities.GlobalDependencyInjection;
using SewageUtilities;
using SewageUtilities.PipeLabels;
using SewageUtilities.PipeLabels.LabelPositions;
using SewageUtilities.Pipes;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;

namespace BrameFen.CADModels.Labels
{
    /// <summary>
    /// Выполняет создание и обновление надписей для блоков: труб и колодцев
    /// </summary>
    public class LabelManager
    {
        /// <summary>
        /// Set only by UpdateSettings; UpdateLayout, Draw and Update all read it, so it must be
        /// assigned before any of them runs.
        /// </summary>
        private DrawingSettings settings;
        /// <summary>
        /// Label maps keyed by network element id. A present key means a label is tracked for that
        /// element, and removing a key is always paired with deleting that label's entities in the
        /// same transaction.
        /// </summary>
        private Dictionary<int, PipeLabel> pipes = new Dictionary<int, PipeLabel>();
        private Dictionary<int, ConnectionPipeLabel> connPipes = new Dictionary<int, ConnectionPipeLabel>();
        private Dictionary<int, ConnectionPipeAPLabel> connAPPipes = new Dictionary<int, ConnectionPipeAPLabel>();
        private Dictionary<int, ConnectionPipeStationLabel> connStationPipes = new Dictionary<int, ConnectionPipeStationLabel>();
        private Dictionary<int, ShaftLabel> shafts = new Dictionary<int, ShaftLabel>();
        private Dictionary<int, ConnectionShaftStartLabel> connStartShaft = new Dictionary<int, ConnectionShaftStartLabel>();
        /// <summary>
        /// True only after UpdateLayout has seen the 2D layout mode; it is passed to every label so
        /// that the label is placed for a 2D or a 3D layout.
        /// </summary>
        private bool drawIn2d = false;

        public ISewageNetwork Network { get; }
        public Bricscad.ApplicationServices.Document Document { get; }
        /// <summary>
        /// Layer that every created or updated label entity is moved to.
        /// </summary>
        public string LayerName { get; }
        public IEnumerable<PipeLabel> PipeLabels => pipes.Values;
        public IEnumerable<ShaftLabel> ShaftLabels => shafts.Values;
        public IEnumerable<ConnectionPipeLabel> ConnectionPipeLabels => connPipes.Values;
        public IEnumerable<ConnectionPipeAPLabel> ConnectionPipeAPLabels => connAPPipes.Values;
        public IEnumerable<ConnectionShaftStartLabel> ConnectionStartShaftLabel => connStartShaft.Values;
        public IEnumerable<ConnectionPipeStationLabel> ConnectionPipeStationLabels => connStationPipes.Values;

        public KHNeuBlocksLabels KhNeuBlocks { get; }
        /// <summary>
        /// Resolved from the global container in the constructor; updateData uses it to attach
        /// network data to label entities.
        /// </summary>
        private EntityDataManager dataMgr { get; }

        /// <summary>
        /// Starts with no tracked labels. Settings stay unset until UpdateSettings is called.
        /// </summary>
        public LabelManager(ISewageNetwork network, Bricscad.ApplicationServices.Document document, string networkLayer)
        {
            Network = network;
            Document = document;
            LayerName = networkLayer;
            dataMgr = GlobalDI.Get<EntityDataManager>();
            KhNeuBlocks = new KHNeuBlocksLabels();
        }

        public void UpdateSettings(DrawingSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Seeds each category from labels found in the drawing. A category is taken only while it
        /// is still empty; otherwise a SewageNetworkException is thrown, and categories handled
        /// before the failing one stay filled. Null arguments leave their category untouched.
        /// Within one input, the indexer keeps the last label for a repeated id.
        /// </summary>
        public void AssignExisting(IEnumerable<PipeLabel> pipes = null,
            IEnumerable<ShaftLabel> shafts = null,
            IEnumerable<ConnectionPipeLabel> connPipes = null,
            IEnumerable<ConnectionPipeAPLabel> connAPPipes = null,
            IEnumerable<ConnectionPipeStationLabel> connStationPipes = null,
            IEnumerable<ConnectionShaftStartLabel> connStartShafts = null)
        {
            if (pipes != null)
            {
                if (this.pipes.Any()) throw new SewageNetworkException("Overwriting pipe labels");
                foreach (var pipe in pipes)
                    this.pipes[pipe.Id] = pipe;
            }
            if (shafts != null)
            {
                if (this.shafts.Any()) throw new SewageNetworkException("Overwriting shaft labels");
                foreach (var shaft in shafts)
                    this.shafts[shaft.Id] = shaft;
            }
            if (connPipes != null)
            {
                if (this.connPipes.Any()) throw new SewageNetworkException("Overwriting conn pipe labels");
                foreach (var connPipe in connPipes)
                    this.connPipes[connPipe.Id] = connPipe;
            }
            if (connAPPipes != null)
            {
                if (this.connAPPipes.Any()) throw new SewageNetworkException("Overwriting conn AP pipe labels");
                foreach (var connAPPipe in connAPPipes)
                    this.connAPPipes[connAPPipe.Id] = connAPPipe;
            }
            if (connStationPipes != null)
            {
                if (this.connStationPipes.Any()) throw new SewageNetworkException("Overwriting conn station labels");
                foreach (var connPipe in connStationPipes)
                    this.connStationPipes[connPipe.Id] = connPipe;
            }
            if (connStartShafts != null)
            {
                if (connStartShaft.Any()) throw new SewageNetworkException("Overwriting conn start shaft labels");
                foreach (var shaft in connStartShafts)
                    connStartShaft[shaft.Id] = shaft;
            }
        }

        /// <summary>
        /// Reads the layout mode from settings. Labels pick up the new 2D flag only when Draw or
        /// Update next redraws them.
        /// </summary>
        public void UpdateLayout()
        {
            var layouts = settings.LayoutDraw;
            drawIn2d = layouts == LayoutModes.Layout2d;
        }

        /// <summary>
        /// Рисует надписи на элементах сети
        /// </summary>
        public void Draw()
        {
            // Each flag decides whether its label kind is created or updated in this pass (true)
            // or deleted (false).
            var drawPipes = settings.DrawPipeLabel;
            var drawShafts = settings.DrawShaftLabel;
            var drawConnectionPipes = settings.DrawConnectionPipeLabel;
            var drawConnectionAP = settings.DrawConnectionAPLabel;
            var drawStationPipe = settings.DrawConnectionStationLabel;
            var drawKSNeuBlocks = settings.DrawKSNeuBlocks;
            var drawConnStartShafts = settings.DrawConnStartShaftBlocks;

            var labelScale = settings.LabelScale;
            var labelConnectionScale = settings.LabelConnectionScale;

            var elements = Network.GetAllElements();
            // Pipe labels whose id no longer resolves to a pipe in the network are captured before
            // the transaction and deleted after the main loop. Only the pipe and shaft maps are
            // pruned this way; Clean covers all six. ToList fixes the snapshot so later removals
            // do not change it.
            var notExistingData = pipes.Where(x => Network.GetPipe(x.Key) == null).ToList();
            var notExistingDataShaft = shafts.Where(x => Network.GetShaft(x.Key) == null).ToList();

            using (var tw = Document.StartTransaction())
            {
                // KhNeuBlocks are rebuilt for the whole network when enabled and all removed
                // otherwise.
                if (drawKSNeuBlocks)
                    KhNeuBlocks.Update(tw, LayerName, Network, drawIn2d, settings.AxisSettings);
                else
                    KhNeuBlocks.DeleteAll(tw);

                foreach (var element in elements)
                {
                    // Elements that are neither a Pipe nor a Shaft fall through both branches
                    // untouched.
                    var pipe = element as Pipe;
                    var shaft = element as Shaft;

                    if (pipe != null)
                    {
                        // A connection pipe can carry three labels (connection, AP and station),
                        // each switched by its own flag. The continue at the end keeps it from
                        // also getting a regular pipe label in this method.
                        if (Network.IsConnectionPipe(pipe))
                        {
                            //Добавление надписей на Haltungsleitung
                            if (!drawConnectionPipes)
                            {
                                // For a disabled kind, its label, if tracked, is erased and
                                // forgotten in the same transaction.
                                if (connPipes.ContainsKey(pipe.Id))
                                {
                                    connPipes[pipe.Id].Delete(tw);
                                    connPipes.Remove(pipe.Id);
                                }
                            }
                            else
                            {
                                // A new label object starts empty and CreateOrUpdate fills it with
                                // entities, so the same call serves both a first draw and a
                                // redraw.
                                if (!connPipes.ContainsKey(pipe.Id)) connPipes.Add(pipe.Id, new ConnectionPipeLabel(pipe.Id));

                                var connectionStart = Network.GetConnectionStartShaft(pipe);
                                connPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, connectionStart, drawIn2d, labelConnectionScale);
                            }

                            //Добавление надписей на AP трубах
                            if (!drawConnectionAP)
                            {
                                if (connAPPipes.ContainsKey(pipe.Id))
                                {
                                    connAPPipes[pipe.Id].Delete(tw);
                                    connAPPipes.Remove(pipe.Id);
                                }
                            }
                            else
                            {
                                if (!connAPPipes.ContainsKey(pipe.Id)) connAPPipes.Add(pipe.Id, new ConnectionPipeAPLabel(pipe.Id));

                                var connectionStart = Network.GetConnectionStartShaft(pipe);
                                var connectionPosition = Network.GetConnectionPosition(pipe.Id);
                                // The AP label refers to the pipe that ends this connection or,
                                // when there is none, to the shaft it ends in; both lookups may
                                // yield null.
                                SewageElement nextElement = Network.GetEndPipe(pipe);
                                nextElement = nextElement ?? Network.GetEndShaft(pipe);
                                connAPPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, nextElement, connectionPosition, connectionStart, drawIn2d);
                            }

                            //Добавление надписей на трубах станции
                            if (!drawStationPipe)
                            {
                                if (connStationPipes.ContainsKey(pipe.Id))
                                {
                                    connStationPipes[pipe.Id].Delete(tw);
                                    connStationPipes.Remove(pipe.Id);
                                }
                            }
                            else
                            {
                                // The station entry is added even when the connection has no end
                                // pipe; in that case nothing is drawn for it in this pass.
                                if (!connStationPipes.ContainsKey(pipe.Id)) connStationPipes.Add(pipe.Id, new ConnectionPipeStationLabel(pipe.Id));

                                var nextPipe = Network.GetEndPipe(pipe);
                                var connectionPosition = Network.GetConnectionPosition(pipe.Id);
                                if (nextPipe != null)
                                    connStationPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, nextPipe, connectionPosition, drawIn2d, labelConnectionScale);
                            }

                            continue;
                        }

                        if (!drawPipes)
                        {
                            if (pipes.ContainsKey(pipe.Id))
                            {
                                pipes[pipe.Id].Delete(tw);
                                pipes.Remove(pipe.Id);
                            }
                        }
                        else
                        {
                            if (!pipes.ContainsKey(pipe.Id))
                            {
                                pipes.Add(pipe.Id, new PipeLabel(pipe.Id));
                            }

                            // The neighbours are cast to Shaft, so a neighbour that is not a shaft
                            // becomes null and PipeLabel adds no half-diameter on that side.
                            var previousShaft = Network.GetPrevious(pipe) as Shaft;
                            var nextShaft = Network.GetNext(pipe) as Shaft;
                            pipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, previousShaft, nextShaft, drawIn2d, labelScale);
                        }
                    }

                    if (shaft != null)
                    {
                        // Connection start shafts use the connection-shaft attribute set and their
                        // own label type; all other shafts use the main shaft attributes.
                        var startShaft = shaft as ConnectionStartShaft;

                        if (startShaft != null)
                        {
                            if (!drawConnStartShafts)
                            {
                                if (connStartShaft.ContainsKey(shaft.Id))
                                {
                                    connStartShaft[shaft.Id].Delete(tw);
                                    connStartShaft.Remove(shaft.Id);
                                }
                            }
                            else
                            {
                                if (!connStartShaft.ContainsKey(shaft.Id))
                                {
                                    connStartShaft.Add(shaft.Id, new ConnectionShaftStartLabel(shaft.Id));
                                }

                                // The block colour comes from the drainage type of a pipe attached
                                // to the shaft; see GetEntwaesserungsart.
                                var entwaesserungsart = GetEntwaesserungsart(Network, startShaft);

                                connStartShaft[shaft.Id].CreateOrUpdate(tw, LayerName, startShaft, Network, settings.ConnectionShaftAttributes, entwaesserungsart, drawIn2d);
                            }
                        }
                        else
                        {
                            if (!drawShafts)
                            {
                                if (shafts.ContainsKey(shaft.Id))
                                {
                                    shafts[shaft.Id].Delete(tw);
                                    shafts.Remove(shaft.Id);
                                }
                            }
                            else
                            {
                                if (!shafts.ContainsKey(shaft.Id))
                                {
                                    shafts.Add(shaft.Id, new ShaftLabel(shaft.Id));
                                }

                                var input = GetEntwaesserungsart(Network, shaft);

                                shafts[shaft.Id].CreateOrUpdate(tw, LayerName, shaft, Network, settings.MainShaftAttributes, input, drawIn2d);
                            }
                        }
                    }
                }

                // Deleting after the loop keeps the dictionaries unchanged while the elements are
                // processed.
                foreach (var label in notExistingData)
                {
                    label.Value.Delete(tw);
                    pipes.Remove(label.Key);
                }

                foreach (var label in notExistingDataShaft)
                {
                    label.Value.Delete(tw);
                    shafts.Remove(label.Key);
                }

                // Commit happens before updateData, which opens its own transaction to stamp the
                // label entities, and before the block refresh.
                tw.Commit();
            }
            updateData();
            BlockCommands.AllBlocksRefresh(Document, Document.Database, Document.Editor);
        }

        /// <summary>
        /// Maps the drainage type of one pipe at the shaft to a colour via its Isybau string. A
        /// plain shaft takes its next pipe, or the previous one when the next element is not a
        /// pipe. A connection start shaft takes its output pipe. When no pipe is found,
        /// PipeWaterType.Neutral is used, so the colour is looked up for the neutral type instead
        /// of failing.
        /// </summary>
        private static Teigha.Colors.Color GetEntwaesserungsart(ISewageNetwork network, Shaft shaft)
        {
            string entwString  = null;
            var startShaft = shaft as ConnectionStartShaft;
            //Определения цвета блока в соответствии с назначением
            if (startShaft == null)
            {
                //Берем трубу со стороны +
                var pipe = network.GetNext(shaft) as Pipe;
                pipe ??= network.GetPrevious(shaft) as Pipe;
                
                entwString = EntwaesserungConverter.ToIsybauString(pipe?.Entwaesserungsart ?? PipeWaterType.Neutral);
            }
            else
            {
                //Для узлов беру выходную трубу
                var outputPipe = network.GetOutputPipe(startShaft);

                entwString = EntwaesserungConverter.ToIsybauString(outputPipe?.Entwaesserungsart ?? PipeWaterType.Neutral);
            }

            var exitcolor = ColorAssociations.GetEntwaesserungColor(entwString);

            return exitcolor;
        }

        /// <summary>
        /// Обновляет выбранные надписи
        /// </summary>
        /// <param name="elements">Элементы для обновления</param>
        public void Update(IEnumerable<SewageElement> elements)
        {
            // Unlike Draw, this refreshes only labels already in the dictionaries. Nothing is
            // created, and disabled label kinds are not removed here, except KhNeuBlocks, which
            // are deleted wholly when switched off. A connection pipe is not skipped, so it also
            // refreshes a regular pipe label if one is tracked under its id.
            var labelScale = settings.LabelScale;
            var labelConnectionScale = settings.LabelConnectionScale;
            var drawKSNeuBlocks = settings.DrawKSNeuBlocks;

            using (var tw = Document.StartTransaction())
            {
                // The shafts among the given elements are handed to KhNeuBlocks.Update.
                if (drawKSNeuBlocks)
                    KhNeuBlocks.Update(tw, LayerName, Network, drawIn2d, settings.AxisSettings, elements.Where(x => x is Shaft).Cast<Shaft>());
                else
                    KhNeuBlocks.DeleteAll(tw);

                foreach (var element in elements)
                {
                    var pipe = element as Pipe;
                    var shaft = element as Shaft;

                    if (pipe != null)
                    {
                        if (Network.IsConnectionPipe(pipe))
                        {
                            //Обновление надписей на Haltungsleitung
                            if (connPipes.ContainsKey(pipe.Id))
                            {
                                var connectionStart = Network.GetConnectionStartShaft(pipe);
                                connPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, connectionStart, drawIn2d, labelConnectionScale);
                            }

                            //Обновление надписей на AP трубах
                            if (connAPPipes.ContainsKey(pipe.Id))
                            {
                                var connectionStart = Network.GetConnectionStartShaft(pipe);
                                var connectionPosition = Network.GetConnectionPosition(pipe.Id);
                                SewageElement nextElement = Network.GetEndPipe(pipe);
                                nextElement = nextElement ?? Network.GetEndShaft(pipe);
                                connAPPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, nextElement, connectionPosition, connectionStart, drawIn2d);
                            }

                            //Обновление надписей на труббах станции
                            if (connStationPipes.ContainsKey(pipe.Id))
                            {
                                var nextPipe = Network.GetEndPipe(pipe);
                                var connectionPosition = Network.GetConnectionPosition(pipe.Id);
                                if (nextPipe != null)
                                    connStationPipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, nextPipe, connectionPosition, drawIn2d, labelConnectionScale);
                            }
                        }

                        if (pipes.ContainsKey(pipe.Id))
                        {
                            var previousShaft = Network.GetPrevious(pipe) as Shaft;
                            var nextShaft = Network.GetNext(pipe) as Shaft;
                            pipes[pipe.Id].CreateOrUpdate(tw, LayerName, pipe, previousShaft, nextShaft, drawIn2d, labelScale);
                        }
                    }

                    if (shaft != null)
                    {
                        // Colour used for plain shafts; the start-shaft branch computes its own.
                        var entwaesserungsart = GetEntwaesserungsart(Network, shaft);
                        var startShaft = shaft as ConnectionStartShaft;

                        if (startShaft != null)
                        {

                            //Обновление надписей на узлах
                            if (connStartShaft.ContainsKey(shaft.Id))
                            {
                                var entwaesserungArt = GetEntwaesserungsart(Network, startShaft);

                                connStartShaft[shaft.Id].CreateOrUpdate(tw, LayerName, startShaft, Network, settings.ConnectionShaftAttributes, entwaesserungArt, drawIn2d);
                            }
                        }
                        else
                        {
                            //Обновление надписей на шахтах
                            if (shafts.ContainsKey(shaft.Id))
                            {
                                shafts[shaft.Id].CreateOrUpdate(tw, LayerName, shaft, Network, settings.MainShaftAttributes, entwaesserungsart, drawIn2d);
                            }
                        }
                    }
                }

                tw.Commit();
            }
            // Only the given elements' ids are re-tagged with network data.
            updateData(elements);
            BlockCommands.AllBlocksRefresh(Document, Document.Database, Document.Editor);
        }

        /// <summary>
        /// Удаляет выбранные надписи
        /// </summary>
        /// <param name="elements">Элементы для удаления надписей</param>
        public void Delete(IEnumerable<SewageElement> elements = null)
        {
            // Without an argument, every network element is visited. Labels whose id is no longer
            // in the network are not reached here; Clean handles those.
            IEnumerable<SewageElement> sewageElements = elements ?? Network.GetAllElements();

            using (var tw = Document.StartTransaction())
            {
                foreach (var element in sewageElements)
                {
                    var id = element.Id;

                    // This is an else-if, so an id found among pipe labels skips the shaft map.
                    // The four connection maps are checked regardless.
                    if (pipes.ContainsKey(id))
                    {
                        pipes[id].Delete(tw);
                        pipes.Remove(id);
                    }
                    else if (shafts.ContainsKey(id))
                    {
                        shafts[id].Delete(tw);
                        shafts.Remove(id);
                    }

                    if (connPipes.ContainsKey(id))
                    {
                        connPipes[id].Delete(tw);
                        connPipes.Remove(id);
                    }

                    if (connStationPipes.ContainsKey(id))
                    {
                        connStationPipes[id].Delete(tw);
                        connStationPipes.Remove(id);
                    }

                    if (connAPPipes.ContainsKey(id))
                    {
                        connAPPipes[id].Delete(tw);
                        connAPPipes.Remove(id);
                    }

                    if (connStartShaft.ContainsKey(id))
                    {
                        connStartShaft[id].Delete(tw);
                        connStartShaft.Remove(id);
                    }
                }

                tw.Commit();
            }
        }

        /// <summary>
        /// Очищает конвертированный сеть от отсутствующих в ней данных
        /// </summary>
        /// <param name="elements">Элементы для обновления</param>
        public void Clean(IEnumerable<SewageElement> elements)
        {
            // Ids of the elements to keep. Every tracked label whose id is missing from this set
            // is deleted, so an empty sequence removes all labels.
            var exist = new HashSet<int>(elements.Select(x => x.Id));

            using (var tw = Document.StartTransaction())
            {
                Clean(pipes, exist, x => x.Delete(tw));
                Clean(connPipes, exist, x => x.Delete(tw));
                Clean(connStationPipes, exist, x => x.Delete(tw));
                Clean(connAPPipes, exist, x => x.Delete(tw));
                Clean(shafts, exist, x => x.Delete(tw));
                Clean(connStartShaft, exist, x => x.Delete(tw));

                tw.Commit();
            }
        }

        /// <summary>
        /// Удаляет надписи элементов, которых нет в сети, и забывает их
        /// </summary>
        private static void Clean<T>(Dictionary<int, T> labels, HashSet<int> exist, System.Action<T> delete)
        {
            // ToList copies the matching pairs first, so removing keys while looping does not
            // break the enumeration.
            foreach (var label in labels.Where(x => !exist.Contains(x.Key)).ToList())
            {
                delete(label.Value);
                labels.Remove(label.Key);
            }
        }

        /// <summary>
        /// Обновляет данные сети для элементов
        /// </summary>
        private void updateData(IEnumerable<SewageElement> elements = null)
        {
            // With no elements, ids are gathered from all six maps and may repeat when one element
            // has several labels; with elements given, only their ids are used.
            var ids = new List<int>();

            if (elements == null)
            {
                ids.AddRange(pipes.Keys);
                ids.AddRange(connPipes.Keys);
                ids.AddRange(connAPPipes.Keys);
                ids.AddRange(connStationPipes.Keys);
                ids.AddRange(shafts.Keys);
                ids.AddRange(connStartShaft.Keys);
            }
            else ids.AddRange(elements.Select(x => x.Id));

            // One data object is created with -1 as its initial element id and reused; ElementId
            // is overwritten for each id before saving.
            var data = new NetworkEntityData(Network.Id, -1);

            using (var tw = Document.StartTransaction(true))
            {
                foreach (var id in ids)
                {
                    data.ElementId = id;
                    // Only pipe and shaft labels receive the data; ids that exist only in the
                    // connection maps pass through without effect.
                    if (pipes.ContainsKey(id))
                    {
                        var label = pipes[id];
                        var lids = label.GetAllIds();
                        foreach (var lid in lids)
                        {
                            // Each entity of the label is opened for writing and stamped with the
                            // network id and the current element id.
                            var ent = tw.GetObjectWrite<Entity>(lid);
                            dataMgr.SaveData(tw, ent, data);
                        }
                    }

                    if (shafts.ContainsKey(id))
                    {
                        var label = shafts[id];
                        var lids = label.GetAllIds();
                        foreach (var lid in lids)
                        {
                            var ent = tw.GetObjectWrite<Entity>(lid);
                            dataMgr.SaveData(tw, ent, data);
                        }
                    }
                }
            }
        }
    }
}
