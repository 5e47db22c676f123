using Bricscad.ApplicationServices;

namespace CadPlugin.PointReduction
{
    /// <summary>
    /// Progress of a long loop on the command line: the message at the start, then each tenth of the
    /// steps done as a percentage.
    /// </summary>
    internal class ProgressBar : IDisposable
    {
        uint total, done;
        int shownTenths;

        static void Write(string s) => Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(s);

        public void Start(uint total, string message)
        {
            this.total = total;
            done = 0;
            shownTenths = 0;
            Write($"\n{message}: ");
        }

        public void PerformIteration()
        {
            if (done < total) done++;
            var tenths = total == 0 ? 10 : (int)(10 * done / total);
            for (; shownTenths < tenths; shownTenths++)
                Write($"{(shownTenths + 1) * 10}% ");
        }

        public void SetToFull()
        {
            done = total;
            PerformIteration();
        }

        public void Stop() => total = done;

        public void Dispose() => Stop();
    }
}
