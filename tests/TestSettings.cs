using System;
using Xunit;

// Tests share the per-user registry (HKCU\Software\talnorio) and process-wide singletons, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a static method in a new application domain, so that the singletons it builds
    /// (DirectoryManager, ConfigManager, MyTraceSource) start from the registry as the test set it.
    /// </summary>
    public static class Isolated
    {
        public static string Run(CrossAppDomainDelegate action)
        {
            AppDomain domain = AppDomain.CreateDomain("isolated", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(action);
                return domain.GetData("result") as string;
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public static void Return(string result) => AppDomain.CurrentDomain.SetData("result", result);
    }
}
