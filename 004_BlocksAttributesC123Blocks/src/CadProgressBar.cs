/*
 * Counts the steps of a long loop in static counters shared by every caller, and reports the start
 * and the final tally on the command line; StartLongOperation resets both counters before
 * PerformStep increments the done count.
 */
using Bricscad.ApplicationServices;

namespace BlocksAttributes
{
    /// <summary>Progress of a long loop, shown on the command line of the active drawing.</summary>
    public static class CadProgressBar
    {
        private static int total;
        private static int done;

        public static int Total => total;
        public static int Done => done;

        public static void StartLongOperation(int steps)
        {
            total = steps;
            done = 0;
            Write($"\nProcessing {total} item(s)...");
        }

        public static void PerformStep() => done++;

        public static void EndLongOperation() => Write($"\nDone: {done} of {total}.");

        /// <summary>
        /// With no active drawing, the null-conditional skips the Editor call, so nothing is
        /// written.
        /// </summary>
        private static void Write(string text) => Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(text);
    }
}
