/*
 * Represents one account position of the interop axis data, with the area types assigned to it,
 * and keeps that list in step with the interop object. Init reads the position's number,
 * description and area types by index and looks each area type up in the owning C123Elling, so the
 * elling's area types must be built first. The area type objects are shared with the elling. Init
 * and AddAreaType write this position's sign, width and slot index into them, and StoreData writes
 * those values back. MakeListViewEntries renders the position and the sums of its area types as
 * list rows.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    public partial class C123AccountPosition
    {
        /// <summary>
        /// Owning elling, used for area type lookups. Init also takes the interop object from it.
        /// </summary>
        public C123Elling _Elling;
        /// <summary>
        /// Interop index of this position, set only by Init from a short, so the checked casts to
        /// short cannot overflow.
        /// </summary>
        private int _iIndex;

        public string _strPosNr;
        public string _strDescr;

        /// <summary>
        /// Holds the C123AreaType objects from the elling's list, not separate ones.
        /// </summary>
        private ArrayList _aAreaTypes;
        I123AxisData _itf123AxData;

        public C123AccountPosition()
        {
            _aAreaTypes = new ArrayList();
        }

        public override string ToString()
        {
            return _strPosNr + " " + _strDescr;
        }
        public short Index
        {
            get
            {
                return checked((short)_iIndex);
            }
        }

        public void StoreData(string strAreaType)
        {
            // Debug builds stop on an area type this position does not list; release builds do
            // nothing.
            Debug.Assert(HasAreaType(strAreaType));
            if (HasAreaType(strAreaType))
            {
                C123AreaType pArea = _Elling.GetAreaType(strAreaType);
                Debug.Assert(pArea != null);
                // Writes the sign and width held on the shared area type into its slot of this
                // position, addressed by the slot index stored by Init or AddAreaType.
                _itf123AxData.SetAccountPositionAreaType(checked((short)_iIndex), pArea._iAccountPosIndex, pArea._iSign, pArea._dWidth);
            }
        }

        public void MakeListViewEntries(ListView pLView)
        {
            System.Drawing.Color color;
            // A position without area types is drawn gray.
            if (_aAreaTypes.Count > 0)
                color = System.Drawing.Color.Black;
            else
            {
                color = System.Drawing.Color.Gray;
            }

            // Header row with the position number in the first column and the description in the
            // second; the Tag leads from a selected row back to this object.
            ListViewItem item = new ListViewItem();
            item.Text = _strPosNr;
            item.Tag = this;
            item.ForeColor = color;
            item.SubItems.Add(_strDescr);
            pLView.Items.Add(item);

            double dTotal = 0;
            for (int i = 0; i <= _aAreaTypes.Count - 1; i += 1)
            {
                C123AreaType pArea = (C123AreaType)_aAreaTypes[i];
                // Each area row leaves the first column empty and shows name, sign and magnitude.
                ListViewItem item1 = new ListViewItem();
                item1.SubItems.Add(pArea._strName);
                item1.SubItems.Add(pArea.Sign());
                double dSum = pArea.Sum();
                // The total keeps the signs while each row shows the magnitude, so sums of 10 and
                // -4 show as 10.00 and 4.00 with a total of 6.00.
                dTotal = dTotal + dSum;
                if (dSum < 0)
                    dSum = dSum * -1;
                item1.SubItems.Add(dSum.ToString("#0.00"));
                pLView.Items.Add(item1);
            }

            // The "Summe" row and a blank spacer row are added only after at least one area row.
            if (_aAreaTypes.Count > 0)
            {
                ListViewItem itemTOT = new ListViewItem();
                itemTOT.SubItems.Add("Summe");
                itemTOT.SubItems.Add("");
                itemTOT.SubItems.Add(dTotal.ToString("#0.00"));
                pLView.Items.Add(itemTOT);

                ListViewItem itemSPACE = new ListViewItem();
                pLView.Items.Add(itemSPACE);
            }
        }

        public bool HasAreaType(string strAreaType)
        {
            for (int i = 0; i <= _aAreaTypes.Count - 1; i += 1)
                if (((C123AreaType)_aAreaTypes[i])._strName == strAreaType)
                    return true;
            return false;
        }

        public C123AreaType GetAreaType(string strAreaType)
        {
            for (int i = 0; i <= _aAreaTypes.Count - 1; i += 1)
                if (((C123AreaType)_aAreaTypes[i])._strName == strAreaType)
                    return (C123AreaType)_aAreaTypes[i];
            return null;
        }

        public void AddAreaType(string strAreaType)
        {
            Debug.Assert(!HasAreaType(strAreaType));
            if (!HasAreaType(strAreaType))
            {
                // The interop object is told first, and the slot index it returns is stored on the
                // shared area type so that StoreData and RemoveAreaType can address the slot
                // later.
                short iIndex = _itf123AxData.AddAccountPositionAreaType(checked((short)_iIndex), strAreaType);
                C123AreaType pArea = _Elling.GetAreaType(strAreaType);
                Debug.Assert(pArea != null);
                _aAreaTypes.Add(pArea);
                pArea._iAccountPosIndex = iIndex;
            }
        }

        public void RemoveAreaType(string strAreaType)
        {
            Debug.Assert(HasAreaType(strAreaType));
            if (HasAreaType(strAreaType))
            {
                C123AreaType pArea = _Elling.GetAreaType(strAreaType);
                Debug.Assert(pArea != null);
                // Removed from the local list by reference, then from the interop slot through its
                // stored index.
                _aAreaTypes.Remove(pArea);
                _itf123AxData.RemoveAccountPositionAreaType(checked((short)_iIndex), pArea._iAccountPosIndex);
            }
        }

        public void StorePosNrDescr()
        {
            // Writes the current number and description fields for this index.
            _itf123AxData.SetAccountPosition(checked((short)_iIndex), this._strPosNr, this._strDescr);
        }
    
        /// <summary>
        /// Reads account position index of the active axis group with its area types (sign and
        /// width go to the shared area type objects); false if the position cannot be read.
        /// </summary>
        public bool Init(short iIndex, C123Elling elling)
        {
            _Elling = elling;
            _iIndex = iIndex;
            _itf123AxData = elling._itfAxData;
            // Clearing lets a repeated Init start from an empty list.
            _aAreaTypes.Clear();
            short iCount;
            try
            {
                // A failed read is reported as false, and BuildAccountPositions then skips this
                // index.
                _itf123AxData.GetAccountPosition(iIndex, out _strPosNr, out _strDescr, out iCount);
            }
            catch (Exception)
            {
                return false;
            }
            for (short i = 0; i < iCount; i++)
            {
                _itf123AxData.GetAccountPositionAreaType(iIndex, i, out string strAreaType, out short iSign, out double dWidth);
                C123AreaType pArea = elling.GetAreaType(strAreaType);
                // Area type names unknown to the elling are skipped, so the local list can be
                // shorter than iCount. The stored slot index is still i, the interop position, not
                // the index in the local list.
                if (pArea is null)
                    continue;
                // These writes go to the shared object, so when several positions list the same
                // area type, the last one initialised sets its values.
                pArea._iSign = iSign;
                pArea._dWidth = dWidth;
                // Back-reference that C123AreaType.Sum needs before it returns anything but 0.
                pArea._pAccountPos = this;
                pArea._iAccountPosIndex = i;
                _aAreaTypes.Add(pArea);
            }
            return true;
        }
}
}
