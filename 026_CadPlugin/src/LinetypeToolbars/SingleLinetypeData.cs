/*
 * Holds one linetype's display name, text size and pattern type. The copy constructor copies Name
 * and TextSize and takes a Clone of the pattern type rather than sharing its reference.
 * ApplyPattern passes the entity on to that pattern type.
 */
using Teigha.DatabaseServices;
using CadPlugin.LinetypeToolbars.Data;

namespace CadPlugin.LinetypeToolbars
{
    public class SingleLinetypeData
    {
        public string Name { get; set; }

        public double TextSize { get; set; }

        public LinetypeType LinetypeType { get; set; }

        public SingleLinetypeData()
        {
            Name = "[Längen-Stempel]";
            TextSize = 1.0;
            LinetypeType = new LinetypeType();
        }

        public SingleLinetypeData(SingleLinetypeData data)
        {
            Name = data.Name;
            TextSize = data.TextSize;
            LinetypeType = data.LinetypeType.Clone();
        }

        public void ApplyPattern(Entity h)
        {
            LinetypeType.ApplyPattern(h);
        }
    }
}
