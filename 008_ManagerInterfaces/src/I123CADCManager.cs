/*
 * Declares an IUnknown-only COM contract for module activation checks, an activation dialog and
 * the current version.
 */
using System.Runtime.InteropServices;

namespace Manager.Interfaces
{
    [ComVisible(true)]
    [Guid("0a4cfd52-ed41-4098-9a71-be41142dcfae")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface I123CADCManager
    {
        int IsModuleActivated(int version, int index);
        /// <summary>
        /// COM has no overloads, so type library export gives this second form a decorated name.
        /// </summary>
        int IsModuleActivated(int version, int index, string info);
        void ShowActivationDialog(int version);
        int GetCurrentVersion();
    }
}
