/*
 * Keeps the shared network id counter in the drawing. It is stored as an xrecord named LastId,
 * inside the NetworkIdEntry sub-dictionary under "C123KSOPT" in the named objects dictionary;
 * loading copies it into NetworkIdManager.Instance and saving writes it back.
 */
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;

namespace BrameFen.CADModels.NamedObjectsDictionary
{
    internal class NetworkIdManagerNod
    {
        public const string NetworkIdEntry = "NetworkIdManager";
        public const string LastId = "LastId";

        private Bricscad.ApplicationServices.Document doc;
        public NetworkIdManagerNod(Bricscad.ApplicationServices.Document doc)
        {
            this.doc = doc;
        }


        public void LoadLastNetworkId()
        {
            using (var tw = doc.StartTransaction(true))
            {
                var nod = tw.NOD.OpenOrCreateSubDictionary(tw.Tr, "C123KSOPT", NetworkIdEntry);
                if (nod == null) return;
                XrecordReader? reader = nod.OpenXrecordReader(tw.Tr, LastId);
                // A missing xrecord gives 0, so a drawing without a stored value starts the
                // counter at 0.
                int networkId = reader?.GetInt() ?? 0;
                NetworkIdManager.Instance.SetLastId(networkId);
            }
        }
        public void SaveLastNetworkId()
        {
            using (var tw = doc.StartTransaction(true))
            {
                var nod = tw.NOD.OpenOrCreateSubDictionary(tw.Tr, "C123KSOPT", NetworkIdEntry);
                // Overwrites the stored value with whatever the counter holds now, so ids handed
                // out after the last save are only kept once this runs again.
                nod.SetXrecordData(tw.Tr, LastId, NetworkIdManager.Instance.LastId.Create());
            }
        }
    }
}
