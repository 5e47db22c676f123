/*
 * Network graph nodes for connection pipes. The base class holds the pipe, its start shaft and its
 * position. Each subclass maps InputItem onto a typed downstream pipe or shaft.
 */
using MyUtilities.Helpers;
using MyUtilities.MyMath;
using BrameFen.SewageElements;

namespace BrameFen.Networks.NetworkItems;

public abstract class ConnectionPipeItem(Pipe p) : INetworkItem
{
    public virtual INetworkItem InputItem { get; set; }
    public int Id => Pipe.Id;
    public Pipe Pipe { get; } = p;
    public ShaftItem StartShaft { get; set; }
    public ConnectionPosition Connection { get; set; } = default;
}

public class ConnectionPipeToPipe(Pipe p) : ConnectionPipeItem(p)
{
    public PipeItem DownstreamPipe { get; set; }
    /// <summary>
    /// Assigning an item of the wrong node type throws InvalidCastException from the cast.
    /// </summary>
    public override INetworkItem InputItem { get => DownstreamPipe; set => DownstreamPipe = (PipeItem)value; }
}
public class ConnectionPipeToShaft(Pipe p) : ConnectionPipeItem(p)
{
    public ShaftItem DownstreamShaft { get; set; }
    public override INetworkItem InputItem { get => DownstreamShaft; set => DownstreamShaft = (ShaftItem)value; }
}

public struct ConnectionPosition(double distance, double angleDeg)
{
    public double Distance2d { get; set; } = distance;
    public double AngleDeg { get; set; } = angleDeg;
    /// <summary>
    /// Derived from AngleDeg on every read; for example, 180 gives π.
    /// </summary>
    public double AngleRad => AngleDeg.DegreesToRadians();
}
