/*
 * Holds a single ShaftAttributeModifier for the "AW_Schacht" block in a static field, so all
 * instances share one user setting. The first construction loads it from the JSON in
 * KSOpt2.AttributeProperties. If nothing loads, it creates a new modifier for the block name, then
 * has it load its attributes. Later instances reuse the same object, and SaveSettings writes it
 * back as JSON.
 */
using MyLog;
using Newtonsoft.Json;
using BrameFen.Properties;
using System;
using System.Linq;

namespace BrameFen.CADModels.AttributeSettings
{
    public class MainShaftAttributeModifier
    {
        /// <summary>
        /// So user settings go to all tabs.
        /// </summary>
        private static ShaftAttributeModifier currentModifier;

        private ShaftAttributeModifier attributeModifier;
        public ShaftAttributeModifier AttributeModifier => attributeModifier;
        public string BlockName => "AW_Schacht";

        public MainShaftAttributeModifier()
        {
            if (currentModifier == null)
            {
                LoadSettings();
                currentModifier = currentModifier ?? new ShaftAttributeModifier(BlockName);
                currentModifier.LoadAttributes(true);
                attributeModifier = currentModifier;
            }
            attributeModifier = currentModifier;
        }

        public void SaveSettings()
        {
            var text = JsonConvert.SerializeObject(attributeModifier);
            Properties.KSOpt2.Default.AttributeProperties = text;
            Properties.KSOpt2.Default.Save();
        }

        /// <summary>
        /// Calling this after construction replaces the shared static modifier, but instances
        /// already built keep the object they captured.
        /// </summary>
        public bool LoadSettings()
        {
            var text = Properties.KSOpt2.Default.AttributeProperties;
            // Empty text leaves the current modifier unchanged. Parse errors are caught, written
            // to debug output and reported as false.
            if (string.IsNullOrEmpty(text)) return false;
            try
            {
                var att = JsonConvert.DeserializeObject<ShaftAttributeModifier>(text);
                currentModifier = att;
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
