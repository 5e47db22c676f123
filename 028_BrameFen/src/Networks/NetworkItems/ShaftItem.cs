/*
 * Graph node that links a shaft to one input pipe, one output pipe and its pipe-to-shaft
 * connection pipes; its Id comes from the shaft.
 */
using BrameFen.SewageElements;

namespace BrameFen.Networks.NetworkItems;

public class ShaftItem : INetworkItem
{
    public int Id => Shaft.Id;
    public Shaft Shaft { get; private set; }
    public PipeItem InputPipe { get; set; }
    public PipeItem OutputPipe { get; set; }
    public List<ConnectionPipeToShaft> InputConnectionPipes = [];
    public ShaftItem(Shaft s) => Shaft = s;

}
