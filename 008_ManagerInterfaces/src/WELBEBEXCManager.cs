/*
 * Empty COM-visible class; the public parameterless constructor lets COM clients create instances.
 */
using System.Runtime.InteropServices;

namespace Manager.Interfaces
{
    [ComVisible(true)]
    [Guid("F36BD26D-14D3-426C-8F9E-0207D92EBB3D")]
    public class WELBEBEXCManager
    {
        public WELBEBEXCManager()
        {
        }
    }
}
