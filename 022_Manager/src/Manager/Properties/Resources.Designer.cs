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

        internal static global::System.Drawing.Bitmap active_green_2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("active_green_2");

        internal static global::System.Drawing.Bitmap warning => (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning");

        internal static global::System.Drawing.Bitmap error => (global::System.Drawing.Bitmap)ResourceManager.GetObject("error");

        internal static global::System.Drawing.Bitmap inactive => (global::System.Drawing.Bitmap)ResourceManager.GetObject("inactive");
    }
}
