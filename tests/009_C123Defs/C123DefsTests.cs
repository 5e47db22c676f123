/*
 * Runs C123Defs.exe under mono with HOME pointed at a fresh temp folder, so its current-user
 * registry values land in Mono's file-based registry there, and reads them back from values.xml.
 * The test writes defaults with -init and then changes one stored value. It checks that -init
 * keeps the changed value while -force restores the default.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests.C123DefsTests
{
    public class C123DefsTests
    {
        /// <summary>
        /// One folder serves the whole test class, made unique per run by the GUID.
        /// </summary>
        static string home = Path.Combine(Path.GetTempPath(), "c123defs-" + Guid.NewGuid().ToString("N"));

        static void Run(string args)
        {
            var start = new ProcessStartInfo("mono", '"' + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C123Defs.exe") + "\" " + args)
            { UseShellExecute = false };
            // Only the child process sees the redirected HOME.
            start.EnvironmentVariables["HOME"] = home;
            using (Process p = Process.Start(start))
                p.WaitForExit();
        }

        // Mono keeps HKCU below $HOME/.mono/registry, one lower-case folder a key, values in values.xml.
        static XElement Value(string key, string name)
        {
            // Keys become lower-case folder names, so the key name is lowered to find its file.
            string file = Path.Combine(home, ".mono/registry/CurrentUser/software/talnorio", key.ToLowerInvariant(), "values.xml");
            // Single fails the test when the value is absent or listed twice.
            return XDocument.Load(file).Root.Elements("value").Single(v => (string)v.Attribute("name") == name);
        }

        [Fact]
        public void WritesTheDefaultsOfReggaeXmlAndInitKeepsChangedValues()
        {
            // The tool is given its own folder with exactly one trailing slash.
            string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            Run("-init " + dir);
            XElement height = Value("LSect", "Row_Height_Prop_Station_");
            Assert.Equal("string", (string)height.Attribute("type"));
            Assert.Equal("5.0000000", height.Value);
            Assert.Equal("int", (string)Value("REB", "Int_DA11_Start_With_Page_Number").Attribute("type"));

            // -init keeps a changed value, -force writes the default again.
            string file = Path.Combine(home, ".mono/registry/CurrentUser/software/talnorio/lsect/values.xml");
            // Overwrites the stored default 5.0000000 with 9 directly in the registry file.
            File.WriteAllText(file, File.ReadAllText(file).Replace(">5.0000000<", ">9<"));
            Run("-init " + dir);
            Assert.Equal("9", Value("LSect", "Row_Height_Prop_Station_").Value);
            Run("-force " + dir);
            Assert.Equal("5.0000000", Value("LSect", "Row_Height_Prop_Station_").Value);
        }
    }
}
