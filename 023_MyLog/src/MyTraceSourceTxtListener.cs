/*
 * Writes each traced event as one line of plain text: elapsed time, the configured prefix, the
 * padded event type, optional caller location, then the message. Only Critical, Error, Warning,
 * Information and Verbose are written; other types, including the closing Stop event, are dropped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MyLog
{
    /// <summary>
    /// TraceSource listener which writes traces to a txt file
    /// </summary>
    internal class MyTraceSourceTxtListener : TextWriterTraceListener
    {
        public string Prefix { get; set; }

        /// <summary>
        /// Started in the constructor; timestamps are elapsed time since the listener was created.
        /// </summary>
        private readonly Stopwatch sw = new Stopwatch();
        
        public MyTraceSourceTxtListener(FileStream fs)
            : base(fs)
        {
            sw.Start();
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            if (!MyTraceSource.IsEventTypeTraced(eventType))
                return;
            
            WritePrefix(eventType);
            // The id-only overload has no message, so the line holds just the prefix.
            WriteLine("");

            FlushIfNeeded(eventType);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            if (!MyTraceSource.IsEventTypeTraced(eventType))
                return;

            WritePrefix(eventType);
            WriteLine(message);

            FlushIfNeeded(eventType);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[]? args)
        {
            if (!MyTraceSource.IsEventTypeTraced(eventType))
                return;

            // Caller data comes from the single TraceSourceData the extension methods pass; format
            // is written as is, never combined with args.
            var data = args != null && args.Any() ? args[0] as TraceSourceData : null;
            WritePrefix(eventType, data);
            WriteLine(format);

            FlushIfNeeded(eventType);
        }

        /// <summary>
        /// Only Critical and Error are flushed immediately; the rest are flushed by MyTraceSource's
        /// timer or on close.
        /// </summary>
        private void FlushIfNeeded(TraceEventType type)
        {
            switch (type)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    Flush();
                    break;
            }//switch
        }

        /// <summary>
        /// A traced warning looks like "00:00:01.5000000 TRACE:      Warning: (File: a.cs Method:
        /// Run line: 12 )text".
        /// </summary>
        private void WritePrefix(TraceEventType type, TraceSourceData data = null)
        {
            if (OptionEnabled(TraceOptions.DateTime))
            {
                TimeSpan tempDateTime = sw.Elapsed;
                Write(tempDateTime.ToString() + " ");
            }

            if (!string.IsNullOrEmpty(Prefix)) 
                Write(Prefix + " ");

            Write(type.ToString().PadLeft(11) + ": ");

            if (data != null)
            {
                string dataText = $"(File: {Path.GetFileName(data.FilePath)} Method: {data.MethodName} line: {data.LineNumber} )";
                Write(dataText);
            }
        }

        private bool OptionEnabled(TraceOptions opts)
        {
            return ((opts & this.TraceOutputOptions) != 0);
        }
    }
}
