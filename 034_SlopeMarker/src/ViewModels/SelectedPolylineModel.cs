/*
 * Pairs a selected polyline's database id with a stored length.
 */
using Teigha.DatabaseServices;

namespace SlopeMarker.ViewModels
{
    class SelectedPolylineModel
    {
        public double Length { get; set; }
        public ObjectId PolylineId { get; set; }

    }
}
