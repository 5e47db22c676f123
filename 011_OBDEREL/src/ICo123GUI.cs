/*
 * Declares a COM-visible, IUnknown-based interface whose four parameterless methods each hand COM
 * callers a bool result.
 */
using System.Runtime.InteropServices;

namespace OBDEREL
{ 
    
    [ComVisible(true)]
    [Guid("7A615D9C-33F2-4709-B058-31423FE91993")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICo123GUI
    {
        bool Execute123LSOPT();

        bool Execute123QSOPT();

        bool Execute123QSELLING();

        bool Execute123AXOPT();
    }
    
} // namespace OBDEREL
