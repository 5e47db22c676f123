/*
 * COM-visible interface with a fixed GUID and an IUnknown base, so COM clients bind by vtable slot
 * and the order of its members matters.
 */
using System;
using System.Runtime.InteropServices;

namespace WELBEBEXCManager
{
  [ComVisible(true), Guid("0A4CFD52-ED41-4098-9A71-BE41142DCFAE"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface I123CADCManager
  {
    int IsModuleActivated(int version, int index);
    int IsModuleActivated(int version, int index, String info);
    void ShowActivationDialog(int version);
    int GetCurrentVersion();
  }
}
