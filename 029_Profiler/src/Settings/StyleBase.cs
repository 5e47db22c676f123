/*
 * Plain holders of drawing values (line color and size, text color and size) behind IStyle;
 * PointStyle adds a point draw style. AppSettings builds each of its default styles from
 * StyleBase.
 */
using Profiler.Enums;
using System.Drawing;

namespace Profiler.Settings
{
    public class StyleBase : IStyle
    {
        public Color Color { get; set; }
        public int Size { get; set; }
        public Color TextColor { get; set; }
        public int TextSize { get; set; }

        public StyleBase(Color color, int size, Color textColor, int textSize)
        {
            Color = color;
            Size = size;
            TextColor = textColor;
            TextSize = textSize;
        }
    }

    public class PointStyle : StyleBase
    {
        public PointDrawStyle PointStyleType { get; set; }

        public PointStyle(Color color, int size, Color textColor, int textSize, PointDrawStyle p)
            : base(color,size,textColor,textSize) 
        {
            PointStyleType = p;
        }
    }
}
