/*
 * Settings bag that the config loader fills and the trace-source factory reads to pick the log
 * file's folder, name, level, prefix and text or HTML format.
 */
using System.Diagnostics;

namespace MyLog
{
    /// <summary>
    /// Configuration data for MyTraceSource
    /// </summary>
    internal class ConfigData
    {
        public string Name { get; set; }
        public string FilePath { get; set; }
        public int MaxSizeMB { get; set; }
        public bool ShowTimestamp { get; set; }
        public string Prefix { get; set; }
        public SourceLevels Level { get; set; }
        public bool SaveAsXml { get; set; }
    }
}
