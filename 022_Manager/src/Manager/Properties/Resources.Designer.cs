namespace Manager.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx (module status icons).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Manager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The images are kept as PNG bytes; each access decodes a new Bitmap.
        /// </summary>
        private static global::System.Drawing.Bitmap Image(string name)
        {
            return new global::System.Drawing.Bitmap(new global::System.IO.MemoryStream((byte[])ResourceManager.GetObject(name)));
        }

        internal static global::System.Drawing.Bitmap active_green_2 => Image("active_green_2");

        internal static global::System.Drawing.Bitmap warning => Image("warning");

        internal static global::System.Drawing.Bitmap error => Image("error");

        internal static global::System.Drawing.Bitmap inactive => Image("inactive");
    }
}
