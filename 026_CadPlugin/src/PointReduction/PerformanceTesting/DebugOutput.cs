/*
 * Sends test output to attached debug listeners through Debug.Write.
 */
using System.Diagnostics;

namespace CadPlugin.PointReduction.PerformanceTesting
{
    class DebugOutput : ITestOutput
    {
        public void Write(string s)
        {
            Debug.Write(s);
        }
    }
}
