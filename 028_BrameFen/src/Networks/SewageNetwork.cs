/*
 * Holds a sewage network made of a main path and side pipes. The main path is a chain of shafts
 * and pipes, linked through ShaftItem and PipeItem wrappers that start at NetworkStartShaft.
 * Connection pipes attach to main pipes and input pipes attach to main shafts, and each side pipe
 * has its own start shaft. Every wrapper is registered in one SewageElementIndex keyed by element
 * id, and lookups go from id to item to linked items to element. Queries walk the OutputPipe and
 * EndShaft links from the start shaft. Edits register new items in the index and then set both
 * sides of each link themselves, while deletions go through DeleteNetworkItem, which removes index
 * entries but leaves links to be rewired by the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

using Isybau2015;
using KSopt.Exceptions;
using BrameFen.CADModels;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using MyExceptions;
using MyLog;
using MyUtilities.Geometry;

namespace BrameFen.Networks {
    /// <summary>
    /// Public elements are resolved through their wrapper items in index; an element the index does
    /// not hold is treated as not part of the network and most queries return null for it.
    /// </summary>
    public class SewageNetwork : ISewageNetwork {
        #region props
        public int Id { get; set; }

        /// <summary>
        /// Null while the network has no main path.
        /// </summary>
        public Shaft StartShaft => NetworkStartShaft?.Shaft;

        public string Name { get; set; } = "Default Name";

        /// <summary>
        /// Not stored on the network; reads and writes go straight to the index's
        /// AssignDefaultNamesOnAdd.
        /// </summary>
        public bool AssignNameOnElementAdd {
            get => index.AssignDefaultNamesOnAdd;
            set => index.AssignDefaultNamesOnAdd = value;
        }

        int ISewageNetwork.Id => Id;
        /// <summary>
        /// Head of the main path; every main path walk starts here and follows OutputPipe then
        /// EndShaft. Null for an empty network, and reassigned when a pair is inserted before it or
        /// when upstream parts are deleted.
        /// </summary>
        private ShaftItem NetworkStartShaft { get; set; }
        /// <summary>
        /// Single registry of every wrapper item, main or side. Topology lives in the link fields
        /// on the items; the index only finds items by id, so removing an item here does not unlink
        /// its neighbours.
        /// </summary>
        private SewageElementIndex index { get; } = new SewageElementIndex();
        #endregion

        #region ctor

        public SewageNetwork() {

        }
        #endregion
        #region query

        #region get
        /// <summary>
        /// Returns null when the id has no PipeItem in the index; GetPipeAny also checks connection
        /// items.
        /// </summary>
        public virtual Pipe GetPipe(int id) =>
        index.GetElement<PipeItem>(id)?.Pipe;

        public virtual Shaft GetShaft(int id) =>
        index.GetElement<ShaftItem>(id)?.Shaft;

        /// <param name="id">Id pipe-a (glavnog ili prikljucnog)</param>
        /// <returns>Duzina cevi, sa prilaznim uzvodnim i nizvodnim duzinama DMP i SMP) - KORISTI SE U SHEMAMA</returns>
        public double GetPipeDmpLength2d(int id) {
            // For a main pipe the result is its 2D length plus the horizontal distances from the
            // start shaft's SMP to the pipe start and from the end shaft's SMP to the pipe end;
            // e.g. length 10 with offsets 0.4 and 0.6 gives 11.
            double len2d = 0;

            var mainPipe = GetPipe(id);
            if (mainPipe is null) {
                // Not a main pipe: fall back to connection and input pipes, and throw when the id
                // matches neither.
                var anyPipe = GetPipeAny(id);
                if (anyPipe is null)
                    throw new MyExceptions.ArgumentException("Pipe id not found (nor main nor connection)", null);
                var startShaft = GetConnectionStartShaft(anyPipe);

                // A side pipe whose start shaft is found returns only its own 2D length.
                if (startShaft is ConnectionStartShaft)
                    return anyPipe.Length2d;
                // add length between smp and pipe start
                len2d += startShaft.CenterSMP.GetVectorTo(anyPipe.Start).GetAs2d().Length;

                // add pipe length
                len2d += anyPipe.Length2d;

                return len2d;
            }

            // za cevi od sah-sah:

            Shaft startSh = GetStartShaft(mainPipe),
                endSh = GetEndShaft(mainPipe);

            // add pipe length
            len2d += mainPipe.Length2d;

            //  add length between SMP and pipe start
            double dmplen = startSh.CenterSMP
                .GetVectorTo(mainPipe.Start)
                .GetAs2d()
                .Length;
            len2d += dmplen;

            // add length between SMP and pipe end
            dmplen = endSh.CenterSMP.GetVectorTo(mainPipe.End).GetAs2d().Length;
            len2d += dmplen;

            return len2d;
        }

        /// <summary>
        /// Returns pipe (main or connection/input pipe) with given Id.
        /// </summary>
        public virtual Pipe GetPipeAny(int id) {

            // Main pipes are checked first, then side items of either kind, to a pipe or to a
            // shaft; null when neither matches.
            var mainPipe = GetPipe(id);
            if (!(mainPipe is null))
                return mainPipe;

            var conn_pipes = index.GetElement<ConnectionPipeItem>(id);

            if (!(conn_pipes is null))
                return conn_pipes.Pipe;

            return null;
        }

        public virtual Shaft GetStartShaft(Pipe pipe) {
            // Main pipes only; reads the current StartShaft link, so it reflects the latest
            // relinking.
            return index.GetElement<PipeItem>(pipe.Id)?.StartShaft.Shaft;
        }

        public virtual ConnectionStartShaft GetConnectionStartShaft(Pipe connectionPipe) {
            // The start shaft is cast to ConnectionStartShaft, so a side item's start shaft must
            // be of that type or the cast throws InvalidCastException; an id without a side item
            // gives null.
            return (ConnectionStartShaft)index.GetElement<ConnectionPipeItem>(connectionPipe.Id)?.StartShaft.Shaft;
        }

        /// <summary>
        /// An input pipe ends in its downstream shaft and a main pipe in its EndShaft; a connection
        /// pipe that joins a main pipe has no end shaft here and yields null.
        /// </summary>
        public virtual Shaft GetEndShaft(Pipe pipe) {
            

            Shaft endShaft = null;
            if (IsConnectionPipe(pipe)) {
                var connItem = index.GetElement<ConnectionPipeItem>(pipe.Id);
                if (connItem is not null && connItem is ConnectionPipeToShaft)
                    endShaft = ((ConnectionPipeToShaft)connItem).DownstreamShaft.Shaft;
            }
            else
                endShaft = index.GetElement<PipeItem>(pipe.Id)?.EndShaft.Shaft;
            return endShaft;
        }

        /// <summary>
        /// Builds [start shaft, pipe] pairs for the side pipes of one main element: connection
        /// pipes of a pipe, ordered by Distance2d, or input pipes of a shaft. If the id also
        /// resolves as a shaft, the shaft's inputs replace the pipe's list. Unknown ids give an
        /// empty list.
        /// </summary>
        public virtual IEnumerable<SewageElement[]> GetNonMainElements(int elementId) {
            var pipe1 = GetPipe(elementId);
            var shaft1 = GetShaft(elementId);
            IEnumerable<Pipe> connectionPipes = null;

            if (pipe1 is not null) {
                connectionPipes = GetConnectionPipes(pipe1);
            }

            if (shaft1 is not null) {
                connectionPipes = GetInputPipes(shaft1);
            }

            List<SewageElement[]> connElements = new();
            if (connectionPipes is not null && connectionPipes.Any()) {
                foreach (var connPipe in connectionPipes) {
                    var connStartShaft = GetConnectionStartShaft(connPipe);
                    connElements.Add(new SewageElement[] { connStartShaft, connPipe });
                }
            }

            return connElements;
        }

        /// <summary>
        /// Only connection pipes that join a main pipe have a downstream pipe; input pipes and main
        /// pipes yield null.
        /// </summary>
        public virtual Pipe GetEndPipe(Pipe connectionPipe) {
            Pipe outputPipe = null;

            if (IsConnectionPipe(connectionPipe)) {
                var connItem = index.GetElement<ConnectionPipeItem>(connectionPipe.Id);
                if (!(connItem is null) && connItem is ConnectionPipeToPipe)
                    outputPipe = ((ConnectionPipeToPipe)connItem).DownstreamPipe.Pipe;
            }

            return outputPipe;
        }

        /// <summary>
        /// True for both kinds of side pipe, those joining a pipe and those joining a shaft.
        /// </summary>
        public virtual bool IsConnectionPipe(Pipe pipe) {
            var res = index.GetElement<ConnectionPipeItem>(pipe.Id);

            return res is not null;
        }

        /// <summary>
        /// True when the id has a PipeItem or a ShaftItem in the index.
        /// </summary>
        public virtual bool IsOnMainPath(int id) {
            return (index.GetElement<PipeItem>(id) is not null)
                  || (index.GetElement<ShaftItem>(id) is not null);
        }

        public virtual bool IsOnMainPath(SewageElement el) {
            return IsOnMainPath(el.Id);
        }
        #endregion


        #region mainPath
        /// <summary>
        /// Lazy walk that yields the start shaft, then each pipe followed by its end shaft, until a
        /// shaft has no OutputPipe; e.g. S1-P1-S2-P2-S3 yields S1, P1, S2, P2, S3. Links are read
        /// during enumeration, so edits made while enumerating change what follows. A non-empty
        /// result always ends on a shaft.
        /// </summary>
        public virtual IEnumerable<SewageElement> GetMainPathElements() {
            if (NetworkStartShaft is null)
                yield break;

            yield return NetworkStartShaft.Shaft;
            for (var pi = NetworkStartShaft.OutputPipe; !(pi is null); pi = pi.EndShaft.OutputPipe) {
                yield return pi.Pipe;
                yield return pi.EndShaft.Shaft;
            }
        }

        /// <summary>
        /// Filters the main path walk and keeps its order, from the start shaft downstream.
        /// </summary>
        public IEnumerable<Pipe> GetMainPathPipes() {
            foreach (var se in GetMainPathElements()) {
                if (se is Pipe p) yield return p;
            }
        }

        public IEnumerable<Shaft> GetMainPathShafts() {
            foreach (var se in GetMainPathElements()) {
                if (se is Shaft s) yield return s;
            }
        }
        #endregion mainPath

        #region allPath

        /// <summary>
        /// Materialized with ToList, so later edits do not change the returned list; the order
        /// comes from the index, not from the path.
        /// </summary>
        public IEnumerable<Pipe> GetAllPipes() {
            return index
                .GetAllElementsOf<PipeItem>()
                .Select(x => x.Pipe)
                .ToList();
        }

        public IEnumerable<Shaft> GetAllShafts() {
            return index
                .GetAllElementsOf<ShaftItem>()
                .Select(x => x.Shaft)
                .ToList();
        }

        /// <summary>
        /// Only side pipes that join a main pipe; GetAllInputPipes returns those that join a shaft.
        /// </summary>
        public IEnumerable<Pipe> GetAllConnectionPipes() {
            return index
                .GetAllElementsOf<ConnectionPipeItem>()
                .Where(x => x is ConnectionPipeToPipe)
                .Select(x => x.Pipe)
                .ToArray();
        }

        public IEnumerable<Pipe> GetAllInputPipes() {
            return index
                .GetAllElementsOf<ConnectionPipeItem>()
                .Where(x => x is ConnectionPipeToShaft)
                .Select(x => x.Pipe)
                .ToArray();
        }

        #endregion allPath

        #region all

        /// <summary>
        /// Order: the main path from the start downstream, then each connection pipe followed by
        /// its start shaft, then each input pipe followed by its start shaft. Side pipes are
        /// gathered during the walk, so each group follows path order. Empty when there is no start
        /// shaft.
        /// </summary>
        public IEnumerable<SewageElement> GetAllElements() {
            List<SewageElement> all = new List<SewageElement>();

            if (NetworkStartShaft is null)
                return all;

            all.Add(NetworkStartShaft.Shaft);
            List<Pipe> connectionCollector = new();
            List<Pipe> inputCollector = new();
            // The start shaft's inputs are gathered before the loop because the loop only visits
            // end shafts.
            inputCollector.AddRange(GetInputPipes(NetworkStartShaft.Shaft));
            for (var pi = NetworkStartShaft.OutputPipe;
                pi is not null;
                pi = pi.EndShaft.OutputPipe) {
                all.Add(pi.Pipe);
                connectionCollector.AddRange(GetConnectionPipes(pi).Select(x => x.Pipe));
                all.Add(pi.EndShaft.Shaft);
                inputCollector.AddRange(GetInputPipes(pi.EndShaft.Shaft));
            }


            foreach (var pipe in connectionCollector) {
                all.Add(pipe);
                Shaft startShaft = GetConnectionStartShaft(pipe);
                all.Add(startShaft);
            }
            foreach (var pipe in inputCollector) {
                all.Add(pipe);
                Shaft startShaft = GetConnectionStartShaft(pipe);
                all.Add(startShaft);
            }

            return all;
        }
        #endregion all

        #region connections & inputs
        /// <summary>
        /// Item-level helper for GetAllElements; unlike the public overload it keeps the stored
        /// order and yields nothing for a null item.
        /// </summary>
        private IEnumerable<ConnectionPipeItem> GetConnectionPipes(PipeItem pi) {
            if (pi is null) yield break;
            foreach (var cp in pi.ConnectionPipes)
                yield return cp;
        }
        /// <summary>
        /// Ordered by Distance2d ascending; a pipe without a PipeItem gives an empty list.
        /// </summary>
        public IEnumerable<Pipe> GetConnectionPipes(Pipe pipe) {
            var pri = index.GetElement<PipeItem>(pipe.Id);
            if (pri is null) return new List<Pipe>();
            var res = pri.ConnectionPipes
                .OrderBy(x => x.Connection.Distance2d)
                .Select(x => x.Pipe)
                .Cast<Pipe>()
                .ToList();
            return res;
        }

        private IEnumerable<ConnectionPipeItem> GetInputConnectionPipes(ShaftItem si) {
            if (si is null) yield break;
            foreach (var se in si.InputConnectionPipes) {
                yield return se;
            }
        }
        /// <summary>
        /// Lazy; yields nothing when the shaft is not indexed, otherwise the side inputs in the
        /// order stored on the shaft item.
        /// </summary>
        public IEnumerable<Pipe> GetInputPipes(Shaft s) {
            var shaft = index.GetElement<ShaftItem>(s.Id);
            if (shaft is null) yield break;
            foreach (var se in GetInputConnectionPipes(shaft))
                yield return se.Pipe;
        }

        /// <summary>
        /// The main path pipe entering the shaft, not a side input; null for the start shaft or an
        /// unindexed shaft.
        /// </summary>
        public Pipe GetInputPipe(Shaft s) {
            var shaft = index.GetElement<ShaftItem>(s.Id);

            return shaft?.InputPipe?.Pipe;
            
        }
        #endregion
        /// <summary>
        /// The main path pipe leaving the shaft; null for the end shaft or an unindexed shaft.
        /// </summary>
        public virtual Pipe GetOutputPipe(Shaft shaft) {
            var shaftItem = index.GetElement<ShaftItem>(shaft.Id);
            if (shaftItem is null)
                return null;

            return shaftItem?.OutputPipe?.Pipe;
        }

        /// <summary>
        /// Linear scan over all side items for the first whose start shaft id matches, so the cost
        /// grows with the number of side pipes.
        /// </summary>
        public virtual Pipe GetOutputPipe(ConnectionStartShaft shaft) {
            
            var allConPipes = index.GetAllElementsOf<ConnectionPipeItem>();
            var cip = allConPipes.FirstOrDefault(x => x.StartShaft.Id == shaft.Id);

            return cip?.Pipe;
        }

        /// <summary>
        /// One step upstream on the main path: a shaft gives its input pipe and a pipe gives its
        /// start shaft. Any other element, or one without a main item, gives null.
        /// </summary>
        public SewageElement GetPrevious(SewageElement el) {
            var s = el as Shaft;
            var p = el as Pipe;
            SewageElement prev = null;

            switch (s) {
                case not null:
                    var si = index.GetElement<ShaftItem>(el.Id);

                    prev = si?.InputPipe?.Pipe;
                    break;
                case null when p is not null: {
                        var pi = index.GetElement<PipeItem>(el.Id);
                        prev = pi?.StartShaft.Shaft;
                        break;
                    }
            }

            return prev;
        }

        /// <summary>
        /// Downstream counterpart of GetPrevious: a shaft gives its output pipe and a pipe gives
        /// its end shaft.
        /// </summary>
        public SewageElement GetNext(SewageElement el) {
            var s = el as Shaft;
            var p = el as Pipe;

            if (s is not null) {
                var si = index.GetElement<ShaftItem>(el.Id);
                return si?.OutputPipe?.Pipe;
            }

            if (p is not null) {
                var pi = index.GetElement<PipeItem>(el.Id);
                return pi?.EndShaft.Shaft;
            }

            return null;
        }

        #endregion query

        #region mod
        #region main_path_generic
        /// <summary>
        /// Sets the start shaft only when none exists and registers it in the index. If a start
        /// shaft already exists nothing changes, and the result says whether s is already indexed
        /// as a shaft with its id; on an empty network the result is always true.
        /// </summary>
        public bool TrySetStartShaft(Shaft s, bool assignId) {
            bool res = true;
            if (!(StartShaft is null))
                res = index.GetElement<ShaftItem>(s.Id)?.Shaft.Id == s.Id;
            else {
                NetworkStartShaft = new(s);
                index.Add(NetworkStartShaft, assignId);
            }

            return res;
        }

        public bool IsInNetwork(int id) {
            return index.ElementExists(id);
        }

        /// <summary>
        /// A shaft counts as the start when it has no main input pipe. Throws when the shaft is not
        /// indexed, unlike most queries here, which return null.
        /// </summary>
        public bool IsStartShaft(Shaft shaft) {
            var si = index.GetElement<ShaftItem>(shaft.Id);
            if (si is null) {
                MyTraceSource.Error($"Shaft doesn't exist: {shaft.Id}");
                throw new MyExceptions.NullReferenceException($"Shaft doesn't exist! {shaft.Id}", null);
            }

            return si.InputPipe is null;
        }

        /// <summary>
        /// A shaft counts as the end when it has no main output pipe; it throws for unindexed
        /// shafts, as IsStartShaft does.
        /// </summary>
        public bool IsEndShaft(Shaft shaft) {
            var si = index.GetElement<ShaftItem>(shaft.Id);
            if (si is null) {
                MyTraceSource.Error($"Shaft doesn't exist in the network: {shaft.Id}");
                throw new MyExceptions.NullReferenceException($"Shaft doesn't exist in the network! {shaft.Id}", null);
            }

            return si.OutputPipe is null;
        }
        #endregion main_path_generic

        #region IntoMainPath
        /// <summary>
        /// Insert main path element (pipe-shaft) in main path before given pipe and after it's starting shaft.
        /// </summary>
        /// <param name="startPipe"></param>
        /// <param name="elements"></param>
        /// <exception cref="SewageNetworkException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        public virtual void Insert(Pipe startPipe,
            params Tuple<Shaft, Pipe>[] elements) {
            // Splices the shaft and pipe pairs in after startPipe; e.g. S1-P1-S2 with Insert(P1,
            // (Sa, Pa), (Sb, Pb)) becomes S1-P1-Sa-Pa-Sb-Pb-S2.
            if (startPipe is null || elements.Length == 0)
                throw new SewageNetworkException("Insert into main path problem.");

            var pi = index.GetElement<PipeItem>(startPipe.Id);
            // The old end shaft is captured before relinking because the first iteration
            // overwrites lastPipeItem.EndShaft.
            var perq = index.GetElement<ShaftItem>(pi.EndShaft.Shaft.Id);

            var lastPipeItem = pi;

            foreach (var pair in elements) {
                ShaftItem si = new(pair.Item1);
                PipeItem pipi = new(pair.Item2);

                // New items are added with assignId set to true, whatever the caller's other
                // settings.
                index.Add(si, assignId: true);
                index.Add(pipi, assignId: true);

                // Each iteration links the previous pipe and the new shaft in both directions,
                // then the new shaft and its new pipe; the new pipe's EndShaft is filled in by the
                // next iteration or after the loop.
                lastPipeItem.EndShaft = si;
                si.InputPipe = lastPipeItem;
                si.OutputPipe = pipi;
                pipi.StartShaft = si;
                lastPipeItem = pipi;
            }

            // Closes the chain onto the original downstream shaft.
            lastPipeItem.EndShaft = perq;
            perq.InputPipe = lastPipeItem;
        }

        /// <summary>
        /// Removes the shaft and one neighbouring main pipe and keeps the path connected. A start
        /// shaft drops its output pipe and the next shaft becomes the start. An end shaft drops its
        /// input pipe. A middle shaft drops its output pipe, and its input pipe is rerouted to the
        /// next shaft; e.g. S1-P1-S2-P2-S3 minus S2 gives S1-P1-S3.
        /// </summary>
        public virtual void DeleteWithReconnect(Shaft shaft) {
            var shaftItem = index.GetElement<ShaftItem>(shaft.Id);
            // Removing the shaft from the index first works because DeleteNetworkItem leaves the
            // item's links intact, so InputPipe and OutputPipe can still be read below.
            DeleteNetworkItem(shaftItem);

            var inputPipe = shaftItem.InputPipe is not null
                ? index.GetElement<PipeItem>(shaftItem.InputPipe.Id)
                : null;
            var outputPipe = shaftItem.OutputPipe is not null
                ? index.GetElement<PipeItem>(shaftItem.OutputPipe.Id)
                : null;

            if (StartShaft.Id == shaft.Id) // first on the main path
            {
                // The next shaft loses its input link so that path walks and IsStartShaft treat it
                // as the head. Without an output pipe the network becomes empty.
                if (outputPipe is not null) {
                    var newStartShaftItem = index.GetElement<ShaftItem>(outputPipe.EndShaft.Id);
                    newStartShaftItem.InputPipe = null;
                    NetworkStartShaft = newStartShaftItem;
                    DeleteNetworkItem(outputPipe);
                }
                else
                    NetworkStartShaft = null;

            }
            else if (shaftItem.OutputPipe is null) //last on the main path
            {
                Debug.Assert(inputPipe is not null, "");
                // The upstream shaft becomes the new end by clearing its output link.
                var newEndShaftItem = index.GetElement<ShaftItem>(inputPipe.StartShaft.Id);
                newEndShaftItem.OutputPipe = null;
                DeleteNetworkItem(inputPipe); // delete remaining inputPipe
            }
            else if ((!(inputPipe is null)) && !(outputPipe is null)) // in the middle on the main path
            {
                var newPipeItem = index.GetElement<PipeItem>(shaftItem.InputPipe.Pipe.Id);

                var pipeItemToDelete = index.GetElement<PipeItem>(shaftItem.OutputPipe.Pipe.Id);

                var outputShaftItem = index.GetElement<ShaftItem>(outputPipe.EndShaft.Id);

                // The input pipe now ends at the shaft after the removed one; both sides of the
                // link are set so that walks in either direction agree.
                inputPipe.EndShaft = outputShaftItem;

                outputShaftItem.InputPipe = newPipeItem;

                DeleteNetworkItem(pipeItemToDelete);
            }

        }
        #endregion IntoMainPath

        #region afterStart/beforeEnd
        /// <summary>
        /// Prepends one shaft and pipe pair: newShaft becomes the start and newPipe runs into the
        /// previous start shaft. Throws when the network has no start shaft.
        /// </summary>
        public virtual void InsertBeforeStartShaft(Shaft newShaft, Pipe newPipe) {
            ShaftItem si = new(newShaft);
            index.Add(si, true);
            PipeItem pipi = new(newPipe);
            index.Add(pipi, true);

            var prevStart = NetworkStartShaft;
            if (prevStart is null) {
                MyTraceSource.Error($"Start shaft not set.");
                throw new MyExceptions.NullReferenceException("Start shaft not set!", null);
            }

            si.OutputPipe = pipi;
            pipi.StartShaft = si;
            pipi.EndShaft = prevStart;
            prevStart.InputPipe = pipi;

            NetworkStartShaft = si;
        }

        public virtual bool InsertAfterEndShaft(Pipe newPipe, Shaft newShaft, bool assignId = true) {
            // Walks the whole main path to find its last element, which is a shaft. Returns false
            // for an empty network, and nothing is added then.
            var lastElement = GetMainPathElements().LastOrDefault();

            if (lastElement is not null) {
                var lastShaftItem = index.GetElement<ShaftItem>(lastElement.Id);
                PipeItem newPipeItem = new(newPipe);
                ShaftItem newShaftItem = new(newShaft);

                index.Add(newPipeItem, assignId);
                index.Add(newShaftItem, assignId);

                lastShaftItem.OutputPipe = newPipeItem;
                newPipeItem.StartShaft = lastShaftItem;
                newPipeItem.EndShaft = newShaftItem;
                newShaftItem.InputPipe = newPipeItem;
                return true;
            }

            return false;
        }
        #endregion afterStart/beforeEnd
        #endregion mod

        #region conn_input_pipes

        public virtual bool AddConnectionPipe(
            Pipe connectionPipe,
            Pipe mainPipe,
            ConnectionPosition position,
            Shaft connectionPipeStart = null,
            bool assignId = true) {
            // Both pipes must be non-null and the target must be on the main path; each failure
            // throws.
            if (connectionPipe is null)
                throw new SewageNetworkException("Connection pipe to be added is null!");
            if (mainPipe is null)
                throw new SewageNetworkException("Pipe on main path to which connection should be added is null");
            if (!IsOnMainPath(mainPipe.Id)) {
                var msg = $"Can't add connection pipe({connectionPipe.Id}) to non-main pipe({mainPipe.Id})!";
                MyTraceSource.Error(msg);
                throw new MyExceptions.GeneralException(msg);
            }

            // Side pipes are typed as Leitung from the Isybau2015 G200_Kantentyp table, which
            // overwrites any type the caller set.
            connectionPipe.PipeType = Isybau2015.Isybau2015.ReferenceTableEnums.G200_Kantentyp.Leitung;
            PipeItem pi = index.GetElement<PipeItem>(mainPipe.Id);
            if (pi is not null) {
                ConnectionPipeToPipe cpi = new(connectionPipe);
                index.Add(cpi, assignId);

                // The item is linked both ways: it is listed on the main pipe item and points back
                // through DownstreamPipe.
                pi.ConnectionPipes.Add(cpi);
                cpi.Connection = position;
                cpi.DownstreamPipe = pi;

                // A synthesized start shaft always gets an id; a start shaft supplied by the
                // caller follows assignId.
                bool assignIdToStart = connectionPipeStart is not null ? assignId : true;
                // The synthesized start shaft sits on the pipe start, with its DMP 0.5 above and
                // its SMP 0.5 below in Z and a depth of 1; e.g. a pipe start at Z 100 gives DMP Z
                // 100.5, SMP Z 99.5 and PipeOutHeight 100.
                var startShaft = connectionPipeStart ?? new ConnectionStartShaft() {
                    Name = connectionPipe.Name,
                    PipeOutHeight = cpi.Pipe.Start.Z,
                    CenterDMP = cpi.Pipe.Start.Add(new Vector3d(0, 0, 0.5)),
                    CenterSMP = cpi.Pipe.Start.Add(new Vector3d(0, 0, -0.5)),

                    TotalDepth = 1
                };
                // The start shaft gets a ShaftItem of its own in the index but is not linked into
                // the main path.
                ShaftItem csi = new(startShaft);
                index.Add(csi, assignIdToStart);
                cpi.StartShaft = csi;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddConnectionPipe for a main shaft: the item goes into the shaft's
        /// InputConnectionPipes and points back through DownstreamShaft. Returns false when the
        /// shaft is not indexed.
        /// </summary>
        public virtual bool AddInputPipe(
            Pipe inputPipe,
            Shaft mainShaft,
            ConnectionPosition position,
            Shaft inputPipeStart = null,
            bool assignId = true) {
            inputPipe.PipeType = Isybau2015.Isybau2015.ReferenceTableEnums.G200_Kantentyp.Leitung;
            ShaftItem msi = index.GetElement<ShaftItem>(mainShaft.Id);
            if (msi is not null) {
                ConnectionPipeToShaft cpi = new(inputPipe);
                index.Add(cpi, assignId);

                msi.InputConnectionPipes.Add(cpi);
                cpi.Connection = position;
                cpi.DownstreamShaft = msi;

                bool assignIdToStart = inputPipeStart is not null ? assignId : true;
                var startShaft = inputPipeStart ?? new ConnectionStartShaft() {
                    Name = inputPipe.Name,
                    PipeOutHeight = cpi.Pipe.Start.Z,
                    CenterDMP = cpi.Pipe.Start.Add(new Vector3d(0, 0, .5)),
                    CenterSMP = cpi.Pipe.Start.Add(new Vector3d(0, 0, -.5)),
                    TotalDepth = 1
                };
                ShaftItem csi = new(startShaft);
                index.Add(csi, assignIdToStart);
                cpi.StartShaft = csi;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Detaches the side pipe from its owner, then removes the pipe and its start shaft from
        /// the index. Throws for main pipes.
        /// </summary>
        public virtual void DeleteConnectionPipe(Pipe conn) {
            var inputPipe = IsConnectionPipe(conn);
            if (!inputPipe)
                throw new SewageNetworkException("Pipe to delete must be input/connection.");

            var conPipeItem = (ConnectionPipeItem)index.GetItem(conn.Id);
            // InputItem holds the owner: a PipeItem for connection pipes and a ShaftItem for input
            // pipes.
            var inputToPipe = conPipeItem.InputItem as PipeItem;
            var inputToShaft = conPipeItem.InputItem as ShaftItem;

            if (inputToPipe is not null)
                inputToPipe.ConnectionPipes.Remove((ConnectionPipeToPipe)conPipeItem);
            else if (inputToShaft is not null)
                inputToShaft.InputConnectionPipes.Remove((ConnectionPipeToShaft)conPipeItem);

            // Looked up before RemoveElement because GetConnectionStartShaft goes through the
            // index.
            ConnectionStartShaft startShaft = GetConnectionStartShaft(conn);

            index.RemoveElement(conn.Id);
            index.RemoveElement(startShaft.Id);

        }

        #region conn_position
        /// <summary>
        /// Unknown ids are ignored here, whereas GetConnectionPosition throws for them.
        /// </summary>
        public void ReplaceConnectionPosition(int connectionPipeId, ConnectionPosition position) {
            var conn_pipe = index.GetElement<ConnectionPipeItem>(connectionPipeId);
            if (conn_pipe is null)
                return;
            conn_pipe.Connection = position;
        }

        public ConnectionPosition GetConnectionPosition(int connectionPipeId) {
            var conn_pipe = index.GetElement<ConnectionPipeItem>(connectionPipeId);
            if (conn_pipe is null)
                throw new PathException($"Connection pipe {connectionPipeId} not found!", null);
            return conn_pipe.Connection;
        }

        /// <summary>
        /// Moves a side pipe to another main element. Four combinations are handled, with the old
        /// owner and the new owner each either a pipe or a shaft. Any other case, including a new
        /// id that is not indexed, throws.
        /// </summary>
        public void SwitchConnectionPipeMainElement(int connectionPipeId, int newMainElementId) {

            var conn_pipe = index.GetElement<ConnectionPipeItem>(connectionPipeId);
            switch (conn_pipe) {
                case null: {
                    var msg = $"Unable to perform switch! Connection pipe {connectionPipeId} not found!";
                    MyTraceSource.Warning(msg);
                    throw new SewageNetworkException(msg);
                }
            }

            var prev_input_item_pipe = conn_pipe.InputItem as PipeItem;
            var prev_input_item_shaft = conn_pipe.InputItem as ShaftItem;

            var new_input_item_pipe = index.GetElement<PipeItem>(newMainElementId);
            var new_input_item_shaft = index.GetElement<ShaftItem>(newMainElementId);
            // IMPLICITNA PRETPOSTAVKA: cev je uvek main (glavna) ili ulazna
            // iz connectionPipeId koja je join u new mainElement, cime se
            // povezuju na lancano usmerenje u sistemu

            if (prev_input_item_pipe is not null && new_input_item_pipe is not null) {
                // Pipe to pipe: the same item moves between lists and keeps its
                // ConnectionPosition.
                var conn = (ConnectionPipeToPipe)conn_pipe;

                prev_input_item_pipe.ConnectionPipes.Remove(conn);
                new_input_item_pipe.ConnectionPipes.Add(conn);

                conn.InputItem = new_input_item_pipe;
            }
            else if (prev_input_item_pipe is not null && new_input_item_shaft is not null) {
                // Pipe to shaft: the item type changes, so a new ConnectionPipeToShaft is built
                // around the same Pipe and start shaft. It replaces the old item in the index with
                // assignId false.
                var tail = (ConnectionPipeToPipe)conn_pipe;

                prev_input_item_pipe.ConnectionPipes.Remove(tail);

                var new_pipe = new ConnectionPipeToShaft(tail.Pipe) {
                    DownstreamShaft = new_input_item_shaft,
                    StartShaft = tail.StartShaft
                };

                // compute angle
                var angle = ConnectionCalculationHelper.GetInputPositionAngleDeg(
                    tail.Pipe.Start.GetAs2d(),
                    new_input_item_shaft.Shaft.CenterSMP.GetAs2d()
                    );
                // For inputs, Distance2d holds a height above the shaft's SMP. The pipe end Z is
                // raised to the SMP when below it, or set to the DMP minus the diameter when above
                // the DMP. E.g. SMP 98, DMP 101, diameter 0.3: an end of 102 gives z 100.7 and
                // Distance2d 2.7, an end of 97 gives 0, and an end of 99 gives 1.
                var z_smp = new_input_item_shaft.Shaft.CenterSMP.Z;
                var z_dmp = new_input_item_shaft.Shaft.CenterDMP.Z;
                var z_end = tail.Pipe.End.Z;
                var z = z_end;
                if (z_end < z_smp)
                    z = z_smp;
                else if (z_dmp < z_end)
                    z = z_dmp - tail.Pipe.Diameter;
                new_pipe.Connection = new() {
                    AngleDeg = angle,
                    Distance2d = z - z_smp
                };
                index.RemoveElement(tail.Id);
                index.Add(new_pipe, false);

                new_input_item_shaft.InputConnectionPipes.Add(new_pipe);
            }
            else if (prev_input_item_shaft is not null
                     && new_input_item_shaft is not null) {
                // Shaft to shaft: the same item moves and keeps its position.
                var tail = (ConnectionPipeToShaft)conn_pipe;

                prev_input_item_shaft.InputConnectionPipes.Remove(tail);
                new_input_item_shaft.InputConnectionPipes.Add(tail);
                tail.DownstreamShaft = new_input_item_shaft;
            }
            else if (prev_input_item_shaft is not null
                     && new_input_item_pipe is not null) {
                // Shaft to pipe: the item is replaced by a new ConnectionPipeToPipe with the same
                // Pipe and start shaft.
                var tail = (ConnectionPipeToShaft)conn_pipe;

                prev_input_item_shaft.InputConnectionPipes.Remove(tail);
                var new_pipe = new ConnectionPipeToPipe(tail.Pipe);
                new_pipe.StartShaft = tail.StartShaft;
                new_pipe.DownstreamPipe = new_input_item_pipe;

                // compute angle
                var angle = ConnectionCalculationHelper.GetConnectionPositionAngleDeg(
                    new_pipe.Pipe.Start.GetAs2d(),
                    new_input_item_pipe.Pipe.Start.GetAs2d(),
                    new_input_item_pipe.Pipe.End.GetAs2d()
                    );
                // Distance2d snaps to one end of the new main pipe: its full Length2d when the old
                // shaft's SMP is nearer the pipe end, otherwise 0; e.g. a pipe of length 12 whose
                // end is nearer gives 12.
                var comp_from_shaft = prev_input_item_shaft.Shaft.CenterSMP
                    .GetAs2d();
                var start = new_input_item_pipe.Pipe.Start.GetAs2d();
                var end = new_input_item_pipe.Pipe.End.GetAs2d();
                double dist_from_start = 0;
                if (comp_from_shaft.GetDistanceTo(end) < comp_from_shaft.GetDistanceTo(start)) {
                    dist_from_start = new_input_item_pipe.Pipe.Length2d;
                }
                new_pipe.Connection = new() {
                    AngleDeg = angle,
                    Distance2d = dist_from_start
                };

                new_input_item_pipe.ConnectionPipes.Add(new_pipe);
                index.RemoveElement(tail.Id);
                index.Add(new_pipe, false);
            }
            else
                throw new SewageNetworkException("Problem with switching connection/input pipe.");

        }
        #endregion conn_position
        #region del
        /// <summary>
        /// Deletes from network given element and all downstream elements.
        /// </summary>
        /// <param name="se"></param>
        public void DeleteDownstream1(SewageElement se) {
            // Deletes from the element to the end of the main path; for a shaft this includes its
            // main input pipe, and the upstream shaft becomes the new end. E.g. on S1-P1-S2-P2-S3,
            // deleting S2 removes P1, S2, P2 and S3.
            var si = index.GetItem(se.Id);
            if (si is null)
                return;

            DeleteDownstream(si);
            // Deleting from the start shaft empties the path, so the head is cleared as well.
            if (se == StartShaft)
                NetworkStartShaft = null;
        }

        /// <summary>
        /// Deletes from the network start down to and including the pipe below the element, and
        /// that pipe's end shaft becomes the start. E.g. on S1-P1-S2-P2-S3, S2 removes S1, P1, S2
        /// and P2 and leaves S3, while P1 removes S1 and P1 and leaves S2. For the end shaft the
        /// whole path goes and the start becomes null.
        /// </summary>
        public void DeleteUpstream1(SewageElement se) {
            var item = index.GetItem(se.Id);
            if (item is null)
                return;

            PipeItem startPipeItem = null;

            if (item is ShaftItem) {
                startPipeItem = ((ShaftItem)item).OutputPipe;
            }
            else {
                startPipeItem = (PipeItem)item; // is pipe
            }

            var newStartShaft = startPipeItem?.EndShaft;

            var oldNetwokStart = index.GetElement<ShaftItem>(StartShaft.Id);
            // The end pipe is deleted too, because DeleteDownstream collects a shaft's output pipe
            // before comparing it with end.
            DeleteDownstream(oldNetwokStart, startPipeItem);

            NetworkStartShaft = newStartShaft;
            if (!(newStartShaft is null))
                newStartShaft.InputPipe = null;
        }

        /// <summary>
        /// Collects items first, then deletes them. A shaft start also takes its input pipe and
        /// clears the upstream shaft's output link; a pipe start clears its start shaft's output
        /// link. The walk then adds each shaft and its output pipe until that output equals end, or
        /// is null when end is null.
        /// </summary>
        private void DeleteDownstream(INetworkItem start, PipeItem end = null) {
            var collector = new List<INetworkItem>();

            var ci = start as ShaftItem;
            if (ci is not null) {
                if (!(ci.InputPipe is null)) {
                    collector.Add(ci.InputPipe);
                    ci.InputPipe.StartShaft.OutputPipe = null;
                }

            }
            else {// pipe
                var pi = (PipeItem)start;

                collector.Add(pi);
                ci = pi.EndShaft;
                pi.StartShaft.OutputPipe = null;
            }

            while (true) {
                collector.Add(ci);
                if (!(ci.OutputPipe is null))
                    collector.Add(ci.OutputPipe);

                if (ci.OutputPipe == end)
                    break;
                ci = ci.OutputPipe.EndShaft;
            }

            // Deletion waits until after the walk so the links stay readable while collecting.
            foreach (var si in collector)
                DeleteNetworkItem(si);
        }

        /// <summary>
        /// Removes the item and the connection or input pipes attached to it, with their start
        /// shafts, from the index. Links held by neighbouring items are not touched; callers must
        /// relink them.
        /// </summary>
        private void DeleteNetworkItem(INetworkItem item) {
            // Side pipes and their start shafts go with their owner; the owner's own side pipe
            // list is not cleared.
            switch (item) {
                case PipeItem pip: {
                    foreach (var con_pip in pip.ConnectionPipes) {
                        index.RemoveElement(con_pip.Pipe.Id);
                        index.RemoveElement(con_pip.StartShaft.Id);
                    }
                    index.RemoveElement(pip.Pipe.Id);
                    break;
                }
                default: {
                    var si = (ShaftItem)item;
                    foreach (var con_pip in si.InputConnectionPipes) {
                        index.RemoveElement(con_pip.Pipe.Id);
                        index.RemoveElement(con_pip.StartShaft.Id);
                    }
                    index.RemoveElement(si.Shaft.Id);
                    break;
                }
            }
        }
        #endregion del
        #endregion conn_input_pipes
        #region modif
        /// <summary>
        /// Equal when the names match, the start shafts compare equal, and the main path elements
        /// match pairwise in order with the same count. Side pipes and Id are not compared.
        /// </summary>
        public bool Equals(SewageNetwork se) {
            if (se is null)
                return false;

            if (ReferenceEquals(this, se))
                return true;

            var other = se;
            var cur = this;

            if (cur.Name != other.Name)
                return false;

            if (cur.StartShaft != other.StartShaft)
                return false;

            // Both walks advance in lockstep; one ending before the other means the lengths
            // differ.
            var cur_itr = cur.GetMainPathElements().GetEnumerator();
            var other_itr = other.GetMainPathElements().GetEnumerator();

            var isEqual = true;

            while (true) {
                var v1 = cur_itr.MoveNext();
                var v2 = other_itr.MoveNext();

                if (v1 != v2) {
                    isEqual = false;
                    break;
                }

                if (!v1)
                    break;

                var c = cur_itr.Current;
                var o = other_itr.Current;

                if (c != o) {
                    isEqual = false;
                    break;
                }
            }

            return isEqual;
        }

        /// <summary>
        /// Counts items of each kind in the index; side pipe start shafts are ShaftItem entries, so
        /// the shaft count includes them.
        /// </summary>
        public override string ToString() {
            return $"Name({Name}) Id:{Id} " +
                $"Pipes:{index.GetAllElementsOf<PipeItem>().Count()} " +
                $"Shafts:{index.GetAllElementsOf<ShaftItem>().Count()} " +
                $"Conn:{index.GetAllElementsOf<ConnectionPipeItem>().Count()} ";
        }

        public override bool Equals(object obj) {
            return obj is SewageNetwork && Equals((SewageNetwork)obj);
        }

        /// <summary>
        /// A null left side equals only null; otherwise Equals(SewageNetwork) decides, and it
        /// returns false for null.
        /// </summary>
        public static bool operator ==(SewageNetwork s1, SewageNetwork s2) {
            if (s1 is null)
                return ReferenceEquals(s1, s2);

            return s1.Equals(s2);
        }

        public static bool operator !=(SewageNetwork s1, SewageNetwork s2) {
            return !(s1 == s2);
        }

        /// <summary>
        /// The hash is built from Name and Id.
        /// </summary>
        public override int GetHashCode() {
            return (Name + Id.ToString()).GetHashCode();
        }
        #endregion modif

        #region listOfPositions
        /// <summary>
        /// Builds a point list over the main path shafts, ordered so that the first has the higher
        /// SMP Z. Returns null for a pointsType value that has no case below. Needs at least one
        /// main path shaft, since First throws on an empty list.
        /// </summary>
        public List<Point3d> GetShaftPoints(
            BrameFen.CADModels.MainPathCreator.NetworkShaftPoints pointsType
            = BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.SingleSMP) {

            List<Point3d> result = null;
            var listOfShafts = GetMainPathShafts().ToList();
            // Reversed when the path rises from start to end, so the result begins at the higher
            // end.
            if (listOfShafts.First().CenterSMP.Z < listOfShafts.Last().CenterSMP.Z)
                listOfShafts.Reverse();

            switch (pointsType) {
                case BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.SingleSMP: {
                        result = listOfShafts
                        .Select(x => x.CenterSMP)
                        .ToList();
                        break;
                    }
                case BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.DoubleSMP: {
                        result = new();

                        // The first shaft adds only its SMP, the last only its SMP taken through
                        // GetOnZ at the DMP's Z, and middle shafts add both; e.g. three shafts
                        // give S1 SMP, S2 at DMP Z, S2 SMP, S3 at DMP Z.
                        for (int i = 0; i < listOfShafts.Count; i++) {
                            var si = listOfShafts[i];

                            if (i > 0)
                                result.Add(si.CenterSMP.GetOnZ(si.CenterDMP.Z));
                            if (i + 1 < listOfShafts.Count)
                                result.Add(si.CenterSMP);

                        }
                        break;
                    }
                case BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.RAP: {
                        result = new();

                        // Uses main path pipe ends instead of shaft centres: the entering pipe's
                        // End for every shaft but the first, and the leaving pipe's Start for
                        // every shaft but the last.
                        for (int i = 0; i < listOfShafts.Count; i++) {
                            var si = listOfShafts[i];

                            if (i > 0) {
                                var inputPipe = GetInputPipe(si);
                                result.Add(inputPipe.End);
                            }
                            if (i + 1 < listOfShafts.Count) {
                                var outputPipe = GetOutputPipe(si);
                                result.Add(outputPipe.Start);
                            }
                        }
                        break;
                    }
                case BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.DoubleSMP_RAP: {
                        result = new();

                        // A middle shaft adds the input pipe end, its SMP at the DMP's Z, its SMP,
                        // then the output pipe start; the first shaft adds only the outgoing half
                        // and the last only the incoming half.
                        for (int i = 0; i < listOfShafts.Count; i++) {
                            var si = listOfShafts[i];

                            if (i > 0) {
                                var inputPipe = GetInputPipe(si);
                                result.Add(inputPipe.End);
                                result.Add(si.CenterSMP.GetOnZ(si.CenterDMP.Z));
                            }

                            if (i + 1 < listOfShafts.Count) {
                                result.Add(si.CenterSMP);
                                var outputPipe = GetOutputPipe(si);
                                result.Add(outputPipe.Start);
                            }

                        }
                        break;
                    }
                case BrameFen.CADModels.MainPathCreator.NetworkShaftPoints.DoubleRAP_SMP: {
                        result = new();

                        for (int i = 0; i < listOfShafts.Count; i++) {
                            var si = listOfShafts[i];

                            if (i > 0) {
                                var inputPipe = GetInputPipe(si);
                                result.Add(inputPipe.End);
                            }

                            // sideStart is always true, so every shaft adds its SMP between its
                            // incoming pipe end and its outgoing pipe start.
                            bool sideStart = true;

                            if (sideStart) {
                                result.Add(si.CenterSMP);
                            }


                            if (i + 1 < listOfShafts.Count) {
                                var outputPipe = GetOutputPipe(si);
                                result.Add(outputPipe.Start);
                            }

                        }
                        break;
                    }
            }


            return result;
        }//GetPoints
        #endregion listOfPositions
        /// <summary>
        /// The name lookup is delegated to the index.
        /// </summary>
        public bool NameExists(string name) {
            return index.NameExists(name);
        }
    }
}//ns
