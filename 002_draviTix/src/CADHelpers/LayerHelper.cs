/*
 * LayerProperties holds a requested layer change: a name, whether to create the layer, a colour
 * and a transparency. LayerHelper applies that change to the layer's table record inside a
 * transaction. The name resolves to an existing layer, to a newly created one, or to nothing, in
 * which case no change is made. An empty or null name targets layer zero.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using System;
using System.Drawing;
using Teigha.DatabaseServices;
using Teigha.Colors;

namespace _draviTix.CADHelpers
{
    class LayerProperties
    {
        public string? LayerName { get; private set; }
        public bool CreateIfNotFound { get; private set; }
        public Teigha.Colors.Color? FillColor { get; private set; }
        public Teigha.Colors.Transparency? Transparency { get; private set; }
        /// <summary>
        /// A name with no colour, no transparency and no create flag counts as no change, so
        /// SetLayerProperties returns at once.
        /// </summary>
        public bool HasChanges { get => FillColor is not null || Transparency.HasValue || CreateIfNotFound; }
        public LayerProperties(string layerName, bool createIfNotFound = false, System.Drawing.Color? fillColor = null, double? transparency = null)
        {
            this.LayerName = layerName;
            this.CreateIfNotFound = createIfNotFound;
            if (fillColor != null)
                this.FillColor = Teigha.Colors.Color.FromColor(fillColor.Value);

            if (transparency.HasValue)
            {
                // The input is read as a percentage and scaled to 0–255, then inverted into an
                // alpha value. For example, 40 becomes 102 and then alpha 153. Values above 100
                // are clamped to 255, which gives alpha 0.
                var t = transparency.Value * 2.55;
                if (t > byte.MaxValue)
                    t = byte.MaxValue;
                byte v = (byte)t;
                byte d = (byte)(byte.MaxValue - v);
                this.Transparency = new Transparency(d);
            }
        }
    }

    class LayerHelper
    {
        public const string DefaultLayer = "0";

        /// <summary>
        /// Opens its own transaction and commits it after the overload below has run.
        /// </summary>
        public static void SetLayerProperties(Document doc, LayerProperties properties)
        {
            using TransactionWrapper tw = doc.StartTransaction();
            SetLayerProperties(tw, properties);
            tw.Commit();
        }

        public static void SetLayerProperties(TransactionWrapper tw, LayerProperties properties)
        {
            if (!properties.HasChanges) return;
            LayerTable lt = tw.LayerTable;

            // Layer zero is the target unless a non-empty name picks another layer.
            ObjectId? lineLayerId = tw.Database.LayerZero;
            if (!string.IsNullOrEmpty(properties.LayerName))
            {
                if (!lt.Has(properties.LayerName))
                {
                    if (properties.CreateIfNotFound)
                    {
                        try
                        {
                            lineLayerId = CADLayerHelper.AddLayerIfDoesntExist(tw.Db, properties.LayerName);
                        }
                        catch (Exception)
                        {
                            // If creating the layer fails, the id becomes null and the method
                            // returns without changing anything or throwing.
                            lineLayerId = null;
                        }
                    }
                    else lineLayerId = null;
                }
                else lineLayerId = lt[properties.LayerName];
            }
            if (lineLayerId == null)
                return;

            var layerProperties = tw.GetObjectWrite<LayerTableRecord>(lineLayerId.Value);
            if (properties.FillColor is not null)
                layerProperties.Color = Teigha.Colors.Color.FromColor(properties.FillColor.ColorValue);
            if (properties.Transparency.HasValue)
                layerProperties.Transparency = properties.Transparency.Value;
        }
    }
}
