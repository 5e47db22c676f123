using CadPlugin.Common;
using Teigha.DatabaseServices;

namespace CadPlugin.LinetypeToolbars.Data
{
    /// <summary>How a measured line is drawn: linetype, its scale, colour, transparency and line weight.</summary>
    public class LinetypeType
    {
        public string PatternName { get; set; } = "Continuous";
        public ColorPersistence PatternColor { get; set; } = new ColorPersistence(System.Drawing.Color.FromArgb(110, 110, 110));
        /// <summary>Transparency in percent (0 to 90).</summary>
        public int TransparencyLevel { get; set; }
        public double Scale { get; set; } = 1;
        public LineWeight Weight { get; set; } = LineWeight.ByLayer;

        /// <summary>Draws the entity with the linetype (loaded into the drawing when it is missing there).</summary>
        public void ApplyPattern(Entity entity)
        {
            if (!entity.IsWriteEnabled)
                entity.UpgradeOpen();
            entity.LinetypeId = entity.Database.GetLineTypeId(PatternName);
            entity.LinetypeScale = Scale;
            entity.Color = Teigha.Colors.Color.FromColor(PatternColor.ToColor());
            entity.Transparency = new Teigha.Colors.Transparency((byte)(255 * (100 - TransparencyLevel) / 100));
            entity.LineWeight = Weight;
        }

        public LinetypeType Clone()
        {
            var clone = (LinetypeType)MemberwiseClone();
            clone.PatternColor = new ColorPersistence(PatternColor.ToColor());
            return clone;
        }

        public override string ToString() => PatternName;
    }
}
