/*
 * Keeps display settings for each attribute of one block, keyed by attribute name, and uses them
 * to turn values into attribute text. LoadAttributes reads the block's attribute names and default
 * values from the active drawing and merges them into AttributeSettings without altering settings
 * already there. AddAttribute formats one value with its setting's number format, prefix and
 * suffix into a caller's dictionary, and AdjustAttributeVisibility hides attributes on a block
 * reference. Clone and AssignFrom move settings between modifiers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using CadPlugin.Common;
using System.Linq;
using System.Globalization;
using Teigha.Geometry;
using Bricscad.ApplicationServices;

#nullable enable
namespace BrameFen.CADModels.AttributeSettings
{
    public class ShaftAttributeModifier
    {
        public string BlockName { get; private set; }
        /// <summary>
        /// Filled only by LoadAttributes, which adds names and optionally removes stale ones;
        /// AddAttribute and AdjustAttributeVisibility only read it.
        /// </summary>
        public Dictionary<string, SingleAttributeSettings> AttributeSettings { get; private set; } = new Dictionary<string, SingleAttributeSettings>();
        private static Dictionary<string, SingleAttributeSettings> currentAttributes = null!;

        [JsonConstructor]
        public ShaftAttributeModifier(string blockName)
        {
            BlockName = blockName;
        }

        public void LoadAttributes(bool eraseNotFound = false)
        {
            var doc = Bricscad.ApplicationServices
                            .Application.DocumentManager.MdiActiveDocument;

            IEnumerable<KeyValuePair<string, string>>? blockAttributes = null;

            using (var tw = doc.StartTransaction(true))
            {
                // A reference can only be created from a definition present in the drawing, so a
                // missing block is loaded from the blocks folder first.
                if (!CADBlockHelper.DoesBlockNameExist(tw, BlockName))
                    CADBlockHelper.LoadBlockFromBlocksFolder(doc, BlockName);

                try
                {
                    // A temporary reference at the origin supplies the attribute names and default
                    // values and is erased right after. Any failure is swallowed and leaves
                    // blockAttributes null, so the method returns with the settings untouched.
                    var br = CADBlockHelper.CreateBlockReference(tw, BlockName, new Point2d());

                    blockAttributes = CADBlockHelper.ReadAllBlockAttributes(br, tw);
                    br.Erase();

                }
                catch { }
            }

            if (blockAttributes == null) return;

            ExtractAttributes(blockAttributes, eraseNotFound);
        }

        /// <summary>
        /// Only names present in both modifiers are copied; no entries are added or removed.
        /// </summary>
        public void AssignFrom(ShaftAttributeModifier modifier)
        {
            foreach (var item in AttributeSettings)
            {
                if (modifier.AttributeSettings.ContainsKey(item.Key))
                    item.Value.Assign(modifier.AttributeSettings[item.Key]);
            }
        }

        /// <summary>
        /// The new instance receives a copy of every attribute setting, so it holds the same
        /// settings as this modifier without sharing them.
        /// </summary>
        public ShaftAttributeModifier Clone()
        {
            var result = new ShaftAttributeModifier(BlockName);
            result.AttributeSettings = CloneDictionary(AttributeSettings);
            result.AssignFrom(this);
            return result;
        }

        private static Dictionary<string, SingleAttributeSettings> CloneDictionary(Dictionary<string, SingleAttributeSettings> source)
        {
            return source.ToDictionary(x => x.Key, x => x.Value.Clone());
        }


        // This does not change existing values of attributes
        private void ExtractAttributes(IEnumerable<KeyValuePair<string, string>> blockAttributes, bool removeNotFound = false)
        {
            // With settings A and B and block attributes B and C, removal leaves B, and the loop
            // below adds C. Without removal the result is A, B and C.
            if (removeNotFound)
            {
                // Erase attributes that were not found (disappeared from the block)
                var toErase = AttributeSettings.Keys.Except(blockAttributes.Select(x => x.Key)).ToList();

                foreach (var key in toErase)
                {
                    AttributeSettings.Remove(key);
                }
            }

            foreach (var item in blockAttributes.ToList())
            {
                // Existing entries keep their settings; only new names get a fresh setting whose
                // numeric flag is guessed from the default value. If a name repeats, the first
                // occurrence wins.
                if (AttributeSettings.ContainsKey(item.Key)) continue;

                var att = new SingleAttributeSettings(item.Key, item.Value);

                AttributeSettings[item.Key] = att;
            }
        }

        public void AddAttribute<T>(Dictionary<string, string> attributes,
                                    string attributeName, T attributeValue)
        {
            string? resultString = null;

            // Unknown or hidden attributes write nothing, so the caller's dictionary keeps any
            // earlier entry for that name.
            if (!AttributeSettings.ContainsKey(attributeName)) return;
            
            var attr = AttributeSettings[attributeName];

            if (!attr.IsVisible) return;

            if(attr.IsDouble)
            {
                // A double conversion is tried first, then an int conversion; an exception from
                // either only moves on to the next route.
                try
                {
                    double d = (double)Convert.ChangeType(attributeValue, typeof(double), CultureInfo.InvariantCulture)!;
                    resultString = d.ToStringInvariant(attr.IsDouble ? attr.DecimalPlaces : 0);
                }
                catch { }

                if (resultString == null)
                {
                    try
                    {
                        int i = (int)Convert.ChangeType(attributeValue, typeof(int), CultureInfo.InvariantCulture)!;
                        if (attr.IsDouble && attr.DecimalPlaces > 0)
                            resultString = i.ToString() + "." + string.Join("", Enumerable.Repeat("0", attr.DecimalPlaces));
                        else
                            resultString = i.ToString();
                    }
                    catch { }
                }
            }

            // A string that fails to parse under a numeric setting with decimal places leaves
            // resultString null, so only Prefix and Suffix are written. With a text setting,
            // Prefix "Nr. " and value S1, the result is "Nr. S1".
            if (resultString == null)
            {
                if (attributeValue is string val)
                {
                    if (attr.IsDouble && attr.DecimalPlaces > 0)
                    {
                        if (double.TryParse(val, NumberStyles.Float, 
                                            CultureInfo.InvariantCulture, out double d))
                        {
                            resultString = d.ToStringInvariant(attr.DecimalPlaces);
                        }
                    }
                    else
                    {
                        resultString = val;
                    }
                }
                else
                {
                    resultString = attributeValue!.ToString();
                }
            }

            resultString = attr.Prefix + resultString + attr.Suffix;
            resultString = resultString ?? "";

            attributes[attributeName] = resultString;
        }

        public void AdjustAttributeVisibility(Teigha.DatabaseServices.BlockReference br,
                                              TransactionWrapper tw)
        {
            // Invisible attributes
            var invisible = AttributeSettings.Where(x => !x.Value.IsVisible).Select(x => x.Key);
            // Only the names of hidden settings are passed on.
            CadPlugin.Common.CADBlockHelper.MakeAttributesInvisible(br, tw, new HashSet<string>(invisible));
        }
    }
    
}
