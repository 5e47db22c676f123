/*
 * Stores the ObjectIds of the SMP and DMP network polylines in the "NetworkLine" section and hands
 * them back to a NetworkPolylineManager on load.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using GE = Teigha.Geometry;
using RDB = Teigha.DatabaseServices;
using RXC = Teigha.Colors;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.NetworkLines;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
	class NetworkLineNOD : SectionNOD
	{
        public override string SectionName => "NetworkLine";

		public NetworkLineNOD(Bricscad.ApplicationServices.Document doc) : base(doc)
        {

		}

		public void Save(NetworkPolylineManager mgr)
        {
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary settingsDic = GetDbDictionary(tw);

                settingsDic.SetXrecordValue(tw, "PolylineSMP", mgr.PolylineSMPId);
                settingsDic.SetXrecordValue(tw, "PolylineDMP", mgr.PolylineDMPId);
            }
        }

        public void Load(NetworkPolylineManager mgr)
        {
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary settingsDic = GetDbDictionary(tw);
                // A missing section or a missing PolylineSMP key leaves the manager untouched;
                // PolylineDMP has no presence check of its own because Save writes both keys
                // together.
                if (settingsDic == null) return;
                if (!settingsDic.Contains("PolylineSMP")) return;

                var smpId = settingsDic.GetXrecordValue<RDB.ObjectId>(tw, "PolylineSMP");
                var dmpId = settingsDic.GetXrecordValue<RDB.ObjectId>(tw, "PolylineDMP");

                // The ids are passed on exactly as stored; nothing here checks what they refer to.
                mgr.AssignExisting(smpId, dmpId);
            }
        }
    }
}
