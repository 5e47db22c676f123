using Teigha.DatabaseServices;

namespace FileConverter.Services.Formats
{
    /// <summary>
    /// The polyline LandXMLDrawer made for one axis, and its layer.
    /// </summary>
    internal class DrawnAxis
    {
        public string LayerId { get; set; }
        public ObjectId PolylineId { get; set; }
    }
}
