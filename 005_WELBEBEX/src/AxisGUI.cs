/*
 * Declares shared enums for cross-slope edit modes, road width connection kinds and label
 * placement. It also declares a COM-visible interface of GUI commands, each of which reports
 * success as a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public enum ERoadCrossSlopeEditMode
{
    eIndependent,
    eOnlyLeft,
    eOnlyRight
}

public enum ERoadWidthConnType
{
    eUnknown,
    eLinear,
    e2Parabel,
    e2ParabelWithLine,
    eArcStart,
    eArcEnd,
    eStraight,
}

/// <summary>
/// Exposed to COM as an IUnknown-derived interface, so the order of the methods fixes the vtable
/// layout that COM clients bind to.
/// </summary>
[ComVisible(true)]
[Guid("C43D4933-DD07-44FD-9FE0-BD6A249A5045")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IAxisGUI
{
    bool Execute123AXOPT();

    bool Execute123FLAECHEOPT();

    bool Execute123QS();

    bool Execute123DA66IMPORT();

    bool Execute123TXT2DA11();

    bool Execute123LINIE();

    bool Execute123BLOCKPRUEF();

    bool Execute123AXKOTE(double[] arCoords);

    bool Execute123POLYSEG(long iObjectOldId, double[] arCoords);

    bool PickSectTerrainLine(bool bLSect, out string sTerrainName);
}

namespace WELBEBEX
{
    public enum KotePositions
    {
        GeometricPoints = 0,
        PolylineInterval = 1,
        AxisInterval = 2,
        AxisPoints = 3,
        Profiles = 4,
        LS = 5,
        Manual = 6
    }
}
