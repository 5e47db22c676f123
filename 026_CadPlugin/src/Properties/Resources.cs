/*
 * Gives typed access to the assembly's embedded resources through one ResourceManager, which is
 * created on first use and reused afterwards. resourceCulture is left null here, so each lookup
 * uses the current UI culture.
 */
namespace CadPlugin.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on the first access. It is bound to the resource name
                // and to this assembly, so both bitmap properties below read from the same place.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CadPlugin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// GetObject returns null when no resource has this name, and the cast then yields null
        /// rather than throwing.
        /// </summary>
        internal static System.Drawing.Bitmap up_arrow1 => (System.Drawing.Bitmap)ResourceManager.GetObject("up_arrow1", resourceCulture);
        
        internal static System.Drawing.Bitmap down_arrow1 => (System.Drawing.Bitmap)ResourceManager.GetObject("down_arrow1", resourceCulture);
    }
}
