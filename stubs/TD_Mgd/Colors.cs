// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.Colors).
using System;

namespace Teigha.Colors
{
    /// <summary>
    /// ByBlock and ByLayer have each other's numbers here. In the Teigha and AutoCAD APIs ByLayer
    /// is 0xC0 and ByBlock is 0xC1, so casting the same number gives the other method in this stub.
    /// </summary>
    public enum ColorMethod { ByBlock = 0xC0, ByLayer = 0xC1, ByColor = 0xC2, ByAci = 0xC3, Foreground = 0xC5, None = 0xC8 }

    public sealed class Color
    {
        Color(ColorMethod m, short index, byte r, byte g, byte b) { ColorMethod = m; ColorIndex = index; Red = r; Green = g; Blue = b; }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByAci => ColorMethod == ColorMethod.ByAci;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;
        public string ColorNameForDisplay => ToString();
        public static Color FromRgb(byte r, byte g, byte b) => new Color(ColorMethod.ByColor, -1, r, g, b);
        public static Color FromColorIndex(ColorMethod m, short index)
        {
            if (m == ColorMethod.ByLayer) index = 256; else if (m == ColorMethod.ByBlock) index = 0;
            var c = AciToRgb(index);
            return new Color(m, index, c.R, c.G, c.B);
        }
        public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);
        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);
        public int EntityColorValue => IsByColor ? (Red << 16) | (Green << 8) | Blue : ColorIndex;
        /// <summary>
        /// Only ACI 1 to 6, 8 and 9 get their own RGB here, and every other index, such as 250,
        /// gives white. The real 256-entry palette gives many of those indices other colours, for
        /// example 250 is a dark grey.
        /// </summary>
        static System.Drawing.Color AciToRgb(short i)
        {
            switch (i)
            {
                case 1: return System.Drawing.Color.FromArgb(255, 0, 0);
                case 2: return System.Drawing.Color.FromArgb(255, 255, 0);
                case 3: return System.Drawing.Color.FromArgb(0, 255, 0);
                case 4: return System.Drawing.Color.FromArgb(0, 255, 255);
                case 5: return System.Drawing.Color.FromArgb(0, 0, 255);
                case 6: return System.Drawing.Color.FromArgb(255, 0, 255);
                case 8: return System.Drawing.Color.FromArgb(128, 128, 128);
                case 9: return System.Drawing.Color.FromArgb(192, 192, 192);
                default: return System.Drawing.Color.FromArgb(255, 255, 255);
            }
        }
        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => EntityColorValue ^ (int)ColorMethod;
        public override string ToString() => IsByLayer ? "BYLAYER" : IsByBlock ? "BYBLOCK" : IsByColor ? $"{Red},{Green},{Blue}" : ColorIndex.ToString();
        // The text form written into the stand-in drawing files.
        internal string Save() => IsByColor ? $"rgb:{Red},{Green},{Blue}" : IsByLayer ? "bylayer" : IsByBlock ? "byblock" : ColorIndex.ToString();
        internal static Color Load(string s)
        {
            if (s == "bylayer") return FromColorIndex(ColorMethod.ByLayer, 256);
            if (s == "byblock") return FromColorIndex(ColorMethod.ByBlock, 0);
            if (s.StartsWith("rgb:")) { var p = s.Substring(4).Split(','); return FromRgb(byte.Parse(p[0]), byte.Parse(p[1]), byte.Parse(p[2])); }
            return FromColorIndex(ColorMethod.ByAci, short.Parse(s));
        }
    }

    public struct EntityColor
    {
        public EntityColor(byte r, byte g, byte b) { Red = r; Green = g; Blue = b; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public struct Transparency
    {
        public Transparency(byte alpha) { Alpha = alpha; }
        public byte Alpha { get; }
    }
}
