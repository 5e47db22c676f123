using System.Collections;
using System.Windows.Forms;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    public partial class C123EllingQSect : C123EllingQSectBase
    {
        /// <summary>
        /// Index of this section at the section interface.
        /// </summary>
        private int _iIndex;
        public Hashtable _hAreaNames;
        private string _sDescr;
        private double _dAreaSize;

        // Schnittstellen
        I123Sect _itf123Sect;
        I123QSectArea _itf123Area;

        public C123EllingQSect() : base()
        {
        }

        /// <summary>
        /// Returns the description as the name shown for this section.
        /// </summary>
        public override string GetName()
        {
            return _sDescr;
        }

        /// <summary>
        /// Returns the cached area size; the volume calculation uses it.
        /// </summary>
        public override double GetAreaSize()
        {
            return _dAreaSize;
        }

    }
}
