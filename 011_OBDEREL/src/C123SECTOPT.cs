/*
 * Bundles what an options dialog for one section type needs: the section type chosen by the
 * caller, one new instance of each object from the C123YardXRXLib interop library, and a defaults
 * store pointed at the GUI registry key. Dialogs get one instance and reach these objects through
 * the read-only properties, so everything using that instance shares the same objects. It also
 * dispatches help by section type, looks up the first listed terrain, supplies fixed number-format
 * strings and splits off the directory part of a path.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Interop.C123YardXRXLib;
using static Microsoft.VisualBasic.Interaction;
using static Microsoft.VisualBasic.Information;
using static Microsoft.VisualBasic.FileSystem;
using static Microsoft.VisualBasic.Collection;
using static Microsoft.VisualBasic.Strings;
using static Microsoft.VisualBasic.CompilerServices.Operators;
using static Microsoft.VisualBasic.Constants;

namespace OBDEREL
{
	public class C123SECTOPT
	{
		//statische Deklarationen
		public enum ESectType : short
		{
			eNone = 0,
			eLSect = 1,
			eQSect = 2,
			eQSElling = 3
		}
		
		public const short LS_HELP_PAGE_CODE = 77; //Helpcode lÑngsschnitt
		public const short QS_HELP_PAGE_CODE = 97; //Helpcode Querschnitt
	
		//registry key for dialog items
		private const string OBDEREL_REG_KEY = "Software\\talnorio\\GUI";
	
		//registry keys for current directories (file dialogs)
		public const string C123_FILE_DIALOG_REG_KEY = "Software\\talnorio\\File_Dialog";
		public const string C123_FILE_DIALOG_TERRAIN = "Terrain";
		public const string C123_FILE_DIALOG_ROW_DATA = "RowData";
		public const string C123_FILE_DIALOG_DA11 = "DA11";
		public const string C123_FILE_DIALOG_REB21xxx = "REB21xxx"; //must be 8 chars or less!
		public const string C123_FILE_DIALOG_AREA = "Area";
	
		/// <summary>
		/// Set once in the constructor; IsLSect, IsQSect and CallHelp all branch on it, and
		/// eQSElling makes both Is properties false.
		/// </summary>
		private ESectType _eType; //Sectiontype from caller
		//Interface on Main Classes
		private IDrawing _itfDwg;
		private ICo123App _itfApp;
		private I123Sect _itfSect;
		private I123SectTerrain _itfTerr;
		private I123SectTableRow _itfRow;
		private I123SectProp _itfProp;
		private I123QSectArea _itfArea;
		private C123VBDefaults _Defaults;
		
		public C123SECTOPT(ESectType eType)
		{
			_eType = ESectType.eNone;
			_eType = eType;
			_itfDwg = new CoDwg();
			_itfApp = new Co123App();
			_itfSect = new Co123Sect();
			_itfTerr = new Co123SectTerrain();
			_itfRow = new Co123SectTableRow();
			_itfProp = new Co123SectProp();
			_itfArea = new Co123QSectArea();
			_Defaults = new C123VBDefaults();
			// Every read and write made through Defaults lands under this subkey of
			// HKEY_CURRENT_USER.
			_Defaults.Key = OBDEREL_REG_KEY;
		}
		
		public ESectType SectType
		{
			get
			{
				return _eType;
			}
		}
		
		public bool IsLSect
		{
			get
			{
				return _eType == ESectType.eLSect;
			}
		}
		
		public bool IsQSect
		{
			get
			{
				return _eType == ESectType.eQSect;
			}
		}
		
		public ICo123App IApp
		{
			get
			{
				return _itfApp;
			}
		}
		
		public IDrawing IDwg
		{
			get
			{
				return _itfDwg;
			}
		}
		
		public I123Sect ISect
		{
			get
			{
				return _itfSect;
			}
		}
		
		public I123SectTerrain ITerr
		{
			get
			{
				return _itfTerr;
			}
		}
		
		public I123SectTableRow IRow
		{
			get
			{
				return _itfRow;
			}
		}
		
		public I123SectProp IProp
		{
			get
			{
				return _itfProp;
			}
		}

		public I123QSectArea IArea
		{
			get
			{
				return _itfArea;
			}
		}

		public C123VBDefaults Defaults
		{
			get
			{
				return _Defaults;
			}
		}

		public I123SectTerrain GetRootTerrain()
		{
			//hilfsroutine zur suche des urgelände
			I123SectTerrain itfTerr;
			string[] Terrains;
			
			itfTerr = new Co123SectTerrain();
			// The first entry of the terrain list is taken as the root terrain; an empty array
			// makes this index throw IndexOutOfRangeException.
			Terrains = (string[])_itfSect.GetTerrains();
			itfTerr.SetTerrain(Terrains[0]);
			
			return itfTerr;
		}
		
		//give expression for vb .toString methods to match locals formating
		public static string StationFormat
		{
			get
			{
				// Always at least one integer digit and exactly three decimals, e.g. 12.3456 gives
				// "12.346" and 0.5 gives "0.500".
				return "#0.000";
			}
		}

		public static string CoordFormat
		{
			get
			{
				return "#0.000";
			}
		}
		
		public static string OffsetFormat
		{
			get
			{
				return "#0.00";
			}
		}
		
		public static string ScaleFactorFormat
		{
			get
			{
				return "#0.000";
			}
		}
		
		public static string CurveFormat
		{
			get
			{
				return "#0.00000";
			}
		}
		
		public void CallHelp()
		{
			// Only the two plain section types have help pages; eQSElling and eNone fall through
			// without any call.
			if(_eType == ESectType.eLSect)
			{
				_itfApp.CallHelp(LS_HELP_PAGE_CODE);
			}
			else if(_eType == ESectType.eQSect)
			{
				_itfApp.CallHelp(QS_HELP_PAGE_CODE);
			}
		}
		
		public static string ExtractPath(string FullPath)
		{
			//splits path into path only
			string functionReturnValue = null;
			
			int iLength = 0;
			
			functionReturnValue = FullPath;
			// InStrRev returns the 1-based position of the last backslash, or 0 if there is none,
			// in which case the input comes back unchanged.
			iLength = InStrRev(FullPath, "\\", Compare: CompareMethod.Binary);
			if(iLength > 0)
			{
				// Keeps everything before that backslash, e.g. "C:\data\file.txt" has it at 8, so
				// Left takes 7 characters and returns "C:\data"; "C:\file" returns "C:" without
				// the root backslash.
				functionReturnValue = Left(FullPath, iLength - 1);
			}
			return functionReturnValue;
		}
	}
}
