using _draviTix.CADHelpers;
using _draviTix.Models.NAS;
using BCad = Bricscad.ApplicationServices;

using System.Linq;
using System.Drawing;
using BDS = Bricscad.Runtime;

namespace _draviTix.Models.DrawingData
{
    /// <summary>
    /// Should be placed in <see cref="NASItemNode"/>
    /// describes definition logic and attributes for the given drawn item
    /// </summary>
    public class ItemDefinition
    {
        /// <summary>
        /// Every layer created from a definition begins with this prefix, which keeps the add-in's
        /// layers grouped apart from the user's layers.
        /// </summary>
        public const string LayerPrefix = "123_NAS_";

        /// <summary>
        /// Name of the item, should correlate to <see cref="NASModel.FType"/> values. 
        /// Read from the database and used for identifying the definition for the given <see cref="NASItemNode"/>
        /// </summary>
        public NASType Name { get; private set; }

        /// <summary>
        /// Name of the layer to draw the object to, without the <see cref="LayerPrefix"/>
        /// </summary>
        public string LayerName { get; private set; }

        /// <summary>
        /// Name of the layer to draw the object's Hatch to, without the <see cref="LayerPrefix"/>
        /// If there is not provided <see cref="HasHatch"/>, then this property is not used
        /// </summary>
        public string LayerNameHatch { get; private set; }
        /// <summary>
        /// This layer receives polylines that could not be drawn as valid geometry. It shares the
        /// main color and is created on demand.
        /// </summary>
        public string LayerNameInvalidPolyline { get; private set; }

        /// <summary>
        /// Whether the object should get a Hatch (e.g. parcels are drawn with a green color inside).
        /// It is drawn with color by <see cref="HatchColor"/>
        /// </summary>
        public bool HasHatch { get; set; }

        /// <summary>
        /// Color of the Hatch which will be set for new layer
        /// </summary>
        public Color HatchColor { get; set; }

        /// <summary>
        /// Color of the object which will be new layer's default color
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Transparency of the Hatch. Sadly, it seems like the lowest value in CAD equals ~25%, so its values [0,1] has almost no difference
        /// </summary>
        public double Transparency { get; set; }

        protected ItemDefinition() { }

        /// <summary>
        /// If layerName is omitted, the type name is used. HasHatch depends only on whether
        /// fillColor was passed, because a supplied Color.Black still counts as a hatch.
        /// </summary>
        public ItemDefinition(string name, string layerName = null,
            Color? fillColor = null, Color? color = null, double? hatchTransparency = null)
        {
            var tmpName = name;
            var tmpLayer = layerName ?? name;
            var tmpHatchColor = fillColor ?? Color.Black;
            var tmpColor = color ?? Color.Black;

            // Transparency defaults to 0 when it is not given.
            Initialize(tmpName, tmpLayer, tmpHatchColor, tmpColor, hatchTransparency ?? 0, fillColor.HasValue);
        }

        protected void Initialize(string name, string layerName, Color hatchColor, Color color, double transparency, bool hasHatch)
        {
            Name = new NASType(name, true);
            LayerName = LayerPrefix + layerName;
            // For example, layerName "Flurstueck" gives "123_NAS_Flurstueck",
            // "123_NAS_Flurstueck_SolidSchraffur" and "123_NAS_Flurstueck_Invalid".
            LayerNameHatch = LayerName + "_SolidSchraffur";
            LayerNameInvalidPolyline = LayerName + "_Invalid";
            HatchColor = hatchColor;
            Color = color;
            Transparency = transparency;
            HasHatch = hasHatch;
        }

        /// <summary>
        /// Creates the Layer and Hach Layer with definition details
        /// </summary>
        /// <param name="doc"></param>
        public void VerifyLayerExists(BCad.Document doc)
        {
            // The hatch layer is always created, even when HasHatch is false.
            LayerHelper.SetLayerProperties(doc, new LayerProperties(LayerName, true, Color));
            LayerHelper.SetLayerProperties(doc, new LayerProperties(LayerNameHatch, true, HatchColor, Transparency));
        }

        public void VerifyPolylineErrorLayerExists(BCad.Document doc)
        {
            LayerHelper.SetLayerProperties(doc, new LayerProperties(LayerNameInvalidPolyline, true, Color));
        }
    }
}
