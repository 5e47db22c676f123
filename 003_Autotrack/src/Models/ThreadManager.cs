using MyLog;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Autotrack.Models
{
    /// <summary>
    /// Ermöglicht das dynamische Ausführen auf dem UIThread und einem Hintergundthread, sowie das Abfragen, dass man sich in diesen befindet.
    /// Bitte nur einmalig, in der CAD Applikation, initialize dies aufrufen!
    /// </summary>
    public class ThreadManager
    {
        private int uiThreadId = -1;
        private Dispatcher uiDispatcher;

        /// <summary>
        /// Null until Initialize runs; later calls keep the first instance.
        /// </summary>
        public static ThreadManager Manager { get; private set; }

        private ThreadManager()
        {
            // Binds to the calling thread's dispatcher, so Initialize must run on the UI thread.
            uiDispatcher = Dispatcher.CurrentDispatcher;
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
            // we suppose cad application is using main thread fore CADWorks.
            if (uiThreadId != 1)
            {
                // Only a warning: a thread id other than 1 is still used as the UI thread.
                var message = $"ThreadManager: Am i on main thread?";
                MyTraceSource.Warning(message); 
                Debug.WriteLine(message);
            }

        }

        public static void Initialize()
        {
            if (Manager != null)
                return;

            Manager = new ThreadManager();
        }

        public void RunOnUiThread(System.Action a)
        {
            // Wraps the action as a function so both overloads share one path.
            System.Func<int> f = () => { a(); return 0; };
            RunOnUiThread(f);
        }

        /// <summary>
        /// Führt die Funktion auf dem UIThread aus. Achtung, kein Threadsichere Blockade für Zugriff.
        /// </summary>
        /// <typeparam name="T">Typ des Rückgabewerts</typeparam>
        public T RunOnUiThread<T>(System.Func<T> a)
        {
            // falls aufrufer in UI Thread liegt, führe aus und Zurück
            if(uiDispatcher.CheckAccess())
            {
                // Already on the UI thread, so the function runs inline.
                var tmp = a();
                return tmp;
            }

            // ansonsten versuche invoke
            try
            {
                var res = invoke(a);
                return res;
            }
            catch (System.MissingMethodException)
            {
                // This runtime's dispatcher has no Invoke (Mono's WindowsBase): the call runs here,
                // one at a time, as it would on the UI thread.
                lock (uiDispatcher) return a();
            }
            catch(System.Exception e)        // Debugmeldung, dann weiterreichen
            {
                MyTraceSource.Warning("Exception RunOnUiThread: " + e.Message);
                Debug.WriteLine("Exception RunOnUiThread: " + e.Message);
                throw;
            }
        }
        // Kept apart so that RunOnUiThread compiles where the dispatcher has no Invoke (Mono's
        // WindowsBase); there the call throws and is reported like any failed invoke.
        private T invoke<T>(System.Func<T> a) => uiDispatcher.Invoke<T>(a);

        /// <summary>
        /// On the UI thread, Invoke runs synchronously and the task is already complete. Otherwise
        /// the task completes once the dispatcher has run the action.
        /// </summary>
        public async Task RunOnUiThreadAsync(System.Action a)
        {
            // falls aufrufer in UI Thread liegt, führe aus und Zurück
            if (uiDispatcher.CheckAccess())
            {
                uiDispatcher.Invoke(a);
            }
            else await uiDispatcher.InvokeAsync(a);

        }

    }
}
