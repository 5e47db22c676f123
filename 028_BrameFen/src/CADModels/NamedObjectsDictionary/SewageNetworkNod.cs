/*
 * Persists sewage networks in the drawing's named objects dictionary under KsOptNODEntry and then
 * NetworksEntry, with one sub-dictionary per network keyed by the network id as text. Each network
 * dictionary holds a name xrecord and an elements dictionary. Inside the elements dictionary,
 * MainElements keeps the pipes, the shafts and a Path xrecord, beside InputPipes and
 * ConnectionPipes dictionaries that the helper NOD classes fill. Saving clears the element
 * dictionaries and rewrites them in one transaction. Loading rebuilds the main path before the
 * input and connection pipes, because connection pipes look up their main pipe in the network.
 * Static events report networks that were added or deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using KSopt.Exceptions;
using MyLog;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace BrameFen.CADModels.NamedObjectsDictionary;

/// <summary>
/// Stores sewage networks in the named objects dictionary of the drawing
/// </summary>
internal class SewageNetworkNod
{
    /// <summary>
    ///     Name of KS optimization NOD entry
    /// </summary>
    public const string KsOptNODEntry = "C123KSOPT";

    /// <summary>
    ///     Networks are stored in a dictionary searchable by networkId named "Networks"
    /// </summary>
    public const string NetworksEntry = "Networks";

    /// <summary>
    /// Key of the xrecord whose first typed value is the network name, written with type code 1 by
    /// SaveNetwork.
    /// </summary>
    public const string NetworkNameEntry = "Name";

    /// <summary>
    /// Key of the sub-dictionary that holds MainElements, InputPipes and ConnectionPipes for one
    /// network.
    /// </summary>
    public const string NetworkElementsDataEntry = "ElementsData";

    /// <summary>
    /// Raised after DeleteNetwork's transaction ends, with only the id filled in; the name is null.
    /// </summary>
    public static event Action<NetworkData> NetworkDeleted;

    /// <summary>
    /// Raised by SaveNetwork only when the network had no dictionary before that save, and only
    /// after the transaction has ended.
    /// </summary>
    public static event Action<NetworkData> NetworkAdded;

    private Document doc { get; }

    private SewageNetworkNods.PipeNod pipeNod { get; }

    private SewageNetworkNods.ConnectionPipeNod connectionPipeNod { get; }

    private SewageNetworkNods.InputPipeNod inputPipeNod { get; }

    private SewageNetworkNods.ShaftNod shaftNod { get; }


    /// <summary>
    /// Wires the helpers so that connection and input pipes reuse the pipe helper and share one
    /// StartShaftConnectionNod. It then creates the networks dictionary in a committed transaction,
    /// so GetAllNetworks has a dictionary to enumerate even in a fresh drawing.
    /// </summary>
    public SewageNetworkNod(Document doc)
    {
        this.doc = doc;

        pipeNod = new SewageNetworkNods.PipeNod(doc);
        shaftNod = new SewageNetworkNods.ShaftNod(doc);
        var startShaftNod = new SewageNetworkNods.StartShaftConnectionNod(shaftNod);
        connectionPipeNod = new SewageNetworkNods.ConnectionPipeNod(pipeNod, startShaftNod);
        inputPipeNod = new SewageNetworkNods.InputPipeNod(pipeNod, startShaftNod);

        // prepare network dictionaries
        using var tw = doc.StartTransaction();
        tw.NOD.OpenOrCreateSubDictionary(tw.Tr, KsOptNODEntry, NetworksEntry);

        tw.Commit();
    }

    #region Load

    /// <summary>
    ///     Reads from NOD and loads all
    ///     pipes matching provided ids.
    /// </summary>
    private IEnumerable<Pipe> LoadNetworkPipes(Transaction tr, DBDictionary pipesDic)
    {
        var pipeIds = pipeNod.GetAllIds(tr, pipesDic);

        // This is a lazy iterator, so a pipe that fails to load throws only during enumeration,
        // inside ToDictionary in LoadNetwork, and that aborts the whole load.
        foreach (var pipeId in pipeIds)
        {
            var p = pipeNod.Load(tr, pipesDic, pipeId);
            if (p != null)
                yield return p;
            else
                throw new SewageNetworkException($"Unable to load pipe {pipeId} from NOD");
        }
    }

    /// <summary>
    /// Lazily yields every shaft in the dictionary and throws SewageNetworkException at the first
    /// shaft that cannot be loaded.
    /// </summary>
    private IEnumerable<Shaft> LoadNetworkShafts(Transaction tr, DBDictionary shaftsDic)
    {
        var shaftIds = shaftNod.GetAllIds(tr, shaftsDic);

        foreach (var shaftId in shaftIds)
        {
            var s = shaftNod.Load(tr, shaftsDic, shaftId);
            if (s != null)
                yield return s;
            else
                throw new SewageNetworkException($"Unable to load shaft {shaftId} from NOD");
        }
    }

    /// <summary>
    /// Rebuilds the main path from ids stored in the order shaft, pipe, shaft and so on. For
    /// example, [10, 5, 11, 6, 12] sets shaft 10 as the start, then appends pipe 5 with shaft 11,
    /// then pipe 6 with shaft 12. An empty list leaves the network without a start shaft. An even
    /// length is rejected because the path would end on a pipe. An id missing from the lookup
    /// tables throws from the dictionary indexer.
    /// </summary>
    private void CreateMainPath(SewageNetwork net, IEnumerable<int> pathIds, Dictionary<int, Pipe> pipes, Dictionary<int, Shaft> shafts)
    {
        var ids = pathIds.ToArray();
        if ((ids.Length != 0) && (ids.Length % 2 == 0))
        {
            MyTraceSource.Error("SewageNetwork Main path must start with shaft and end with shaft (only odd number of elements is possible)");
            throw new SewageNetworkException($"SewageNetwork has invalid main path!");
        }

        if (ids.Length == 0)
            return;

        var shaft = shafts[ids[0]];
        var result = net.TrySetStartShaft(shaft, false);
        if (!result)
            throw new SewageNetworkException($"Not possible to set StartShaft of Network {net.Id}");

        var i = 1;
        // Each pass consumes one pipe id and one shaft id; the odd length checked above keeps the
        // second index inside the array.
        while (i < ids.Length)
        {
            var pipe = pipes[ids[i]];
            i++;

            shaft = shafts[ids[i]];
            i++;

            net.InsertAfterEndShaft(pipe, shaft, false);
        }
    }

    /// <summary>
    ///     Loads pipes, shaft, network data from NOD.
    /// </summary>
    /// <param name="id">network Id</param>
    public SewageNetwork? LoadNetwork(int id)
    {
        // Returns null when either the networks dictionary or this network's dictionary is
        // missing. The id is assigned only after every element has loaded.
        var net = new SewageNetwork();

        DBDictionary? networksDictionary;
        DBDictionary? networkDic;
        Dictionary<int, Pipe> pipes;
        Dictionary<int, Shaft> shafts;

        using (var tw = doc.StartTransaction())
        {
            networksDictionary = tw.NOD.OpenSubDictionary(tw.Tr, KsOptNODEntry, NetworksEntry);
            if (networksDictionary == null)
                return null;

            networkDic = networksDictionary.OpenSubDictionary(tw.Tr, id.ToString());
            if (networkDic == null)
                return null;

            // The name is the first typed value of the name xrecord; the 'as' cast yields null if
            // that value is not a string.
            net.Name = networkDic.OpenXrecord(tw.Tr, NetworkNameEntry).Data.AsArray()[0].Value as string;

            pipes = new Dictionary<int, Pipe>();
            shafts = new Dictionary<int, Shaft>();

            var elementsDic = networkDic.OpenSubDictionary(tw.Tr, NetworkElementsDataEntry);

            var mainElements = elementsDic.OpenSubDictionary(tw.Tr, "MainElements");
            var pipesDic = mainElements.OpenSubDictionary(tw.Tr, "Pipes");
            var shaftsDic = mainElements.OpenSubDictionary(tw.Tr, "Shafts");

            var inputPipesDic = elementsDic.OpenSubDictionary(tw.Tr, "InputPipes");
            var connectionPipesDic = elementsDic.OpenSubDictionary(tw.Tr, "ConnectionPipes");

            // ToDictionary throws on duplicate ids, so each stored pipe or shaft id must be unique
            // within its dictionary.
            pipes = LoadNetworkPipes(tw.Tr, pipesDic).ToDictionary(x => x.Id, y => y);
            shafts = LoadNetworkShafts(tw.Tr, shaftsDic).ToDictionary(x => x.Id, x => x);

            // The path has to exist before connection pipes load, because ConnectionPipeNod.Load
            // finds each main pipe through network.GetPipe.
            var pathIds = mainElements.OpenXrecordReader(tw.Tr, "Path").GetAllAs<int>();
            CreateMainPath(net, pathIds, pipes, shafts);

            // input pipes
            foreach (var id1 in inputPipeNod.GetAllInputPipeIds(tw.Tr, inputPipesDic)) 
                inputPipeNod.Load(net, tw.Tr, inputPipesDic, id1);

            // connection pipes
            foreach (var id1 in connectionPipeNod.GetAllConnectionPipeIds(tw.Tr, connectionPipesDic)) 
                connectionPipeNod.Load(net, tw.Tr, connectionPipesDic, id1);

            tw.Commit();
        }

        net.Id = id;

        return net;
    }

    #endregion

    #region Save

    /// <summary>
    /// Locks the document before writing and stores the name, path and all element dictionaries
    /// inside one transaction.
    /// </summary>
    public void SaveNetwork(SewageNetwork network)
    {
        using var lck = doc.LockDocument();
        NetworkData? newNetworkInfo = null;
        using (var tw = doc.StartTransaction())
        {
            var networksDic = tw.NOD.OpenOrCreateSubDictionary(tw.Tr, KsOptNODEntry, NetworksEntry);

            // Checking for the dictionary before creating it is what decides whether NetworkAdded
            // fires after the commit.
            var networkDic = networksDic.OpenSubDictionary(tw.Tr, network.Id.ToString());
            if (networkDic == null)
            {
                newNetworkInfo = new NetworkData(network.Id, network.Name);
                networkDic = networksDic.OpenOrCreateSubDictionary(tw.Tr, network.Id.ToString());
            }
                

            var nameXrec = networkDic.OpenOrCreateXrecord(tw.Tr, NetworkNameEntry).SetData(new TypedValue(1, network.Name));
            var elementsDic = networkDic.OpenOrCreateSubDictionary(tw.Tr, NetworkElementsDataEntry);
            var mainElements = elementsDic.OpenOrCreateSubDictionary(tw.Tr, "MainElements");

            var pathData = network.GetMainPathElements().Select(x => x.Id);
            // Stores the main path ids in order as type code 90 integers; CreateMainPath reads
            // them back in the same shaft, pipe, shaft order.
            var pathXrec = mainElements.OpenOrCreateXrecord(tw.Tr, "Path").SetData(pathData.Select(x => new TypedValue(90,x)).ToArray());

            var pipesDic = mainElements.OpenOrCreateSubDictionary(tw.Tr, "Pipes");
            var shaftsDic = mainElements.OpenOrCreateSubDictionary(tw.Tr, "Shafts");

            var inputPipesDic = elementsDic.OpenOrCreateSubDictionary(tw.Tr, "InputPipes");
            var connectionPipesDic = elementsDic.OpenOrCreateSubDictionary(tw.Tr, "ConnectionPipes");

            // Collects the keys first, because removing entries while enumerating the dictionary
            // would change it during iteration.
            void ClearDictionary(DBDictionary dic)
            {
                dic.UpgradeOpen();
                var keys = new List<string>();
                foreach (var entry in dic) 
                    keys.Add(entry.Key);
                foreach (var key in keys)
                    dic.Remove(key);
            }

            // Clearing the dictionaries drops elements that were removed from the network since
            // the last save; without this, stale entries would come back on the next load.
            ClearDictionary(pipesDic);
            ClearDictionary(shaftsDic);
            ClearDictionary(inputPipesDic);
            ClearDictionary(connectionPipesDic);

            // Only pipes and shafts on the main path go into MainElements; input and connection
            // pipes are stored by their own helpers below.
            foreach (var sewageElement in network.GetMainPathElements().Where(x => x is Pipe)) 
                pipeNod.Save(tw.Tr, pipesDic, (Pipe)sewageElement);

            foreach (var sewageElement in network.GetMainPathElements().Where(x => x is Shaft)) 
                shaftNod.Save(tw.Tr, shaftsDic, (Shaft)sewageElement);

            foreach (var inputPipe in network.GetAllInputPipes()) 
                inputPipeNod.Save(inputPipe, network, tw.Tr, inputPipesDic);

            // ConnectionPipeNod.Save writes nothing and returns false for a connection pipe that
            // has no end pipe yet, so such pipes are not persisted by this save.
            foreach (var connectionPipe in network.GetAllConnectionPipes()) 
                connectionPipeNod.Save(connectionPipe, network, tw.Tr, connectionPipesDic);

            tw.Commit();
        }

        // The event fires after the transaction block has ended, so handlers see the committed
        // data.
        if (newNetworkInfo != null)
            NetworkAdded?.Invoke(newNetworkInfo);
    }

    #endregion

    #region Remove

    /// <summary>
    /// Removes the network's whole sub-dictionary if it exists; NetworkDeleted fires even when the
    /// id was not present.
    /// </summary>
    public void DeleteNetwork(int id)
    {
        using (var tw = doc.StartTransaction(true))
        {
            var tr = tw.Tr;
            var networksDic = tw.NOD.OpenSubDictionary(tr, KsOptNODEntry, NetworksEntry);
            // The dictionary must be open for write before Remove can be called.
            if (!networksDic.IsWriteEnabled)
                networksDic.UpgradeOpen();

            if (networksDic.Contains(id.ToString()))
                networksDic.Remove(id.ToString());

            tr.Commit();
        }

        NetworkDeleted?.Invoke(new NetworkData(id, null));
    }

    #endregion

    #region GetAll

    /// <summary>
    /// Lists the id and name of every network whose key parses as an integer and skips every other
    /// key. The results are collected into a list so that the transaction is closed before
    /// returning.
    /// </summary>
    public IEnumerable<NetworkData> GetAllNetworks()
    {
        var result = new List<NetworkData>();

        using (var tw = doc.StartTransaction())
        {
            var tr = tw.Tr;

            var networksDic = tw.NOD.OpenSubDictionary(tr, KsOptNODEntry, NetworksEntry);

            foreach (var dictEntry in networksDic)
            {
                if (!int.TryParse(dictEntry.Key, out var netId))
                    continue;

                var netDic = tw.GetObjectRead<DBDictionary>(dictEntry.Value);
                var nameReader = netDic.OpenXrecordReader(tr, NetworkNameEntry);
                result.Add(new NetworkData(netId, nameReader.GetString(0)));
            }

            tw.Commit();
        }

        return result;
    }

    #endregion
    /// <summary>
    /// Adds only the missing name, elements and layout entries and leaves any existing ones
    /// untouched.
    /// </summary>
    private void PrepareNetworkDictionary(TransactionWrapper tw, DBDictionary networkDic)
    {
        if (!networkDic.Contains(NetworkNameEntry))
            networkDic.OpenOrCreateXrecord(tw.Tr, NetworkNameEntry);

        if (!networkDic.Contains(NetworkElementsDataEntry))
            networkDic.OpenOrCreateSubDictionary(tw.Tr, NetworkElementsDataEntry);

        if (!networkDic.Contains(NodLayoutBase.LayoutDataEntry))
            networkDic.OpenOrCreateSubDictionary(tw.Tr, NodLayoutBase.LayoutDataEntry);
    }

    /// <summary>
    /// Always prepares dictionary!
    /// </summary>
    public ObjectId GetDictionaryForNetwork(int networkId)
    {
        // Creates the network dictionary if it is absent and fills in its standard entries. It
        // returns only the ObjectId, which stays usable after the transaction that opened the
        // dictionary has ended.
        ObjectId result;

        using (var tw = doc.StartTransaction())
        {
            tw.NOD.UpgradeOpen();
            var dic = GetDictionaryForNetwork(tw, networkId);
            result = dic.ObjectId;

            PrepareNetworkDictionary(tw, dic);

            tw.Commit();
        }

        return result;
    }

    /// <summary>
    /// Opens or creates the network dictionary inside the caller's transaction, but unlike the
    /// other overload it does not add the standard entries.
    /// </summary>
    public DBDictionary GetDictionaryForNetwork(TransactionWrapper tw, int networkId)
    {
        return tw.NOD.OpenOrCreateSubDictionary(tw.Tr, KsOptNODEntry, NetworksEntry, networkId.ToString());
    }
}
