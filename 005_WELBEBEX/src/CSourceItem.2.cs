/*
 * Checkable list entry for a kote position. It keeps a description shown through ToString, the
 * position both as an enum and as an int type, and an interval held both as a number and as text.
 * Setting Interval also formats the text with three decimals. Editing IntervalString leaves the
 * number unchanged until ConvertInterval parses the text back.
 */
using System;
using WELBEBEX;

namespace WELBEBEX
{
    public class CSourceItem
    {
        string _strDescr;
        int _iType;
        public int Type { get { return _iType;}}

        double _dInterval;
        string _strInterval;

        public double Interval
        {
            get { return _dInterval;}
            set
            {
                _dInterval = value;
                // Example: 2.5 becomes "2.500" and 0.04 becomes "0.040", written with the current
                // culture's decimal separator.
                _strInterval = _dInterval.ToString("#0.000");
            }
        }

        public string IntervalString
        {
            get { return _strInterval; }
            set { _strInterval = value; }
        }


        bool _bChecked;
        public bool Checked
        {
            get { return _bChecked;}
            set { _bChecked = value;}
        }

        public KotePositions Kote { get;}
        /// <summary>
        /// Only the positive and negative interval positions carry an interval.
        /// </summary>
        public bool HasInterval { get { return _iType == (int)KotePositions.PositiveInterval || _iType == (int)KotePositions.NegativeInterval; } }

        public CSourceItem(string strDescr, KotePositions kote)
        {
            _strDescr = strDescr;
            _iType = (int)kote;
            _bChecked = false;
            _strInterval = "";
            Kote = kote;
        }

        public override string ToString()
        {
            return _strDescr;
        }

        /// <summary>
        /// Returns true without parsing for items that have no interval. Otherwise it parses
        /// IntervalString in the current culture and returns false, keeping the previous number,
        /// when parsing fails.
        /// </summary>
        public bool ConvertInterval()
        {
            if (!HasInterval)
                return true;

            try
            {
                _dInterval = Convert.ToDouble(_strInterval);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
