/*
 * Stores connection pipes in a ConnectionPipes dictionary. "Pipes" holds each pipe's data through
 * PipeNod. "Connections" maps a main pipe id to an xrecord listing the ids of the connection pipes
 * attached to it. The start shaft and the position of each connection pipe go into further entries
 * through StartShaftConnectionNod and ConnectionPositionNod. Loading scans the Connections lists
 * to find the main pipe that a connection pipe belongs to, so the network's main path must already
 * be loaded.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using KSopt.Exceptions;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using MyLog;


namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods;

internal class ConnectionPipeNod
{
    #region NOD objects

    private PipeNod pipeNod { get; }

    private StartShaftConnectionNod startShaftNod { get; }

    private ConnectionPositionNod positionNod { get; } = new();

    #endregion

    public ConnectionPipeNod(PipeNod pipe, StartShaftConnectionNod startShaft)
    {
        pipeNod = pipe;
        startShaftNod = startShaft;
    }

    /// <summary>
    /// Yields the keys of Connections, which are main pipe ids; it yields nothing when Connections
    /// is absent, and int.Parse throws on a key that is not numeric.
    /// </summary>
    public IEnumerable<int> GetAllMainPipeIds(Transaction tr, DBDictionary connectionPipesDictionary)
    {
        if (!connectionPipesDictionary.Contains("Connections"))
            yield break;

        var dic = connectionPipesDictionary.OpenSubDictionary(tr, "Connections");

        foreach (var entry in dic) 
            yield return int.Parse(entry.Key);
    }

    /// <summary>
    /// Yields the ids of the stored connection pipes, or nothing when the Pipes dictionary has not
    /// been created.
    /// </summary>
    public IEnumerable<int> GetAllConnectionPipeIds(Transaction tr, DBDictionary connectionPipesDictionary)
    {
        if (!connectionPipesDictionary.Contains("Pipes"))
            yield break;

        var dic = connectionPipesDictionary.OpenSubDictionary(tr, "Pipes");

        foreach (var entry in dic)
            yield return int.Parse(entry.Key);
    }

    /// <summary>
    /// Returns null when the Pipes dictionary or the pipe is missing. It throws when no Connections
    /// list contains the pipe id, and it attaches the pipe only to the first main pipe whose list
    /// matches.
    /// </summary>
    public Pipe Load(SewageNetwork network, Transaction tr, DBDictionary connectionPipesDictionary, int connectionPipeId)
    {
        var pipesDic = connectionPipesDictionary.OpenSubDictionary(tr, "Pipes");
        if (pipesDic == null)
            return null;

        var pipe = pipeNod.Load(tr, pipesDic, connectionPipeId);
        if (pipe == null)
            return null;

        var associatedWithPipe = false;
        // find associated pipe
        var connectionsDic = connectionPipesDictionary.OpenSubDictionary(tr, "Connections");
        foreach (var connPipe in connectionsDic)
        {
            // The key is the id of the main pipe that this xrecord's list of connection pipes
            // hangs on.
            var id = int.Parse(connPipe.Key);

            var reader = connectionsDic.OpenXrecordReader(tr, connPipe.Key);

            if (reader.GetAllAs<int>().Contains(connectionPipeId))
            {
                var startPipe = network.GetPipe(id);
                var position = positionNod.Load(tr, connectionPipesDictionary, connectionPipeId);
                if (position == null)
                {
                    MyTraceSource.Error($"Connection position not found for connection pipe {connectionPipeId}");
                }

                // A connection pipe with no stored start shaft gets a default
                // ConnectionStartShaft.
                var startShaft = startShaftNod.Load(tr, connectionPipesDictionary, connectionPipeId) ?? new ConnectionStartShaft();

                network.AddConnectionPipe(pipe, startPipe, position.Value, startShaft, false);

                associatedWithPipe = true;
                break;
            }
        }

        if (!associatedWithPipe)
            throw new SewageNetworkException($"Connection pipe was loaded, but no associated pipe found.");

        return pipe;
    }

    /// <summary>
    /// Returns false and writes nothing while the pipe has no end pipe. Otherwise it records the
    /// link, the start shaft, the position and the pipe data, in that order.
    /// </summary>
    public bool Save(Pipe connectionPipe, SewageNetwork network, Transaction tr, DBDictionary connectionPipesDictionary)
    {
        var endPipe = network.GetEndPipe(connectionPipe);

        if (endPipe == null)  // connection pipe still not attached to main pipe
            return false;

        connectionPipesDictionary.UpgradeOpen();

        var endPipeId = endPipe.Id.ToString();
        UpdateConnections(connectionPipe, tr, connectionPipesDictionary, endPipeId);

        startShaftNod.Save(tr, connectionPipesDictionary, network.GetConnectionStartShaft(connectionPipe), connectionPipe.Id);
        positionNod.Save(tr, connectionPipesDictionary, network.GetConnectionPosition(connectionPipe.Id), connectionPipe.Id);

        SavePipe(connectionPipe, tr, connectionPipesDictionary);

        return true;
    }

    /// <summary>
    /// Appends the pipe id to the main pipe's list only if it is not already there. For example, an
    /// existing [7] becomes [7, 9] when pipe 9 is saved, and saving pipe 9 again leaves [7, 9]
    /// unchanged.
    /// </summary>
    private void UpdateConnections(Pipe connectionPipe, Transaction tr, DBDictionary connectionPipesDictionary, string pipeId)
    {
        var connectionsDic = connectionPipesDictionary.OpenOrCreateSubDictionary(tr, "Connections");
        var connectionsXrec = connectionsDic.OpenOrCreateXrecord(tr, pipeId);
        var reader = new XrecordReader(connectionsXrec);
        var connPipeIds = reader.GetAllAs<int>().ToList();
        if (!connPipeIds.Contains(connectionPipe.Id))
            connPipeIds.Add(connectionPipe.Id);

        connectionsXrec.SetData(new ResultBufferBuilder().Add(connPipeIds.ToArray()));
    }

    /// <summary>
    /// Removes any earlier entry for this pipe before PipeNod.Save, so the stored data is replaced
    /// rather than kept.
    /// </summary>
    private void SavePipe(Pipe connectionPipe, Transaction tr, DBDictionary connectionPipesDictionary)
    {
        var pipeId = connectionPipe.Id.ToString();

        var connectionsDic = connectionPipesDictionary.OpenOrCreateSubDictionary(tr, "Pipes");
        if (connectionsDic.Contains(pipeId))
            connectionsDic.Remove(pipeId);

        pipeNod.Save(tr, connectionsDic, connectionPipe);
    }
}
