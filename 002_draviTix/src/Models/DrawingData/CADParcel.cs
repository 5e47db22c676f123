/*
 * Pairs a loaded parcel record with the drawing object ids of its outline, name, name point and
 * hatch. Id reads through Source, so Source must be set before Id is read.
 */
using _draviTix.Models.NAS.Models.Core;
using Teigha.DatabaseServices;

namespace _draviTix.Models.DrawingData
{
    class CADParcel
    {
        public const string Description = "Parcel (AX_Flurstueck)";
        public string Id { get => Source.Id; }
        public NAS_Flurstueck Source { get; set; }
        public ObjectId PolylinedId { get; set; }
        public ObjectId NameId { get; set; }
        public ObjectId NamePointId { get; set; }
        public ObjectId HatchId { get; set; }
    }
}
