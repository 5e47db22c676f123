/*
 * Copies per-attribute display settings for shafts into the "MainShaftAttributes" section, one
 * subdictionary per attribute key with five values each, and reads them back into a
 * ShaftAttributeModifier. The class is marked Obsolete as a warning, not an error, so code that
 * uses it still builds.
 */
using System;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

using RDB = Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    [Obsolete("Not saving to drawing anymore - use settings from computer.", false)]
    class ShaftAttributesNod : SectionNOD
    {
        public override string SectionName => "MainShaftAttributes";

        public ShaftAttributesNod(Bricscad.ApplicationServices.Document doc) : base(doc)
        {

        }

        public void Save(AttributeSettings.MainShaftAttributeModifier modifier)
        {
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary settingsDic = GetDbDictionary(tw);

                // Each attribute's dictionary key names its subdictionary; the five value names
                // inside must match the ones Load reads.
                foreach (var item in modifier.AttributeModifier.AttributeSettings)
                {
                    var attSetting = item.Value;

                    RDB.DBDictionary subDic = settingsDic.OpenOrCreateSubDictionary(tw, item.Key);
                    subDic.SetXrecordValue(tw, "IsVisible", attSetting.IsVisible);
                    subDic.SetXrecordValue(tw, "Prefix", attSetting.Prefix);
                    subDic.SetXrecordValue(tw, "Suffix", attSetting.Suffix);
                    subDic.SetXrecordValue(tw, "IsDouble", attSetting.IsDouble);
                    subDic.SetXrecordValue(tw, "DecimalPlaces", attSetting.DecimalPlaces);
                }
            }

            // Called only after the transaction block has ended, so it does not run inside the
            // drawing transaction.
            modifier.SaveSettings();
        }

        /// <summary>
        /// Only attributes already present in modifier.AttributeSettings are updated; keys stored
        /// in the drawing but unknown to the modifier are ignored.
        /// </summary>
        public void Load(AttributeSettings.ShaftAttributeModifier modifier)
        {
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary settingsDic = GetDbDictionary(tw);

                foreach (var item in modifier.AttributeSettings)
                {
                    var attSetting = item.Value;

                    // A failing read skips the rest of that attribute, though values assigned
                    // before the failure stay applied.
                    try
                    {
                        RDB.DBDictionary subDic = settingsDic.OpenOrCreateSubDictionary(tw, item.Key);
                        // IsVisible acts as the marker: a subdictionary without it, such as one
                        // just created by OpenOrCreateSubDictionary, leaves that attribute
                        // unchanged.
                        if (!subDic.Contains("IsVisible")) continue;

                        attSetting.IsVisible = subDic.GetXrecordValue<bool>(tw, "IsVisible");
                        attSetting.Prefix = subDic.GetXrecordValue<string>(tw, "Prefix");
                        attSetting.Suffix = subDic.GetXrecordValue<string>(tw, "Suffix");
                        attSetting.IsDouble = subDic.GetXrecordValue<bool>(tw, "IsDouble");
                        attSetting.DecimalPlaces = subDic.GetXrecordValue<int>(tw, "DecimalPlaces");
                    }
                    catch
                    {

                    }
                }
            }
        }
    }
}
