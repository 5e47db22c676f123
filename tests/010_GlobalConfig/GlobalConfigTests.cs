/*
 * Checks the configuration library. Inside an isolated run it makes the document folders under a
 * test installation root and reads config sections. Separately, a registry wrapper writes values
 * and reads several back into a dictionary.
 */
using System.Collections.Generic;
using System.IO;
using GlobalConfig;
using Microsoft.Win32;
using Xunit;

namespace Tests.GlobalConfigTests
{
    public class GlobalConfigTests
    {
        [Fact]
        public void DocumentFoldersAreMadeAndConfigSectionsRead()
        {
            string root = Installation.Make();
            // The isolated run returns one string, so three results are joined with '|': the log
            // folder, the configured log level, and whether a missing section comes back null.
            string result = Isolated.Run(() =>
                Isolated.Return(DirectoryManager.Instance.DocumentsLogDir + "|" +
                                ConfigManager.Instance.GetSection("logs")?["config"]?["log_level"]?.InnerText + "|" +
                                (ConfigManager.Instance.GetSection("missing") == null)));
            string[] parts = result.Split('|');
            Assert.True(Directory.Exists(parts[0]));
            // The whole folder set is made under the installation's documents folder, not just the
            // log folder.
            foreach (string folder in new[] { "Logs", "ASCII", "Profiler", "Sewage" })
                Assert.True(Directory.Exists(Path.Combine(root, "documents", folder)), folder);
            Assert.Equal("warning, error, critical", parts[1]);
            Assert.Equal("True", parts[2]);
        }

        [Fact]
        public void RegistryWrapperReadsSeveralValuesIntoTheDictionary()
        {
            var wrapper = new RegistryWrapper(RegistryHive.CurrentUser);
            wrapper.SetValues(@"Software\talnorio\Test", new Dictionary<string, string> { { "A", "1" }, { "B", "2" } });
            var values = new Dictionary<string, string> { { "A", null }, { "B", null }, { "C", "x" } };
            // Each key of the dictionary is read from the registry key; C has no value there, so
            // its "x" is replaced by null.
            wrapper.GetValues(@"Software\talnorio\Test", values);
            Assert.Equal("1", values["A"]);
            Assert.Equal("2", values["B"]);
            Assert.Null(values["C"]);
        }
    }
}
