/*
 * Top-level "DwgData" section whose parent dictionary is the ObjectId given at construction,
 * returned by the GetParentDictionary override so the section tree hangs under it.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    public class DwgDataNOD : SectionNOD
    {
        public override string SectionName => "DwgData";

        ObjectId parentDicId;

        public DwgDataNOD(Document doc, ObjectId dbDictionary) : base(doc)
        {
            parentDicId = dbDictionary;
        }

        protected override ObjectId GetParentDictionary()
        {
            return parentDicId;
        }
    }
}
