using System.Xml.Serialization;
using Teigha.DatabaseServices;
using CadPlugin.HatchToolbars.Menu.GalleryItems;
using Solid = CadPlugin.HatchToolbars.Menu.GalleryItems.Solid;

namespace CadPlugin.HatchToolbars.Data
{
    /// <summary>
    /// How an area is hatched: the pattern of a kind (predefined, solid or user-defined) with its
    /// colour and transparency; the kinds are listed for the XML serializer of the settings.
    /// </summary>
    [XmlInclude(typeof(Predefined)), XmlInclude(typeof(Solid)), XmlInclude(typeof(UserDefined))]
    public abstract class HatchType
    {
        public ColorPersistence PatternColor { get; set; } = new ColorPersistence(System.Drawing.Color.FromArgb(110, 110, 110));
        /// <summary>Transparency in percent (0 to 90).</summary>
        public int TransparencyLevel { get; set; } = 50;
        public double Scale { get; set; } = 1;
        public double Angle { get; set; }

        protected abstract void SetPattern(Hatch hatch);

        /// <summary>Fills the boundary with the pattern; the hatch follows the boundary (associative loop).</summary>
        public void ApplyPattern(Hatch hatch, Polyline boundary)
        {
            if (!hatch.IsWriteEnabled)
                hatch.UpgradeOpen();
            hatch.PatternScale = Scale;
            hatch.PatternAngle = Angle;
            SetPattern(hatch);
            hatch.Color = Teigha.Colors.Color.FromColor(PatternColor.ToColor());
            hatch.Transparency = new Teigha.Colors.Transparency((byte)(255 * (100 - TransparencyLevel) / 100));
            hatch.Associative = true;
            Attribute.Fill(hatch, boundary);
        }

        public HatchType Clone() => (HatchType)MemberwiseClone();
    }
}

// The kinds of hatch the toolbar offers.
namespace CadPlugin.HatchToolbars.Menu.GalleryItems
{
    using CadPlugin.HatchToolbars.Data;

    public class Predefined : HatchType
    {
        public string PatternName { get; set; } = "ANSI31";
        protected override void SetPattern(Hatch hatch) => hatch.SetHatchPattern(HatchPatternType.PreDefined, PatternName);
        public override string ToString() => PatternName;
    }

    public class Solid : HatchType
    {
        protected override void SetPattern(Hatch hatch) => hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
        public override string ToString() => "SOLID";
    }

    public class UserDefined : HatchType
    {
        public double Spacing { get; set; } = 1;
        public bool Double { get; set; }
        protected override void SetPattern(Hatch hatch)
        {
            hatch.PatternSpace = Spacing;
            hatch.PatternDouble = Double;
            hatch.SetHatchPattern(HatchPatternType.UserDefined, "_USER");
        }
        public override string ToString() => "_USER";
    }
}
