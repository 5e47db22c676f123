namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// For not in here specified polylines
    /// </summary>
    public class NAS_Polyline_Default : NASPolylineBase
    {
    }

    /// <summary>
    /// For not in here specified positions
    /// </summary>
    public class NAS_Position_Default : NASPositionBase
    {
    }
}
