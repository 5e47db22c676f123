// Stand-in for the native licence module (COM CLSID 943F0848-C502-456B-95B4-15FEBBC4044F, interop
// Interop.Module), a licence server that cannot be had here. It always refuses: nothing is
// activated for any version or module, and every key given to DKey is rejected.
using System;
using System.Runtime.InteropServices;

namespace Interop.Module
{
    public interface I123CADCModule
    {
        int CurVer();
        int Act();
        int ActVer(int version);
        int MAct(int module);
        int GetError();
        void Deactivate();
        string RKey(string a, string b, string c, int d);
        int DKey(string key, string a, string b, string c, int version, ref int y, ref int m, ref int d, ref int h, ref int mi);
        void Expiration(int module, ref int y, ref int m, ref int d);
    }

    [Guid("943F0848-C502-456B-95B4-15FEBBC4044F")]
    public class WELBEBEXCModuleClass : I123CADCModule
    {
        /// <summary>No version is activated.</summary>
        public int CurVer() { return 0; }

        /// <summary>0: the licence is not activated.</summary>
        public int Act() { return 0; }

        /// <summary>0: not activated for the asked version.</summary>
        public int ActVer(int version) { return 0; }

        /// <summary>Non-zero: the module is not activated.</summary>
        public int MAct(int module) { return 1; }

        /// <summary>0: no error; a refused key is reported as "not active".</summary>
        public int GetError() { return 0; }

        /// <summary>Nothing is activated, so there is nothing to take back.</summary>
        public void Deactivate() { }

        /// <summary>The request code of this machine: its name, hashed, in [0-9A-Z].</summary>
        public string RKey(string a, string b, string c, int d)
        {
            return ((uint)Environment.MachineName.GetHashCode()).ToString("X8");
        }

        /// <summary>Every key is rejected: 0, and no date is given.</summary>
        public int DKey(string key, string a, string b, string c, int version, ref int y, ref int m, ref int d, ref int h, ref int mi)
        {
            y = m = d = h = mi = 0;
            return 0;
        }

        /// <summary>No module has an expiry date: year 0.</summary>
        public void Expiration(int module, ref int y, ref int m, ref int d)
        {
            y = m = d = 0;
        }
    }
}
