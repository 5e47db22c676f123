using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace MyLog
{
    /// <summary>
    /// Singleton
    /// </summary>
    public static class MyTraceSource
    {
        /// <summary>
        /// Never null after Initialize; it stays a listener-less source when setup fails.
        /// </summary>
        private static TraceSource __Curr;

        private static bool initialized = false;
        private static object syncObj = new object();

        public static TraceSource Current
        {
            get
            {
                // Checked without the lock; Initialize re-checks under the lock so only one thread
                // builds the source.
                if (!initialized)
                    Initialize();
                return __Curr;
            }
        }       

        public static string CurrentSourceFileName { get; private set; }

        public static bool Initialized => initialized;

        /// <summary>
        /// Trace event ID to notify listeners Trace tags closing function
        /// </summary>
        public static int TraceClosingEventId = -16;

        static MyTraceSource()
        {
            //Make sure the static initializator is been called
            Initialize();
        }

        public static void Initialize()
        {
            lock (syncObj)
            {
                if (initialized)
                    return;

                // Set before setup so a failing setup is not retried and recursive calls through
                // Current during setup return at once.
                initialized = true;                

                // Placeholder so Current is usable even if the factory throws.
                __Curr = new TraceSource(" ");

                try
                {                    
                    string fname = "";
                    // The factory fills fname with the log file path it created, or leaves it
                    // empty when no file is made.
                    var source = MyTraceSourceFactory.Create(ref fname);
                    __Curr = source;
                    CurrentSourceFileName = fname;

                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                    // Close writes the footer and closing event, so it must run before the process
                    // ends to give a complete file.
                    AppDomain.CurrentDomain.ProcessExit += (_, __) => Close();

                    // Flushes every 15 seconds so a crash loses at most that much buffered output.
                    flushTimer = new Timer(PeriodicFlush, null, FlushInterval, FlushInterval);

                    Current.Information($"\r\n\r\nStarted: " + DateTime.Now.ToString());
                }
                catch (Exception)
                {
                }
            }
        }
        private static Timer flushTimer;
        private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(15);
        private static void PeriodicFlush(object state)
        {
            // Flush errors are swallowed because this runs on a timer thread where an exception
            // would end the process.
            try { __Curr.Flush(); } catch { }
        }
        private static void Close()
        {
            // The timer is stopped first so it does not flush a listener that is being closed.
            flushTimer?.Dispose();
            __Curr.TraceInformation("Finished!\r\n***********************\r\n");
            // Must come before Close so the HTML listener can still write its closing tags.
            __Curr.Switch.Level |= SourceLevels.ActivityTracing;
            __Curr.TraceEvent(TraceEventType.Stop, TraceClosingEventId);
            __Curr.Flush();
            __Curr.Close();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string msg = e.ExceptionObject.ToString();
            // Puts each stack frame on its own line in the log.
            msg = msg.Replace(" at ", "\r\n at ");
            Current.Critical("Unhandled exception: " + msg);
            __Curr.Flush();
        }

        /// <summary>
        /// Writes a message to the trace listeners
        /// </summary>
        public static void Verbose(string message,
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string method = "")
        {
            // Caller values are passed on so the extension method records this method's caller,
            // not this wrapper.
            Current.Verbose(message, path, lineNumber, method);
        }

        /// <summary>
        /// Writes a message to the trace listeners
        /// </summary>
        public static void Information(string message, 
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string method = "")
        {
            Current.Information(message, path, lineNumber, method);
        }

        /// <summary>
        /// Writes a warning message to the trace listeners
        /// </summary>
        public static void Warning(string message, 
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string method = "")
        {
            Current.Warning(message, path, lineNumber, method);
        }

        /// <summary>
        /// Writes an ERROR message to the trace listeners
        /// </summary>
        public static void Error(string message, 
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string method = "")
        {
            Current.Error(message, path, lineNumber, method);
        }

        /// <summary>
        /// Writes a fatal message to the trace listeners
        /// </summary>
        public static void Critical(string message, 
            [CallerFilePath] string path = "", [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string method = "")
        {
            Current.Critical(message, path, lineNumber, method);
        }

        /// <summary>
        /// Returns true if the specified type is currently being traced
        /// Used internally to decide if a trace should be sent to listeners. May also be used to prevent unnecessary building of trace strings
        /// </summary>
        /// <param name="type">Trace type</param>
        /// <returns></returns>
        public static bool IsEventTypeTraced(TraceEventType type)
        {
            // Only the five message levels are traced; Start, Stop and other activity types are
            // always filtered out by the listeners.
            bool result = false;
            switch (type)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                case TraceEventType.Warning:
                case TraceEventType.Information:
                case TraceEventType.Verbose:
                    result = true;
                    break;
            }
            return result;
        }
    }
}
