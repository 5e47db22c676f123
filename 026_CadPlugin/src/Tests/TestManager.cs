/*
 * Debug-only test hook: calls to RunTests are dropped outside DEBUG builds, and it runs nothing
 * unless RunTestFlag is set.
 */
using CadPlugin.Tests.Inventories;
using System.Diagnostics;

namespace CadPlugin.Tests
{
    public class TestManager
    {
        private static bool firstRun = true;
        public static bool RunTestFlag = false;

        [Conditional("DEBUG")]
        public static void RunTests()
        {
            if (!RunTestFlag)
                return;
            // The first call only clears firstRun; each later call runs the test.
            if (firstRun)
            {
                firstRun = false;
            }
            else
                InventoryDrawerSanierung_Test.Test();
        }
    }
}
