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
                System.Windows.MessageBox.Show(error, "COM error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                throw;
            }
        }
    }
}
