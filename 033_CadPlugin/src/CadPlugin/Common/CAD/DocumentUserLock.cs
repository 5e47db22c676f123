using Bricscad.ApplicationServices;

namespace CadPlugin.Common.CAD
{
    /// <summary>
    /// Lets the plug-in's own modal work (selections, commands started while its windows are open)
    /// through: while an allowance is open, IsTemporaryAllowed is true. Allowances nest.
    /// </summary>
    public static class DocumentUserLock
    {
        private static int allowed;

        public static bool IsTemporaryAllowed => allowed > 0;

        public static void TemporaryAllowStarted() => allowed++;

        public static void TemporaryAllowFinished()
        {
            if (allowed > 0)
                allowed--;
        }

        /// <summary>Ends every open allowance, e.g. when the document's work is finished.</summary>
        public static void Unlock(Document doc) => allowed = 0;

        public static T ExecuteWithSelectionAllowed<T>(Func<T> action)
        {
            TemporaryAllowStarted();
            try
            {
                return action();
            }
            finally
            {
                TemporaryAllowFinished();
            }
        }
    }
}
