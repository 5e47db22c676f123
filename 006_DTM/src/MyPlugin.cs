/*
 * Implements the application load and unload hooks; both do nothing.
 */
namespace DTM
{
  public class MyPlugin: Teigha.Runtime.IExtensionApplication
  {
    public void Initialize()
    {
    }

    public void Terminate()
    {
    }
  }
}
