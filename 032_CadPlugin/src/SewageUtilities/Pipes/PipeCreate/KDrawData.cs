using Teigha.Geometry;

namespace SewageUtilities.Pipes.PipeCreate;

/// <summary>
/// Points of one designed pipe for KDraw.DrawPipe: its ends, the optional shaft centres (the
/// length is measured between them) and the intermediate points of the pipe axis.
/// </summary>
public class KDrawDataSinglePipe
{
    public Point3d StartPipe { get; set; }
    public Point3d EndPipe { get; set; }
    public Point3d? StartShaft { get; set; }
    public Point3d? EndShaft { get; set; }
    public List<Point3d> LHPPoints { get; set; } = new();
}

/// <summary>
/// Points of the 3D polyline that KDraw.DrawFinal draws through a run of pipes and shafts.
/// </summary>
public class KDrawDataFinal
{
    public List<Point3d> Points { get; } = new();

    public void AddShaft(Point3d center) => Points.Add(center);

    /// <summary>
    /// A shaft with inner slope: the incoming pipe end, the shaft centre and the outgoing pipe end.
    /// </summary>
    public void AddShaft(Point3d? pipeIn, Point3d center, Point3d? pipeOut)
    {
        if (pipeIn.HasValue) Points.Add(pipeIn.Value);
        Points.Add(center);
        if (pipeOut.HasValue) Points.Add(pipeOut.Value);
    }
}
