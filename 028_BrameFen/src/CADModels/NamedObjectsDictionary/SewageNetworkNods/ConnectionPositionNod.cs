/*
 * Stores the position of each connection pipe as an xrecord in a "ConnectionPositions"
 * sub-dictionary keyed by the pipe id. Distance2d is held at index 0 and AngleDeg at index 1, and
 * Load reads the same indices back.
 */
using System.Numerics;
using Bricscad.ApplicationServices;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods;

internal class ConnectionPositionNod
{
    /// <summary>
    /// The sub-dictionary is opened with the create variant, so it is created if missing.
    /// </summary>
    public ConnectionPosition? Load(Transaction tr, DBDictionary inputPipesDictionary, int pipeId)
    {
        var key = pipeId.ToString();
        var dic = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "ConnectionPositions");
        if (dic == null)
            return null;

        var reader = dic.OpenXrecordReader(tr, key);

        return new ConnectionPosition
        {
            Distance2d = reader.GetDouble(0),
            AngleDeg = reader.GetDouble(1)
        };
    }

    public void Save(Transaction tr, DBDictionary inputPipesDictionary, ConnectionPosition position, int pipeId)
    {
        var key = pipeId.ToString();

        var dic = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "ConnectionPositions");
        dic.SetXrecordData(tr, key, CADTypedValueHelpers.Create(position.Distance2d), CADTypedValueHelpers.Create(position.AngleDeg));
    }
}
