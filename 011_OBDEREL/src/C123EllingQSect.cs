/*
 * Wraps one cross section of the interop data, addressed by its index. The interop objects work on
 * an active section and an active area, so every method selects the section and then the area
 * before it reads or writes. Init reads station, curve, description and the area for each area
 * type. Build reads the area size and centroid for the active area type, fills a list row and
 * derives the curvature correction factor used for volumes.
 */
using System.Collections;
using System.Windows.Forms;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    public partial class C123EllingQSect : C123EllingQSectBase
    {
        private int _iIndex;
        /// <summary>
        /// Maps an area type name to the name of the first area of that type in this section.
        /// </summary>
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
        /// Reads the cross section at index of the active axis: station, curve, description and
        /// the area names of each area type it holds.
        /// </summary>
        public override void Init(C123Elling elling, int index)
        {
            base.Init(elling, index);
            _iIndex = index;
            _itf123Sect = elling._itfSect;
            _itf123Area = elling._itfArea;
            _hAreaNames = new Hashtable();
            _itf123Sect.SetActiveQSect(checked((short)index));
            _dStation = _itf123Sect.QSStation;
            _dCurve = _itf123Sect.Curve;
            _sDescr = _itf123Sect.Description;
            _bNull = false;
            foreach (string strArea in (string[])_itf123Sect.GetAreas())
            {
                _itf123Area.SetActiveArea(strArea);
                string strType = _itf123Area.AreaType;
                // Areas without a type, and later areas of a type already seen, are ignored.
                if (strType.Length == 0 || _hAreaNames.ContainsKey(strType))
                    continue;
                _hAreaNames.Add(strType, strArea);
                C123AreaType pAreaType = elling.GetAreaType(strType);
                // Only types known to the elling join _aAreaTypes; the hashtable keeps the area
                // names of all types.
                if (pAreaType != null)
                    AddAreaType(pAreaType);
            }
        }

        /// <summary>
        /// Fills the row of the active area type: name, station, area, centroid distance, radius,
        /// correction factor (R - x) / R and the two volume columns (filled by CalculateResults).
        /// </summary>
        public override void Build(ListViewItem item)
        {
            // Requires _pActiveArea to be set and this section to hold that area type.
            string strAreaType = _Elling._pActiveArea._strName;
            _itf123Sect.SetActiveQSect(checked((short)_iIndex));
            _itf123Area.SetActiveArea((string)_hAreaNames[strAreaType]);
            // Cached so that GetAreaSize returns the size for the area type built last.
            _dAreaSize = _itf123Area.Area;
            double dCenterX = _itf123Area.CenterX;

            item.Tag = this;
            item.SubItems.Add(_sDescr);
            item.SubItems.Add(_dStation.ToString("#0.000"));
            item.SubItems.Add(_dAreaSize.ToString("#0.00"));
            item.SubItems.Add(dCenterX.ToString("#0.000"));
            double dR;
            // Curve holds 1/R, and zero means straight, shown as radius 0 with factor 1. For
            // example, curve 0.01 gives R 100, and with a centroid distance of 2 the factor is
            // (100 - 2) / 100 = 0.98.
            if (_dCurve == 0.0)
            {
                dR = 0.0;
                _dCorrFactor = 1.0;
            }
            else
            {
                dR = 1.0 / _dCurve;
                _dCorrFactor = (dR - dCenterX) / dR;
            }
            item.SubItems.Add(dR.ToString("#0.000"));
            item.SubItems.Add(_dCorrFactor.ToString("#0.0000000"));
            // Empty cells at columns 7 and 8, the base class's volume columns.
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.Checked = _itf123Area.Checked != 0;
        }

        public override void StoreChecked(string strAreaType, bool bChecked)
        {
            _itf123Sect.SetActiveQSect(checked((short)_iIndex));
            _itf123Area.SetActiveArea((string)_hAreaNames[strAreaType]);
            _itf123Area.Checked = bChecked ? 1 : 0;
        }

        public override string GetName()
        {
            return _sDescr;
        }

        public override double GetAreaSize()
        {
            return _dAreaSize;
        }

    }
}
