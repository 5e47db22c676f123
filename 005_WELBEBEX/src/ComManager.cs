/*
 * Owns the COM objects of the host application and drawing and hands them to the dialogs, along
 * with two reusable wrappers, CRoadAxis and CAreaProof, each built over one of those objects. The
 * Build*Array methods fill the axis, area and surface index lists from the drawing; until the
 * matching one runs, the corresponding *Indices property returns null. SetActiveAxis and
 * SetActiveArea retarget the single shared wrapper and return it, so every earlier reference sees
 * the new selection. The other helpers copy COM arrays into ArrayLists, and a C123Defaults bound
 * to the GUI registry key holds settings.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Interop.C123YardXRXLib;

namespace WELBEBEX
{
	[ComVisible(false)]
	public class ComManager
	{
		public static string C123_FILE_DLG_REG_KEY = "Software\\talnorio\\File_Dialog";
		const string OBDEREL_REG_KEY = @"Software\talnorio\GUI";

		public ComManager()
		{
			m_pApp			= new Co123AppClass();
			m_pDwg			= new CoDwgClass();
			m_pAxData		= new Co123AxisDataClass();
			m_pRoadAxis		= new Co123RoadAxisClass();
			m_pIAreaProof	= new Co123AreaProofClass();
			m_pIQSectMultiInsert = new Co123QSectMultiInsertClass();
			m_pIAxKote		= new Co123AxisKoteClass();
			m_pIPolySeg		= new Co123PolySegClass();
			m_pSect			= new Co123SectClass();
			m_pSectTerrain	= new Co123SectTerrainClass();
			

			// The axis wrapper also receives this manager, while the area wrapper gets only its
			// COM object.
			m_pAxis			= new CRoadAxis(m_pAxData, m_pRoadAxis, this);
			m_pArea			= new CAreaProof(m_pIAreaProof);

			m_Defaults		= new C123Defaults();

			//ok set some registry key as start to restore main key for BRIROLIX
			m_Defaults.Key	= OBDEREL_REG_KEY;
		}

		// Access to the BRIROLIX objects-------------------

		public ICo123App IApp {get{return m_pApp;}}
		public IDrawing IDwg {get{return m_pDwg;}}
		public I123AxisData IAxData {get{return m_pAxData;}}
		public I123RoadAxis IRoadAxis {get{return m_pRoadAxis;}}
		public I123AreaProof IAreaProof {get{return m_pIAreaProof;}}
		public IQSectMultiInsert IQSectMultiInsert {get{return m_pIQSectMultiInsert;}}
		public IAxisKote IAxisKote {get{return m_pIAxKote;}}
		public IPolySeg IPolySeg{get{return m_pIPolySeg;}}
		public I123Sect ISect{get{return m_pSect;}}
		public I123SectTerrain ISectTerrain{get{return m_pSectTerrain;}}

		public ArrayList AxisIndices
		{	
			get
			{
				// Only debug builds check this; in a release build null is returned until
				// BuildRoadAxesArray has run.
				System.Diagnostics.Debug.Assert(m_aAxes != null, "Axes have not been loaded yet.");
				return m_aAxes;
			}
		}
		public ArrayList AreaProofIndices
		{	
			// This is null until BuildAreaProofArray runs, and SurfaceIndices likewise needs
			// BuildSurfaceArray.
			get{return m_aAreas;}
		}

        public ArrayList SurfaceIndices
		{	
			get{return m_aSurfaces;}
		}

		private ArrayList		m_aAxes;
		private ArrayList		m_aAreas;
		private ArrayList		m_aSurfaces;


		private Co123AppClass	m_pApp;
		private CoDwgClass		m_pDwg;

		private Co123AxisDataClass				m_pAxData;
		private Co123RoadAxisClass				m_pRoadAxis;
		private Co123AreaProofClass				m_pIAreaProof;
		private Co123QSectMultiInsertClass		m_pIQSectMultiInsert;
		private Co123AxisKoteClass				m_pIAxKote;
		private Co123PolySegClass				m_pIPolySeg;
		private Co123SectClass					m_pSect;
		private Co123SectTerrainClass			m_pSectTerrain;

		/// own objects
		private CRoadAxis		m_pAxis;
		private CAreaProof		m_pArea;

		#region BRIROLIX format defaults
		public static string StationMask
		{
			// This .NET custom numeric format shows at least one integer digit and exactly three
			// decimals, so 12.3456 shows as "12.346".
			get{return "#0.000";}
		}
		public static string WidthMask
		{
			get{return "#0.000";}
		}
		public static string SlopeMask
		{
			get{return "#0.000";}
		}
		public static string SlopeDeltaSMask
		{
			get{return "#0.000";}
		}
		public static string DistanceMask
		{
			get{return "#0.00";}
		}
		#endregion

		private C123Defaults m_Defaults;

		#region General BRIROLIX external utility methods

		public C123Defaults Defaults
		{
			get{return m_Defaults;}
		}

		public static string GetFloatingMaskFromDecimals(short iDecimals)
		{
			// Zero or negative decimals give "#0", which shows whole numbers only; 3 decimals give
			// "#0.000".
			if(iDecimals <= 0) return "#0";
			else
			{
				string strMask = "#0.";
				for(int i = 0; i < iDecimals; ++i)
				{
					strMask += "0";
				}
				return strMask;
			}
		}

		public bool BuildRoadAxesArray()
		{
			// The list is replaced before the COM call. On failure it keeps the indices added
			// before the exception, possibly none, and false is returned.
			m_aAxes  = new ArrayList();
            try
            {
                Array aAxes = (Array)m_pDwg.GetRoadAxes();
                for (int i = 0; i < aAxes.Length; ++i)
                {
                    // An element that does not unbox to int throws, which ends the build with
                    // false.
                    int iIndex = (int)aAxes.GetValue(i);
                    m_aAxes.Add(iIndex);
                }
            }
            catch
            {
                return false;
            }
            return true;
		}
		public bool BuildAreaProofArray()
		{
			m_aAreas  = new ArrayList();
			try
			{
				Array aAreas = (Array)m_pDwg.GetAreaProofViews();
				for (int i = 0; i < aAreas.Length; ++i)
				{
					int iIndex = (int)aAreas.GetValue(i);
					m_aAreas.Add(iIndex);
				}
			}
			catch
			{
				return false;
			}
			return true;
		}


		public bool BuildSurfaceArray()
		{
			m_aSurfaces  = new ArrayList();
            try
            {
                Array aSurfaces = (Array)m_pDwg.GetSurfaces();
                for (int i = 0; i < aSurfaces.Length; ++i)
                {
                    int iIndex = (int)aSurfaces.GetValue(i);
                    m_aSurfaces.Add(iIndex);
                }
            }
            catch
            {
                return false;
            }
            return true;
		}
		public bool PickRoadAxis(Form pWindow, out int iIndex)
		{
			// The host is told that an editor command is starting, and the dialog is hidden so the
			// user can pick in the drawing. The dialog is shown again whether or not the pick
			// succeeds.
			m_pApp.BeginEditorCommand();
			pWindow.Hide();
			try
			{
				iIndex = m_pDwg.PickRoadAxis();
			}
			catch
			{
				iIndex = -1;
			}
			pWindow.Show();
			// A result of -1, whether returned by the host or set after a COM error, means no axis
			// was picked.
			return (iIndex == -1)?(false):(true);
		}

        public bool PickSurface(Form pWindow, out int iIndex)
        {
            m_pApp.BeginEditorCommand();
            pWindow.Hide();
            try
            {
                iIndex = m_pDwg.PickSurface();
            }
            catch
            {
                iIndex = -1;
            }
            pWindow.Show();
            return (iIndex == -1) ? (false) : (true);
        }


		public CRoadAxis SetActiveAxis(short iIndex)
		{
			// Returns the one shared wrapper on success, or null on failure. The wrapper itself is
			// never replaced, so GetActiveAxis returns it even when no axis was activated.
			if(m_pAxis.SetActiveAxis(iIndex))return m_pAxis;
			else return null;
		}
		public CRoadAxis GetActiveAxis()
		{
			return m_pAxis;
		}

		//this functions perform the same action for an area objekt:
		public CAreaProof SetActiveArea(int iIndex)
		{
			// Reuses CAreaProof.SetActiveAxis, casting the int index to short.
			if(m_pArea.SetActiveAxis((short)iIndex))
				return m_pArea;
			else return null;
		}
		public CAreaProof GetActiveArea()
		{
			return m_pArea;
		}

		public ArrayList GetLayers()
		{
			ArrayList aRetVal = new ArrayList();
			try
			{
				Array aLayers = (Array)m_pDwg.GetLayers();
				for(int i = 0; i < aLayers.Length; ++i)aRetVal.Add(aLayers.GetValue(i));
				
			}
			catch
			{
				// A fresh list replaces any partly filled one, so callers get all layers or none;
				// the next two helpers do the same.
				aRetVal = new ArrayList();
			}
			return aRetVal;
		}
		public ArrayList GetLinetypes()
		{
			ArrayList aRetVal = new ArrayList();
			try
			{
				Array aLinetypes = (Array)m_pDwg.GetLinetypes();
				for(int i = 0; i < aLinetypes.Length; ++i)aRetVal.Add(aLinetypes.GetValue(i));
				
			}
			catch
			{
				aRetVal = new ArrayList();
			}
			return aRetVal;
		}
		public ArrayList GetBlockNames()
		{
			ArrayList aRetVal = new ArrayList();
			try
			{
				Array aBlocknames = (Array)m_pDwg.GetBlockDefs();
				for(int i = 0; i < aBlocknames.Length; ++i)aRetVal.Add(aBlocknames.GetValue(i));
				
			}
			catch
			{
				aRetVal = new ArrayList();
			}
			return aRetVal;
		}

		public bool LoadBlockDefinition(string strBlockPath, out string strBlockname)
		{
			try
			{
				// On success the host reports the loaded block's name through the out parameter,
				// and on failure the name is null.
				m_pDwg.LoadBlockDef(strBlockPath, out strBlockname);
			}
			catch
			{
				strBlockname = null;
				return false;
			}
			return true;
		}

		public bool LoadBlockDefinition(string strBlockname)
		{
			try
			{
				// This overload takes a block name instead of a path and returns no name.
				m_pDwg.LoadBlockDef2(strBlockname);
			}
			catch
			{
				return false;
			}
			return true;
		}

		public ArrayList GetAttributesOfBlock(string sBlockname)
		{
			ArrayList aRetVal = new ArrayList();
			try
			{
				Array aAttributes = (Array)m_pDwg.GetAttributeTagsOfBlock(sBlockname);
				for(int i = 0; i < aAttributes.Length; ++i)
					aRetVal.Add(aAttributes.GetValue(i));
			}
			catch
			{
				aRetVal = new ArrayList();
			}
			return aRetVal;
		}

		public ArrayList GetTerrainNames()
		{
			ArrayList aRetVal = new ArrayList();
			try
			{
				// Terrain names come from the section object, not from the drawing like the other
				// lists.
				Array pArr = (Array)m_pSect.GetTerrains();
				for(int i = 0; i < pArr.Length; ++i)
				{
					aRetVal.Add(pArr.GetValue(i));
				}
			}
			catch
			{
				aRetVal = new ArrayList();
			}

			return aRetVal;
		}
		#endregion

	}
}
