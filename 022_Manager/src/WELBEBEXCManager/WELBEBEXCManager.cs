using System.Runtime.InteropServices;
using Manager;

namespace WELBEBEXCManager
{
    /// <summary>
    /// The C# class implements the properties and methods defined in the I123CADCManager COM interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("F36BD26D-14D3-426C-8F9E-0207D92EBB3D")]
    public class WELBEBEXCManager : Manager.Interfaces.I123CADCManager
    {
        #region I123CADCManager implementation
        /// <summary>
        /// To check if module is activated
        /// </summary>
        /// <param name="version">current standard cad version</param>
        /// <param name="index">module index</param>
        /// <returns>module activation status</returns>
        public int IsModuleActivated(int version, int index)
        {
            // The info string does not change the result; both overloads end in the same Wrapper
            // call.
            return IsModuleActivated(version, index, "");
        }

        /// <summary>
        /// To check if module is activated
        /// </summary>
        /// <param name="version">current standard cad version</param>
        /// <param name="index">module index</param>
        /// <param name="info">activation information</param>
        /// <returns>module activation status</returns>
        public int IsModuleActivated(int version, int index, string info)
        {
            return Wrapper.Instance.IsModuleActivated(version, index);
        }

        /// <summary>
        /// To show activation dialog
        /// </summary>
        /// <param name="version">current standard cad version</param>
        public void ShowActivationDialog(int version)
        {
            Wrapper.Instance.ShowActivationDialog(version);
        }

        /// <summary>
        /// To get current cad version
        /// </summary>
        /// <returns>current cad version</returns>
        public int GetCurrentVersion()
        {
            return Wrapper.Instance.GetCurrentVersion();
        }
        #endregion
    }

    /// <summary>
    /// The C# class implements original interface which exports COM compatible functions
    /// </summary>
    class Wrapper
    {
        #region Singleton
        /// <summary>
        /// Created on first use and then shared, so every COM call in the process works with one
        /// module object.
        /// </summary>
        private static Wrapper instance;
        public static Wrapper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Wrapper();
                }
                return instance;
            }
        }

        private Wrapper() {
            // The same object is kept both as its class and as the I123CADCModule interface; all
            // calls below go through the interface field.
            test = new Interop.Module.WELBEBEXCModuleClass();

            com = test;
        }
        #endregion

        #region Fields
        private Interop.Module.WELBEBEXCModuleClass test;

        private Interop.Module.I123CADCModule com;
        #endregion


        /// <summary>
        /// Result codes: 1 when ActVer returns 0, 3 when it returns 1, and for 2 the module's own
        /// state (2 active, 0 not). Any other ActVer value also gives 0.
        /// </summary>
        public int IsModuleActivated(int version, int module)
        {
            int res = 0;

            // The dialog runs before ActVer is read, so an activation made in it is already
            // counted below. Display may return without opening the form when everything is
            // activated.
            if (com.Act() == 0)
            {
                ActivationView av = new ActivationView();

                ActivationController controller = new ActivationController(version);

                controller.Display(av);
            }

            int status = com.ActVer(version);
            switch (status)
            {
                case 0:
                    res = 1;
                    break;
                case 1:
                    res = 3;
                    break;
                case 2:
                    // Only for ActVer 2 is the single module checked; MAct returning 0 means
                    // active, any other value means not active.
                    status = com.MAct(module);
                    if (status == 0)
                    {
                        res = 2;
                    }
                    else
                    {
                        res = 0;
                    }

                    break;
                default:
                    break;
            }

            return res;
        }

        public void ShowActivationDialog(int version)
        {
            ActivationView av = new ActivationView();

            ActivationController controller = new ActivationController(version);

            // Passing true opens the form even when every module is activated with ten or more
            // days left.
            controller.Display(av, true);

        }

        public int GetCurrentVersion()
        {
            return com.CurVer();
        }
    }
}
