/*
 * Hooks the assembly into the host's load and unload events and does nothing in either.
 */
using Teigha.Runtime;
namespace Klotoida
{
    public class MyPlugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
            
        }

        void IExtensionApplication.Terminate()
        {
           
        }
    }
}
