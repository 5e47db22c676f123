/*
 * Holds the master-data properties of a collective: an integer type and four yes/no switches. Each
 * has a formatted string and an IsSet flag that its setter keeps in step. Static members give the
 * element names and the XPath below Kollektiveigenschaft.
 */
using Isybau2015;
namespace Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll
{
	public class Stammdaten
	{

		private int __Stammdatentyp;
		private bool __Bautechnik;
		private bool __Geometrie;
		private bool __Sanierung;
		private bool __Umfeld;

		#region instanceControl
		/// <summary>
		/// An unset bool reads false just like an explicit false, and only these flags tell the two
		/// apart.
		/// </summary>
		public bool StammdatentypIsSet { get; private set; } = false;
		public bool BautechnikIsSet { get; private set; } = false;
		public bool GeometrieIsSet { get; private set; } = false;
		public bool SanierungIsSet { get; private set; } = false;
		public bool UmfeldIsSet { get; private set; } = false;
		#endregion

		#region Constructors
		public Stammdaten(Kollektiv parent)
		{
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		#endregion

		#region Properties
		public Kollektiv Parent { get; private set; }
		/// <summary>
		/// The type integer is formatted with the arguments 1 and true, as in the other data
		/// classes.
		/// </summary>
		public int Stammdatentyp { get { return __Stammdatentyp; } set { __Stammdatentyp = value; StammdatentypFormatted = GlobalData.ToString(value, 1, true); StammdatentypIsSet = true; } }
		public string StammdatentypFormatted { get; private set; }
		/// <summary>
		/// Booleans are formatted by the ToIsybauString extension rather than by
		/// GlobalData.ToString.
		/// </summary>
		public bool Bautechnik { get { return __Bautechnik; } set { __Bautechnik = value; BautechnikFormatted = value.ToIsybauString(); BautechnikIsSet = true; } }
		public string BautechnikFormatted { get; private set; }
		public bool Geometrie { get { return __Geometrie; } set { __Geometrie = value; GeometrieFormatted = value.ToIsybauString(); GeometrieIsSet = true; } }
		public string GeometrieFormatted { get; private set; }
		public bool Sanierung { get { return __Sanierung; } set { __Sanierung = value; SanierungFormatted = value.ToIsybauString(); SanierungIsSet = true; } }
		public string SanierungFormatted { get; private set; }
		public bool Umfeld { get { return __Umfeld; } set { __Umfeld = value; UmfeldFormatted = value.ToIsybauString(); UmfeldIsSet = true; } }
		public string UmfeldFormatted { get; private set; }
		#endregion

		#region Statics
		public static string StammdatentypPath {get  {  return "Stammdatentyp"; } }
		public static string BautechnikPath {get  {  return "Bautechnik"; } }
		public static string GeometriePath {get  {  return "Geometrie"; } }
		public static string SanierungPath {get  {  return "Sanierung"; } }
		public static string UmfeldPath {get  {  return "Umfeld"; } }

		/// <summary>
		/// Stammdaten sits under Kollektiveigenschaft in the XML, although its Parent is the
		/// Kollektiv object itself.
		/// </summary>
		public static string AbsolutePath
		{
			get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Kennungen/ns:Kollektiv/ns:Kollektiveigenschaft/ns:Stammdaten" ; }
		}
		public static string RelativePath
		{
			get { return "Stammdaten" ; }
		}
		#endregion
	}
}
