/*
 * Collects the text, font, colours, placement and sidedness that TextSurface.Create reads to build
 * a text rectangle. Every setter stores its value without checks and returns the same builder, so
 * calls can be chained.
 */
using MyUtilities.Geometry;
using System.Diagnostics;
using System.Windows.Media;

namespace WpfLibrary.Surface
{
    public class TextSurfaceBuilder
    {
        public string Text { get; private set; } = "[no text]";
        public FontFamily Font { get; private set; } = new FontFamily("Arial");
        /// <summary>
        /// TextSurface uses this both as the font size and as the rectangle's height in world
        /// units.
        /// </summary>
        public double TextHeight { get; private set; } = 1.2;
        public System.Windows.Thickness Padding { get; private set; } = new System.Windows.Thickness(0);
        public Brush TextBrush { get; private set; } = Brushes.Black;
        public Brush BackgroundBrush { get; private set; } = Brushes.Transparent;
        /// <summary>
        /// For the default up of world Z, TextSurface picks world X as the horizontal axis, so the
        /// text stands in the X-Z plane.
        /// </summary>
        public Vector3d UpDirection { get; private set; } = Vector3d.ZAxis;

        /// <summary>
        /// Hidden from the debugger so that only the Origin property is shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point3d origin = new Point3d();
        public Point3d Origin { get => origin; private set => origin = value; }
        /// <summary>
        /// Which point of the rectangle Origin marks; the default MiddleCenter centres the
        /// rectangle on Origin.
        /// </summary>
        public Alignment OriginAlignment { get; private set; } = Alignment.MiddleCenter;
        /// <summary>
        /// Alignment of the TextBlock inside its layout box, as opposed to where the rectangle sits
        /// in space.
        /// </summary>
        public Alignment TextAlignment { get; private set; } = Alignment.MiddleCenter;
        public bool ShowBothSides { get; private set; } = true;
        /// <summary>
        /// Read only when ShowBothSides is true; it mirrors the back face's texture so the back
        /// reads left to right.
        /// </summary>
        public bool FlipBackText { get; private set; } = true;


        public TextSurfaceBuilder SetText(string text)
        {
            Text = text;
            return this;
        }
        public TextSurfaceBuilder SetFont(FontFamily font)
        {
            Font = font;
            return this;
        }
        public TextSurfaceBuilder SetTextHeight(double height)
        {
            TextHeight = height;
            return this;
        }
        public TextSurfaceBuilder SetPadding(System.Windows.Thickness t)
        {
            Padding = t;
            return this;
        }
        /// <summary>
        /// Applies the same padding to all four sides.
        /// </summary>
        public TextSurfaceBuilder SetPadding(double p)
        {
            Padding = new System.Windows.Thickness(p);
            return this;
        }
        public TextSurfaceBuilder SetTextBrush(Brush b)
        {
            TextBrush = b;
            return this;
        }
        /// <summary>
        /// Wraps the colour in a new SolidColorBrush and stores it as SetTextBrush does.
        /// </summary>
        public TextSurfaceBuilder SetTextColor(System.Windows.Media.Color c)
        {
            return SetTextBrush(new System.Windows.Media.SolidColorBrush(c));
        }
        public TextSurfaceBuilder SetBackgroundBrush(Brush b)
        {
            BackgroundBrush = b;
            return this;
        }
        public TextSurfaceBuilder SetBackgroundColor(System.Windows.Media.Color c)
        {
            return SetBackgroundBrush(new System.Windows.Media.SolidColorBrush(c));
        }
        public TextSurfaceBuilder SetUpDirection(Vector3d up)
        {
            UpDirection = up;
            return this;
        }
        public TextSurfaceBuilder SetOrigin(Point3d p)
        {
            Origin = p;
            return this;
        }
        public TextSurfaceBuilder SetTextAlignment(Alignment a)
        {
            TextAlignment = a;
            return this;
        }
        public TextSurfaceBuilder SetOriginAlignment(Alignment o)
        {
            OriginAlignment = o;
            return this;
        }
        public TextSurfaceBuilder SetShowBothSides(bool b)
        {
            ShowBothSides = b;
            return this;
        }
        public TextSurfaceBuilder SetFlipBackText(bool b)
        {
            FlipBackText = b;
            return this;
        }
    }
}
