namespace CadPlugin.PointReduction.PerformanceTesting
{
    /// <summary>
    /// Where the performance tests write their progress text.
    /// </summary>
    interface ITestOutput
    {
        void Write(string s);
    }
}
