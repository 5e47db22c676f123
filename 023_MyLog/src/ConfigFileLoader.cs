/*
 * Builds a ConfigData from built-in defaults overwritten by the children of the log section's
 * "config" element. Any failure, including a missing required element, is caught and turns into a
 * null result, which the factory treats as no logging.
 */
using GlobalConfig;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;

namespace MyLog
{
    /// <summary>
    /// Reads configuration data for MyTraceSource from config file
    /// </summary>
    internal class ConfigFileLoader
    {
        public static ConfigData Load()
        {
            ConfigData data = new ConfigData
            {
                Name = "TALNORIO log.txt",
                MaxSizeMB = 50,
                Prefix = "TRACE: ",
                ShowTimestamp = true,
                Level = SourceLevels.All,
                SaveAsXml = false
            };
            try
            {
                data.FilePath = DirectoryManager.Instance.DocumentsLogDir;

                XmlNode section = ConfigManager.Instance.GetSection(ConfigManager.Instance.LogConfigSection);
                section = section["config"];

                // A missing name, size_mb, prefix, timestamp or log_level element makes the
                // indexer return null, so InnerText throws and the whole load fails.
                string name = section["name"].InnerText;
                if (!string.IsNullOrEmpty(name))
                    data.Name = name;

                // Non-numeric size text falls back to 100, not to the default 50 set above.
                if (!int.TryParse(section["size_mb"].InnerText, out int sizeMb))
                    sizeMb = 100;
                data.MaxSizeMB = sizeMb;

                data.Prefix = section["prefix"].InnerText;
                // Case-insensitive after trimming, so " Yes " counts as true.
                data.ShowTimestamp = section["timestamp"].InnerText.Trim().ToLower() == "yes";

                string logLevel = section["log_level"].InnerText;
                // Tokens are trimmed and lowercased, so "Warning, ERROR" gives the set
                // {"warning","error"}.
                HashSet<string> set = new HashSet<string>(logLevel.Split(',')
                                                                   .Select(x => x.ToLower().Trim())
                                                                   .ToArray());

                // "off" beats "all"; otherwise flags are ORed onto Off (zero), so "warning,error"
                // yields Warning|Error, and a list of only unknown tokens leaves logging off.
                if (set.Contains("off")) data.Level = SourceLevels.Off;
                else if (set.Contains("all")) data.Level = SourceLevels.All;
                else
                {
                    data.Level = SourceLevels.Off;
                    if (set.Contains("verbose")) data.Level |= SourceLevels.Verbose;
                    if (set.Contains("information")) data.Level |= SourceLevels.Information;
                    if (set.Contains("warning")) data.Level |= SourceLevels.Warning;
                    if (set.Contains("error")) data.Level |= SourceLevels.Error;
                    if (set.Contains("critical")) data.Level |= SourceLevels.Critical;
                }

                // Optional element; only the exact trimmed, case-sensitive text "true" selects
                // HTML output.
                var node = section.SelectSingleNode("html");
                if (node != null)
                    data.SaveAsXml = node.InnerText.Trim() == "true";

                return data;
            }
            catch
            {
                Debug.WriteLine("Unable to load config file for Log. No logging is active!");
                return null;
            }
        }
    }
}
