/*
 * Models a zero-area compartment that keeps one cross-section record per area type in the data
 * store reached through _Elling._itfAxData, using _hIndex to find each area type's record index.
 * Init has to run before the other members because it creates the list and table they use. The
 * station and curvature setters push their value to the record of every area type in _aAreaTypes,
 * and do nothing when the value is unchanged. Build reads the active area type's record to fill a
 * list row, while StoreChecked and ChangeAreaType write the fill flag and a renamed area type
 * back.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualBasic.CompilerServices;
namespace OBDEREL
{
	// A null enclosure profile compartment, which has no area
	public class C123EllingQSectNull : C123EllingQSectBase
	{
		
		//key is area type name, value is index in AxC123AllData
		public Hashtable _hIndex;
		
		public const string NULL_PROFILE_TEXT = "Nullprofil";
		
		public C123EllingQSectNull() 
		{
		}
		
		public override void  Init(C123Elling elling, int index)
		{
			_Elling = elling;
			
			_aAreaTypes = new ArrayList();
			
			_hIndex = new Hashtable();
			
			_bNull = true;
		}

		
		public override string GetName()
		{
			return NULL_PROFILE_TEXT;
		}
		
		public void  SetStation(double dStation)
		{
			int i;
			
			if (_dStation == dStation)
				return ;
			
			_dStation = dStation;
			
			for (i = 0; i < _aAreaTypes.Count; i++)
			{
				C123AreaType pAreaType = (C123AreaType) _aAreaTypes[i];
				int iIndex = Conversions.ToInteger(_hIndex[pAreaType._strName]);
				// The checked cast throws OverflowException for an index above 32767 instead of
				// wrapping.
				_Elling._itfAxData.SetNullQSectStation(checked((short) iIndex), _dStation);
			}
		}
		
		public void  SetCurve(double dCurve)
		{
			if (_dCurve == dCurve)
				return ;
			
			_dCurve = dCurve;
			
			double dZDisloc, dRad, dCenterX;
			string strData = "";
			int iFillQO;
			for	(int i = 0; i < _aAreaTypes.Count; i++)
			{
				C123AreaType pAreaType = (C123AreaType) _aAreaTypes[i];
				int iIndex = Conversions.ToInteger(_hIndex[pAreaType._strName]);
				// The record is read only to get its current center X, so the following write
				// replaces the curvature but keeps the center.
				_Elling._itfAxData.GetNullQSect2(checked((short) iIndex), out dZDisloc, out strData, out iFillQO, out dRad, out dCenterX);
				_Elling._itfAxData.SetNullQSectCurveData(checked((short) iIndex), _dCurve, dCenterX);
			}
		}
		
		public void  SetCenterX(string sAreaType, double dCenterX)
		{
			double dZDisloc, dRad, dCenterXold;
			string strData = "";
			int iFillQO;
			int iIndex = Conversions.ToInteger(_hIndex[sAreaType]);
			_Elling._itfAxData.GetNullQSect2(checked((short) iIndex), out dZDisloc, out strData, out iFillQO, out dRad, out dCenterXold);
			Debug.Assert(DEF.a_eq_b_4(dRad, _dCurve));
			// The curvature is rewritten from _dCurve, so only the center X changes.
			_Elling._itfAxData.SetNullQSectCurveData(checked((short) iIndex), _dCurve, dCenterX);
		}
		
		public void  RemoveAreaType(C123AreaType pAreaType)
		{
			Debug.Assert(HasArea(pAreaType._strName));
			
			// Only the list entry goes; the _hIndex entry stays, so the setters stop updating that
			// record while name lookups still find its index.
			_aAreaTypes.Remove(pAreaType);
		}
		
		public override double GetAreaSize()
		{
			return 0;
		}
		
		// Return X-coord to center of circle, for curved Null compartment
		public double GetCenterX(string sActiveAreaType)
		{
			int iIndex = Conversions.ToInteger(_hIndex[sActiveAreaType]);
			double dZDisloc, dRad, dCenterX;
			string strData = "";
			int iFillQO;
			_Elling._itfAxData.GetNullQSect2(checked((short) iIndex), out dZDisloc, out strData, out iFillQO, out dRad, out dCenterX);
			Debug.Assert(dZDisloc == _dStation);
			Debug.Assert(DEF.a_eq_b_4(dRad, _dCurve));
			
			return dCenterX;
		}
		
		public override void  Build(ListViewItem item)
		{
			C123AreaType pArea = _Elling._pActiveArea;
			string strAreaType = pArea._strName;
			int iQSectIndex = Conversions.ToInteger(_hIndex[strAreaType]);
			
			double dZDisloc, dCurve, dCenterX;
			string strData = "";
			int iFillQO;
			_Elling._itfAxData.GetNullQSect2(checked((short) iQSectIndex), out dZDisloc, out strData, out iFillQO, out dCurve, out dCenterX);
			Debug.Assert(dZDisloc == _dStation);
			Debug.Assert(DEF.a_eq_b_4(dCurve, _dCurve));
			
			item.Tag = this;
			item.SubItems.Add(NULL_PROFILE_TEXT); //Name
			item.SubItems.Add(_dStation.ToString("#0.000")); //Station
			
			double dArea = 0.0; //Cross-section area
			item.SubItems.Add(dArea.ToString("#0.00"));
			
			item.SubItems.Add(dCenterX.ToString("#0.000")); //Centroid distance
			
			double dR;
			// Zero curvature means a straight compartment: radius 0 is shown and the factor is 1,
			// which avoids dividing by zero.
			if (_dCurve == 0.0)
			{
				dR = 0.0;
				_dCorrFactor = 1.0;
			}
			else
			{
				// Example: curvature 0.02 gives R = 50, and center X 5 gives factor (50 - 5) / 50
				// = 0.9.
				dR = 1.0 / _dCurve;
				_dCorrFactor = (dR - dCenterX) / dR;
			}
			item.SubItems.Add(dR.ToString("#0.000")); //Curvature
			item.SubItems.Add(_dCorrFactor.ToString("#0.0000000")); //Correction factor
			item.SubItems.Add(""); //Hydrostatic buoyancy
			item.SubItems.Add(""); //Net buoyancy

			// A nonzero fill flag in the record shows as a checked row.
			if (iFillQO == 0)
				item.Checked = false;
			else
			{
				item.Checked = true;
			}
		}
		
		public override void  StoreChecked(string strAreaType, bool bChecked)
		{
			Debug.Assert(HasArea(strAreaType));
			int iQSectIndex = Conversions.ToInteger(_hIndex[strAreaType]);
			int iFillQO = (bChecked)?1:0;
			// Besides the fill flag, this call writes the current station and area type name to
			// the record again.
			_Elling._itfAxData.SetNullQSect(checked((short) iQSectIndex), _dStation, strAreaType, iFillQO);
		}

		public void  ChangeAreaType(string strOld, string strNew)
		{
			Debug.Assert(HasArea(strOld));
			int iQSectIndex = Conversions.ToInteger(_hIndex[strOld]);
			_hIndex.Remove(strOld);
			// The record keeps its index under the new name; Hashtable.Add throws if strNew is
			// already a key.
			_hIndex.Add(strNew, iQSectIndex);
			_Elling._itfAxData.SetNullQSectAreaType(checked((short) iQSectIndex), strNew);
		}
	}
}
