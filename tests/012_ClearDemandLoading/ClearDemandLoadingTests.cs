/*
 * Runs ClearDemandLoading.exe under Mono against a throwaway folder that stands in for HKLM, and
 * checks that it deletes the suite's application keys below each CAD product branch while leaving
 * another vendor's key in place. The keys are created as directories, and MONO_REGISTRY_PATH
 * points the child process at them. Standard input gets two empty lines before the output is read
 * to the end. Only then are the directories checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.ClearDemandLoadingTests
{
    public class ClearDemandLoadingTests
    {
        // Mono keeps HKLM in folders below MONO_REGISTRY_PATH, one lower-case folder a key.
        static string Key(string hklm, string path) => Path.Combine(hklm, "LocalMachine", path.ToLowerInvariant());

        [Fact]
        public void RemovesTheSuitesRegistrationsOfEveryCadProduct()
        {
            // A fresh GUID in "N" form (32 hex digits, no hyphens) gives each run its own registry
            // folder, so keys from earlier runs can't affect the result.
            string hklm = Path.Combine(Path.GetTempPath(), "hklm-" + Guid.NewGuid().ToString("N"));
            string[] ours =
            {
                @"software/Autodesk/AutoCAD/R24.1/ACAD-5101:409/Applications/TALNORIO ingenieursoftware",
                @"software/Autodesk/AutoCAD LT/R24/ACADLT-1/Applications/TALNORIO ingenieursoftware NET",
                @"software/Bricsys/ObjectDRX/V26x64/Applications/TALNORIO ingenieursoftware NET",
            };
            string other = @"software/Bricsys/ObjectDRX/V26x64/Applications/OtherVendor";
            foreach (string k in ours)
                Directory.CreateDirectory(Key(hklm, k));
            Directory.CreateDirectory(Key(hklm, other));

            // The executable path is quoted so that a base directory containing spaces stays one
            // argument to mono.
            var start = new ProcessStartInfo("mono", '"' + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClearDemandLoading.exe") + '"')
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = hklm;
            using (Process p = Process.Start(start))
            {
                p.StandardInput.WriteLine();
                p.StandardInput.WriteLine();
                // Reading all of standard output before WaitForExit keeps the child from blocking
                // on a full output pipe while the test waits for it.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Contains("Automatic loading has been disabled!", output);
            }

            foreach (string k in ours)
                Assert.False(Directory.Exists(Key(hklm, k)), k);
            // This key sits beside one of the deleted keys, so its survival shows deletion is
            // limited to the suite's names.
            Assert.True(Directory.Exists(Key(hklm, other)));
        }
    }
}
