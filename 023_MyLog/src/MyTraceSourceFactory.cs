/*
 * Builds the TraceSource used for logging: loads configuration, sets the switch to the configured
 * level and attaches one text or HTML file listener on a timestamped file whose path comes back
 * through the ref parameter. With no config or level Off the source gets no file listener and the
 * ref value stays unchanged; a file error also returns the source without a listener.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace MyLog
{
    /// <summary>
    /// Create TraceSource object
    /// </summary>
    internal class MyTraceSourceFactory
    {
        /// <summary>
        /// Creates TraceSource object
        /// </summary>
        /// <returns></returns>
        public static TraceSource Create(ref string fileName)
        {
            TraceSource source = new TraceSource(" ");
            var data = ConfigFileLoader.Load();
            if (data != null && data.Level != SourceLevels.Off)
            {
                // The switch drops events below the configured level before any listener sees
                // them.
                source.Switch = new SourceSwitch("MyLog") { Level = data.Level };

                string dir = data.FilePath;

                try
                {
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);

                    fileName = BuildUniqueFileName(dir, data.Name, data.SaveAsXml);

                    // FileMode.Create truncates an existing file of the same name.
                    var fs = new FileStream(fileName, FileMode.Create);
                    TextWriterTraceListener listener;
                    if (!data.SaveAsXml)
                        listener = new MyTraceSourceTxtListener(fs) { Prefix = data.Prefix };
                    else
                        listener = new MyTraceSourceHtmlListener(fs) { Prefix = data.Prefix };

                    listener.TraceOutputOptions = TraceOptions.DateTime;
                    source.Listeners.Add(listener);
                }
                catch (Exception)
                {
                    return source;
                }
            }
            return source;
        }

        private static string BuildUniqueFileName(string dir, string name, bool createXml)
        {
            // Example: name "app.txt" gives dir\app_<stamp>.txt, with .html appended for HTML
            // output.
            string baseName = Path.GetFileNameWithoutExtension(name);
            string ext = Path.GetExtension(name);
            string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string path = dir + "\\" + $"{baseName}_{stamp}";
            path += ext;
            if (createXml)
                path += ".html";
            return path;
        }
    }
}
