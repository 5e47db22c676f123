/*
 * View row for one XML element type, showing its count and support flag. The draw flag and the
 * hatch colour are not stored here. IsDrawn reads and writes the shared NASDefinitionManager entry
 * for XmlName, and HatchColor edits the looked-up definition.
 */
using _draviTix.Models.DrawingData;
using System.Drawing;

namespace _draviTix.ViewModel.LoadSelectionModels
{
    internal class SingleDisplayItem : Notify
    {
        public SingleDisplayItem(string xmlName, int count, bool isSupported)
        {
            XmlName = xmlName;
            definition = NASDefinitionManager.Instance.GetDefinitionFor(xmlName);
            Count = count;
            IsSupported = isSupported;
            // HasHatch stays false for unsupported types, even when the definition has a hatch.
            HasHatch = isSupported && definition.HasHatch;
            Comment = isSupported ? "vordefiniert" : "";
        }


        public string XmlName { get; }
        private ItemDefinition definition { get; }

        public int Count { get; }
        public bool IsSupported { get; }
        public bool IsDrawn
        {
            get => NASDefinitionManager.Instance.GetIsDrawn(XmlName);
            set => OnPropertyChanged(() => NASDefinitionManager.Instance.SetIsDrawn(XmlName, value));
        }

        public bool HasHatch { get; }
        public Color HatchColor
        {
            get => definition.HatchColor;
            // Setting the hatch colour also overwrites the definition's general Color with the
            // same value.
            set => OnPropertyChanged(() => { definition.HatchColor = value; definition.Color = value; });
        }
        public string Comment { get; }
    }
}
