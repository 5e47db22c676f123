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
        [CommandMethod("123Ksopt")]
        public static void Ksopt() => KsoptCommands.StartKSoptNew(Doc);

        [CommandMethod("123KsoptFromBlocks")]
        public static void KsoptFromBlocks() => KsoptCommands.StartKSoptNewFromBlocks(Doc);

        [CommandMethod("123KsoptEdit")]
        public static void KsoptEdit() => KsoptCommands.StartKSoptEdit(Doc);

        [CommandMethod("123KsoptLoadIsybau")]
        public static void KsoptLoadIsybau() => KsoptCommands.CommandKSOPT_LoadIsybau();

        [CommandMethod("123KsoptCreatePath")]
        public static void KsoptCreatePath() => KsoptCommands.CommandKSOPT_CreatePath();

        [CommandMethod("123KsoptSaveIsybau")]
        public static void KsoptSaveIsybau() => KsoptCommands.CommandKSOPT_SaveIsybau();

        [CommandMethod("123KsoptRefreshAllLS")]
        public static void KsoptRefreshAllLS() => KsoptCommands.RefreshAllLS();
    }
}
