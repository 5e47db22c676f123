/*
 * Owns the three interop objects and the lists built from them: area types, account positions and
 * cross sections, plus the area type that is active in the view. RebuildAll builds them in that
 * order because account positions and cross sections look area types up by name in _aAreaTypes.
 * Each rebuild replaces the objects, so references held from before a rebuild point at discarded
 * ones. Lookups are linear searches by name or station. StoreCheckedStates writes list check marks
 * back for the active area type, and DeleteAccountPosition removes a position through the interop
 * object and rebuilds everything.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using Interop.C123YardXRXLib;

namespace OBDEREL
{
    public partial class C123Elling
    {
        public ArrayList _aAccountPos;
        public ArrayList _aAreaTypes;
        /// <summary>
        /// Holds both C123EllingQSect and C123EllingQSectNull objects, sorted by station once
        /// BuildQSects has run.
        /// </summary>
        public ArrayList _aQSects;
        /// <summary>
        /// Null after BuildAreaTypes until it is set again; StoreCheckedStates does nothing while
        /// it is null.
        /// </summary>
        public C123AreaType _pActiveArea;

        #region Schnittstellen

        public I123AxisData _itfAxData;
        public I123Sect _itfSect;
        public I123QSectArea _itfArea;

        #endregion Schnittstellen

        public C123Elling()
        {
            // Each interop object is created once here, and the build methods read from these
            // instances.
            _itfAxData = new Co123AxisData();
            _itfSect = new Co123Sect();
            _itfArea = new Co123QSectArea();

            _aAccountPos = new ArrayList();
            _aAreaTypes = new ArrayList();
            _aQSects = new ArrayList();
        }

        public void RebuildAll()
        {
            BuildAreaTypes();
            BuildAccountPositions();
            BuildQSects();
        }

        #region AccountPosition

        public void BuildAccountPositions()
        {
            _aAccountPos.Clear();

            // Indices are tried from 0 upwards until as many positions have been read as the
            // interop count reports. An index whose Init fails is skipped, so a position's list
            // index can differ from its interop index. The checked increment throws
            // OverflowException past 32767.
            short iCount = _itfAxData.AccountPositionCount;
            short i = 0;
            while (_aAccountPos.Count != iCount)
            {
                C123AccountPosition c = new C123AccountPosition();
                if (c.Init(i, this))
                    _aAccountPos.Add(c);
                i = checked((short)(i + 1));
            }
        }

        /// <summary>
        /// Only null sections match, and the station must be exactly equal as a double; BuildQSects
        /// uses this to merge entries at one station.
        /// </summary>
        public C123EllingQSectNull GetQSectNullAt(double dStation)
        {
            for (int i = 0; i <= _aQSects.Count - 1; i += 1)
            {
                C123EllingQSectBase pQSect = (C123EllingQSectBase)_aQSects[i];
                Debug.Assert(pQSect != null);
                if (pQSect._bNull)
                    if (pQSect.GetStation() == dStation)
                        return (C123EllingQSectNull)(object)pQSect;
            }
            return null;
        }

        /// <summary>
        /// Returns the first area type with exactly this name, or null.
        /// </summary>
        public C123AreaType GetAreaType(string strAreaType)
        {
            for (int i = 0; i <= _aAreaTypes.Count - 1; i += 1)
                if (((C123AreaType)_aAreaTypes[i])._strName == strAreaType)
                    return (C123AreaType)_aAreaTypes[i];
            return null;
        }

        /// <summary>
        /// Returns the first account position that lists the area type, or null.
        /// </summary>
        public C123AccountPosition GetAccountPosFromArea(string strAreaType)
        {
            for (int i = 0; i <= _aAccountPos.Count - 1; i += 1)
            {
                if (((C123AccountPosition)_aAccountPos[i]).HasAreaType(strAreaType))
                    return (C123AccountPosition)_aAccountPos[i];
            }
            return null;
        }
        /// <summary>
        /// Matches the ToString text, which is the number and description joined by a space, as
        /// shown in lists.
        /// </summary>
        public C123AccountPosition GetAccountPos(string strToString)
        {
            for (int i = 0; i <= _aAccountPos.Count - 1; i += 1)
                if (_aAccountPos[i].ToString() == strToString)
                    return (C123AccountPosition)_aAccountPos[i];
            return null;
        }

        #endregion AccountPosition

        #region ListItems

        public object StoreCheckedStates(ListView.ListViewItemCollection items)
        {
            // The returned object is null on every path.
            object sender = null;

            if (_pActiveArea is null)
                return sender;

            int i = 0;
            for (i = 0; i <= items.Count - 1; i += 1)
            {
                ListViewItem item = items[i];
                // Each item's Tag must be a section object, as Build sets it. Sections without the
                // active area type are left unchanged.
                C123EllingQSectBase pSect = (C123EllingQSectBase)item.Tag;
                Debug.Assert(pSect != null);
                if (pSect.HasArea(_pActiveArea._strName))
                    pSect.StoreChecked(_pActiveArea._strName, item.Checked);
            }

            return sender;
        }
        #endregion ListItems

        #region C123 Interface

        public bool Has2dData()
        {
            return _itfAxData.Has2dData != 0;
        }

        public void DeleteAccountPosition(ref C123AccountPosition pAPos)
        {
            // Debug builds stop on a position that is not in the list; release builds return
            // without change.
            if (!_aAccountPos.Contains(pAPos))
            {
                Debug.Assert(false);
                return;
            }
            // Deletes by interop index and then rebuilds all lists. pAPos is not reassigned, so
            // the caller still holds the discarded object.
            _itfAxData.DeleteAccountPosition(pAPos.Index);
            RebuildAll();
        }
        #endregion C123 Interface
    
        /// <summary>
        /// Area types of the active axis group: closed areas, borderline areas (REB 21.013) and
        /// lengths, each with sign +1 and no width until an account position sets them.
        /// </summary>
        public void BuildAreaTypes()
        {
            _aAreaTypes.Clear();
            // Reset because the old area type objects are dropped.
            _pActiveArea = null;
            foreach (string strType in (string[])_itfAxData.GetAreaTypes())
                _aAreaTypes.Add(new C123AreaType { _strName = strType, _iSign = 1, _bClosed = true });
            // A borderline type already added from the closed list is kept once, without the
            // borderline flag.
            foreach (string strType in (string[])_itfAxData.GetBorderlineAreaTypes())
                if (GetAreaType(strType) is null)
                    _aAreaTypes.Add(new C123AreaType { _strName = strType, _iSign = 1, _bClosed = true, _bBorderline = true });
            // Length types are added without a duplicate check and marked as not closed.
            foreach (string strType in (string[])_itfAxData.GetLengthTypes())
                _aAreaTypes.Add(new C123AreaType { _strName = strType, _iSign = 1, _bClosed = false });
        }

        /// <summary>
        /// The cross sections of the active axis group and its null sections (one entry per
        /// station, holding its area types), ordered by station.
        /// </summary>
        public void BuildQSects()
        {
            _aQSects.Clear();
            // Adds one full cross section for each index the interop object returns.
            foreach (object oIndex in (Array)_itfAxData.GetAssocQSects())
            {
                C123EllingQSect pQSect = new C123EllingQSect();
                pQSect.Init(this, Convert.ToInt32(oIndex));
                _aQSects.Add(pQSect);
            }
            short iCount = _itfAxData.NullQSectCount;
            for (short i = 0; i < iCount; i++)
            {
                // Each null section entry is one station and area type pair. Entries that share a
                // station are merged into one object, which keeps the index and curve of the first
                // entry. For example, entries 0 (station 10, A) and 1 (station 10, B) give one
                // section at 10 with _hIndex A→0 and B→1.
                _itfAxData.GetNullQSect2(i, out double dStation, out string strAreaType, out int _, out double dCurve, out double _);
                C123EllingQSectNull pNull = GetQSectNullAt(dStation);
                if (pNull is null)
                {
                    pNull = new C123EllingQSectNull();
                    pNull.Init(this, i);
                    pNull.SetStation(dStation);
                    pNull.SetCurve(dCurve);
                    _aQSects.Add(pNull);
                }
                C123AreaType pAreaType = GetAreaType(strAreaType);
                // Unknown area type names and repeats at one station are skipped.
                if (pAreaType != null && !pNull.HasArea(strAreaType))
                {
                    pNull._hIndex[strAreaType] = (int)i;
                    pNull.AddAreaType(pAreaType);
                }
            }
            // Sorting by station lets CalculateResults accumulate volumes row by row.
            // ArrayList.Sort is not stable, so sections at equal stations can come in any order.
            _aQSects.Sort(new StationOrder());
        }

        private class StationOrder : IComparer
        {
            public int Compare(object x, object y) => ((C123EllingQSectBase)x).GetStation().CompareTo(((C123EllingQSectBase)y).GetStation());
        }
}
}
