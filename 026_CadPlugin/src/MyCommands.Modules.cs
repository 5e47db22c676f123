using Bricscad.ApplicationServices;
using CadPlugin.Commands;
using Teigha.Runtime;

namespace CadPlugin
{
    /// <summary>
    /// Commands of the jobs whose modules are not built yet (007, 028, 032 and the
    /// toolbar, point reduction and position subsystems); this part joins the build with them.
    /// "123Inventary", "123DC" and "123DTM_NEW" are not here: myPlugin.cs compiles them at run time.
    /// </summary>
    public partial class MyCommands
    {
    }
}
