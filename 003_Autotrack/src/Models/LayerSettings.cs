/*
 * Holds the names of the four layers the plugin draws on, and each name change raises a
 * notification. InitializeLayers creates any missing layer in a document and colours the Mark
 * layer with the Mark hatch colour from GlobalSettings.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.DatabaseServices.Filters;
using Teigha.Geometry;

namespace Autotrack.Models
{
    public class LayerSettings : Notify
    {
        public string Vehicle
        {
            get => vehicle;
            set
            {
                vehicle = value;
                OnPropertyChanged(nameof(Vehicle));
            }
        }

        public string Outline
        {
            get => outline;
            set
            {
                outline = value;
                OnPropertyChanged(nameof(Outline));
            }
        }

        public string Mark
        {
            get => mark;
            set
            {
                mark = value;
                OnPropertyChanged(nameof(Mark));
            }
        }
        public string Trace
        {
            get => trace;
            set
            {
                trace = value;
                OnPropertyChanged(nameof(Trace));
            }
        }

        /// <summary>
        /// The document is locked only around the transaction that writes the Mark layer record,
        /// whose id comes from AddLayerIfDoesntExist.
        /// </summary>
        public void InitializeLayers(Document doc)
        {
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, Vehicle);
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, Outline);
            var markId = CADLayerHelper.AddLayerIfDoesntExist(doc.Database, Mark);

            using (doc.LockDocument())
            {
                using (var t = doc.StartTransaction())
                {
                    var m = t.GetObjectWrite<LayerTableRecord>(markId);
                    m.Color = Color.FromColor(myPlugin.DI.Get<GlobalSettings>().ColorSettings.Mark.HatchColor);
                    t.Commit();
                }
            }

            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, Trace);
        }

        private string vehicle = "123_Track_Fahrzeug";
        private string outline = "123_Track_Konstruktion";
        private string mark = "123_Track_Zeichnen";
        private string trace = "123_Track_Leitpunkt";
    }
}
