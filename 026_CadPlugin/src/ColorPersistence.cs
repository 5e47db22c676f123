namespace CadPlugin
{
    /// <summary>
    /// A colour as the settings store it: plain ARGB values, so the XML serializer of the settings
    /// can write and read it back.
    /// </summary>
    [System.Serializable]
    public class ColorPersistence
    {
        public int A { get; set; } = 255;
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public ColorPersistence() { }

        public ColorPersistence(System.Drawing.Color color)
        {
            A = color.A; R = color.R; G = color.G; B = color.B;
        }

        public System.Drawing.Color ToColor() => System.Drawing.Color.FromArgb(A, R, G, B);
    }
}
