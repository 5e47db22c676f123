/*
 * Keeps one shared dictionary of shaft attribute modifiers keyed by start-shaft code, so every
 * instance sees the same user settings. The first construction loads the JSON stored in KSOpt2
 * into the static dictionary, then makes sure each key of ConnectionShaftStartLabel.BlockNames has
 * an entry and has each such entry load its attributes. Later instances reuse that same
 * dictionary. GetForCode looks a modifier up by code, and SaveSettings writes the whole dictionary
 * back as JSON.
 */
using MyLog;
using Newtonsoft.Json;
using BrameFen.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.CADModels.AttributeSettings
{
    /// <summary>
    /// Class which holds shaft modifiers - for each type of start shaft there is one (HR, HQ, HK)
    /// </summary>
    public class ConnectionShaftAttributeModifier
    {
        /// <summary>
        /// So user settings go to all tabs.
        /// </summary>
        private static Dictionary<string, ShaftAttributeModifier> currentBlocks;

        /// <summary>
        /// Refers to the same dictionary object as the static field, so an edit made through one
        /// instance is seen by all of them.
        /// </summary>
        private Dictionary<string, ShaftAttributeModifier> blocks;
        public IEnumerable<ShaftAttributeModifier> AllBlocks => blocks.Values;

        public ConnectionShaftAttributeModifier()
        {
            if (currentBlocks == null)
            {
                LoadSettings();
                // LoadSettings leaves the field null when the setting is empty or fails to parse,
                // and an empty dictionary is used then.
                currentBlocks = currentBlocks ?? new Dictionary<string, ShaftAttributeModifier>();
                foreach (var kvp in BrameFen.CADModels.Labels.ConnectionShaftStartLabel.BlockNames)
                {
                    ShaftAttributeModifier att;
                    // Saved entries are kept so user edits survive. A code missing from the saved
                    // JSON gets a new modifier built from its block name.
                    if (currentBlocks.ContainsKey(kvp.Key)) att = currentBlocks[kvp.Key];
                    else att = new ShaftAttributeModifier(kvp.Value);
                    att.LoadAttributes(true);
                    currentBlocks[kvp.Key] = att;
                }
            }
            blocks = currentBlocks;
        }

        public ShaftAttributeModifier GetForCode(string code)
        {
            // An unknown code falls back to the "HR" modifier. If "HR" is also absent, the indexer
            // throws KeyNotFoundException.
            if (blocks.ContainsKey(code))
            {
                return blocks[code];
            }
            else return blocks["HR"];
        }

        public void SaveSettings()
        {
            var text = JsonConvert.SerializeObject(blocks);
            Properties.KSOpt2.Default.AttributeConnectionShaftProperties = text;
            Properties.KSOpt2.Default.Save();
        }

        private bool LoadSettings()
        {
            try
            {
                var text = Properties.KSOpt2.Default.AttributeConnectionShaftProperties;
                if (string.IsNullOrEmpty(text)) return false;
                // On success this replaces the static dictionary, so it has to run before the
                // constructor fills in missing codes.
                var atts = JsonConvert.DeserializeObject<Dictionary<string, ShaftAttributeModifier>>(text);
                currentBlocks = atts;

                return true;
            }
            catch (Exception e1)
            {
                System.Diagnostics.Debug.WriteLine("Loading attributes from settings failed: " + e1);
                return false;
            }
        }
    }
}
