/*
 * Base for full and null cross sections, holding station, curve, the area types present, the
 * correction factor and volumes. CalculateResults is called for each list row with the row before
 * it, whose Tag must be a section, and it uses that section's stored total. Rows must therefore be
 * processed top to bottom, after Build has set area sizes and correction factors.
 */
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

namespace OBDEREL
{
    public abstract class C123EllingQSectBase
    {
        /// <summary>
        /// Subitem indices, so a row needs at least nine columns.
        /// </summary>
        public const short COL_SINGLE_VOL = 7;
        public const short COL_TOTAL_VOL = 8;

        protected double _dStation;
        protected double _dCurve;
        public ArrayList _aAreaTypes;
        protected double _dCorrFactor;
        protected double _dSingleVol;
        protected double _dTotalVol;
        public bool _bNull;
        protected C123Elling _Elling;

        public abstract string GetName();

        public abstract double GetAreaSize();

        // Funktionen

        public virtual void Init(C123Elling elling, int index)
        {
            _Elling = elling;
            // Subclasses call this first so that the area type list exists.
            _aAreaTypes = new ArrayList();
        }

        public abstract void Build(ListViewItem item);

        public double GetStation()
        {
            return _dStation;
        }

        public double GetCurve()
        {
            return _dCurve;
        }

        public void AddAreaType(C123AreaType pAreaType)
        {
            // The duplicate check runs only in debug builds.
            Debug.Assert(!HasArea(pAreaType._strName));
            _aAreaTypes.Add(pAreaType);
        }

        public bool HasArea(string strAreaType)
        {
            bool functionReturnValue = default;
            for (int i = 0; i <= _aAreaTypes.Count - 1; i += 1)
            {
                if (((C123AreaType)_aAreaTypes[i])._strName == strAreaType)
                {
                    functionReturnValue = true;
                    break;
                }
            }

            return functionReturnValue;
        }

        public double CalculateResults(ListViewItem thisItem, ListViewItem prevItem)
        {
            bool bChecked = thisItem.Checked;

            if (!bChecked)
            {
                // An unchecked row adds no volume: it carries the previous total forward, blanks
                // its cells and returns 0.
                _dSingleVol = 0;
                if (prevItem is null)
                    _dTotalVol = 0;
                else
                {
                    C123EllingQSectBase pPrev = (C123EllingQSectBase)prevItem.Tag;
                    _dTotalVol = pPrev._dTotalVol;
                }
                thisItem.SubItems[COL_SINGLE_VOL].Text = "";
                thisItem.SubItems[COL_TOTAL_VOL].Text = "";
                return 0;
            }

            // The first row starts both volumes at 0.
            if (prevItem is null)
            {
                _dSingleVol = 0;
                _dTotalVol = 0;
            }
            else
            {
                C123EllingQSectBase pPrev = (C123EllingQSectBase)prevItem.Tag;
                // Average end area: volume is distance × mean area × mean correction factor. For
                // example, stations 10 and 30, areas 4 and 6 and factors 1 and 0.98 give 20 × 5 ×
                // 0.99 = 99. The previous row enters the average even when it is unchecked.
                double dStationDiff = _dStation - pPrev._dStation;
                double dAvgArea = (GetAreaSize() + pPrev.GetAreaSize()) / 2;
                double dAvgFac = (_dCorrFactor + pPrev._dCorrFactor) / 2;
                _dSingleVol = dStationDiff * dAvgArea * dAvgFac;
                _dTotalVol = pPrev._dTotalVol + _dSingleVol;
            }
            thisItem.SubItems[COL_SINGLE_VOL].Text = _dSingleVol.ToString("#0.00");
            thisItem.SubItems[COL_TOTAL_VOL].Text = _dTotalVol.ToString("#0.00");

            return _dTotalVol;
        }

        public abstract void StoreChecked(string strAreaType, bool bChecked);

    }
}
