/*
 * Pairs a loaded building record with the drawing object ids of its outline, house number text and
 * hatch, and takes its Id from that record.
 */
using _draviTix.Models.NAS.Models.Core;
using Teigha.DatabaseServices;

namespace _draviTix.Models.DrawingData
{
    class CADBuilding
    {
        public const string Description = "Building (AX_Gebaeude)";
        public string Id { get => Source.Id; }
        public NAS_Gebaude Source { get; set; }
        public ObjectId PolylinedId { get; set; }
        public ObjectId HouseNumberId { get; set; }
        public ObjectId HatchId { get; set; }
    }
}
