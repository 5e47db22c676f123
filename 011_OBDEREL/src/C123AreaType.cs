/*
 * Holds one area or length type by name, shared between the elling's list, the account position
 * that lists it and the cross sections. Sum reads its total from the interop object and applies
 * the sign, and Sign gives the sign as list text.
 */
using System;
using System.Diagnostics;

namespace OBDEREL
{
    public class C123AreaType
    {
        public string _strName;
        public short _iSign;
        public double _dWidth;
        public bool _bClosed;
        public bool _bBorderline;
        public C123AccountPosition _pAccountPos;
        public short _iAccountPosIndex;

        public double Sum()
        {
            if (_pAccountPos == null || _pAccountPos._Elling == null || _pAccountPos._Elling._itfAxData == null)
                return 0;

            double dSum = _pAccountPos._Elling._itfAxData.GetAreaTypeSum(_strName);
            Debug.Assert(dSum >= 0);
            // An interop sum of 12.5 with sign -1 returns -12.5.
            if (_iSign < 0)
                dSum = -dSum;
            return dSum;
        }
        public String Sign()
        {
            if (_iSign == +1)
                return "";
            if (_iSign == -1)
                return "-";

            // Shouldn't get here
            Debug.Assert(false);
            return 1.ToString();
        }
    }
}
