/*
 * Adds Verbose, Information, Warning, Error and Critical methods to TraceSource that record the
 * caller's file, line and member along with the message. The compiler fills the three optional
 * parameters at each call site, and the values travel to the listeners as the single argument of
 * TraceEvent's format overload, where MyTraceSourceTxtListener and MyTraceSourceHtmlListener read
 * them back.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace MyLog
{
    
    public static class TraceSourceExtensions
    {
        public static void  Verbose(
            this TraceSource source,
            string message,
            [CallerFilePath] string path = "",
            [CallerLineNumber] int lineNumber = 0, 
            [CallerMemberName] string method = "")
        {
            // When called through MyTraceSource's static wrappers, these parameters receive the
            // wrapper's own caller info, so the recorded location is the original call site rather
            // than the wrapper.
            var data = new TraceSourceData
            {
                LineNumber = lineNumber,
                FilePath = path,
                MethodName = method
            };
            // Event id is always 0 here; the message goes in the format slot, and the listeners
            // shown write it without applying args, so braces in a message need no escaping for
            // them.
            source.TraceEvent(TraceEventType.Verbose, 0, message, data);
        }

        public static void Information(
            this TraceSource source,
            string message,
            [CallerFilePath] string path = "",
            [CallerLineNumber] int lineNumber = 0,
            [CallerMemberName] string method = "")
        {
            var data = new TraceSourceData
            {
                LineNumber = lineNumber,
                FilePath = path,
                MethodName = method
            };
            // Same pattern as Verbose; the source switch decides whether Information reaches the
            // listeners.
            source.TraceEvent(TraceEventType.Information, 0, message, data);
        }

        public static void Warning(
            this TraceSource source,
            string message,
            [CallerFilePath] string path = "",
            [CallerLineNumber] int lineNumber = 0,
            [CallerMemberName] string method = "")
        {
            var data = new TraceSourceData
            {
                LineNumber = lineNumber,
                FilePath = path,
                MethodName = method
            };
            source.TraceEvent(TraceEventType.Warning, 0, message, data);
        }

        public static void Error(
            this TraceSource source,
            string message,
            [CallerFilePath] string path = "",
            [CallerLineNumber] int lineNumber = 0,
            [CallerMemberName] string method = "")
        {
            var data = new TraceSourceData
            {
                LineNumber = lineNumber,
                FilePath = path,
                MethodName = method
            };
            source.TraceEvent(TraceEventType.Error, 0, message, data);
        }

        public static void Critical(
            this TraceSource source,
            string message,
            [CallerFilePath] string path = "",
            [CallerLineNumber] int lineNumber = 0,
            [CallerMemberName] string method = "")
        {
            var data = new TraceSourceData
            {
                LineNumber = lineNumber,
                FilePath = path,
                MethodName = method
            };
            source.TraceEvent(TraceEventType.Critical, 0, message, data);
        }
    }
}
