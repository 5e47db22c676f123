/*
 * Graph node that links a pipe to its start and end shafts and to its pipe-to-pipe connection
 * pipes; its Id comes from the pipe.
 */
using BrameFen.SewageElements;

namespace BrameFen.Networks.NetworkItems;

public class PipeItem : INetworkItem
{
    public int Id => Pipe.Id;
    public Pipe Pipe { get; private set; }
    public ShaftItem StartShaft { get; set; }
    public ShaftItem EndShaft { get; set; }
    public List<ConnectionPipeToPipe> ConnectionPipes { get; } = [];
    public PipeItem(Pipe p)
    {
        Pipe = p;
    }
}
