/*
 * Test output sink that discards every message it receives.
 */
namespace CadPlugin.PointReduction.PerformanceTesting
{
    class NoOutput : ITestOutput
    {
        public void Write(string s)
        {
        }
    }
}
