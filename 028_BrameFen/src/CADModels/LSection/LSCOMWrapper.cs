using C123InteropWrapper;

namespace BrameFen.CADModels.LSection
{
    public class LSCOMWrapper
    {
        /// <summary>
        /// Rethrows after the message, so the caller still sees the COM failure.
        /// </summary>
        public static COM123CADWrapper CreateWrapper()
        {
            try
            {
                COM123CADWrapper wInterface = new COM123CADWrapper();
                return wInterface;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                string error = "Unable to start COM\nTry starting as admin.";
                showError(error);
                throw;
            }
        }

        // The WPF message box in a method of its own, so that creating the wrapper runs where WPF is missing (Mono).
        static void showError(string error) =>
            System.Windows.MessageBox.Show(error, "COM error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
    }
}
