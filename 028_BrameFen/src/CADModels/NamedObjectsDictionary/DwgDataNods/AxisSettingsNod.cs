/*
 * Keeps one object id, the axis setting, in an xrecord under this document's section dictionary,
 * and moves it to and from an AxisSettingsData instance. Save writes it under the key "AxisPlId".
 * Load copies it back only when that key exists, so otherwise the instance keeps its current
 * AxisPlId.
 */
using Bricscad.ApplicationServices;
using BrameFen.CADModels.AxisSettings;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    internal class AxisSettingsNod : SectionNOD
    {
        public override string SectionName => "AxisSettings";
        public AxisSettingsNod(Document doc) : base(doc)
        {
        }


        public void Save(AxisSettingsData modifier)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);

                // The id is stored as a one-element array, which is why Load reads it back at
                // index 0.
                dic.SetXrecordValue(tw, "AxisPlId", new ObjectId[] { modifier.AxisPlId });
            }
        }

        public void Load(AxisSettingsData modifier)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                string key = "AxisPlId";
                if (dic.Contains(key))
                    modifier.AxisPlId = dic.GetXrecordValue<ObjectId>(tw, key, 0);
            }
        }
    }
}
