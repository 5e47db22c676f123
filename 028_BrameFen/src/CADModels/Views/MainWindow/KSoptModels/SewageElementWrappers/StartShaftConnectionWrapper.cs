/*
 * Wraps a ConnectionStartShaft and adds ShaftKind, written straight to the start shaft.
 * RefreshDataManager treats a ShaftKind change like a rename and refreshes names. Any name is
 * accepted.
 */
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers
{
    public class StartShaftConnectionWrapper : ShaftConnectionWrapper
    {
        private ConnectionStartShaft startShaft;

        public ConnectionStartShaftKind ShaftKind
        {
            get => startShaft.ShaftKind;
            set {
                startShaft.ShaftKind = value;
                OnPropertyChanged(nameof(ShaftKind));
            }
        }

        public StartShaftConnectionWrapper(ConnectionStartShaft shaft): base(shaft)
        {
            startShaft = shaft;
        }

        protected override bool IsNewNameAllowed(string oldName, string newName) => true;
    }
}
