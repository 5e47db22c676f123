namespace Klotoida.Properties {
    /// <summary>The images the clothoid and arc dialogs show (Resources.resx).</summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Klotoida.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap d_cloth => (System.Drawing.Bitmap)ResourceManager.GetObject("d_cloth");

        internal static System.Drawing.Bitmap d_arc_2 => (System.Drawing.Bitmap)ResourceManager.GetObject("d_arc_2");
    }
}
