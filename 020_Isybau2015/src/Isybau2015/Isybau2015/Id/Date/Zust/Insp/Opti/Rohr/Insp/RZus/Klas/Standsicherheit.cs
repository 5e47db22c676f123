/*
 * Holds the stability classification of a pipe inspection's condition assessment as five integers.
 * Each has a formatted string and an IsSet flag that its setter updates together. The static
 * members name the elements and give the XPath down to Klassifizierung/Standsicherheit.
 */
using Isybau2015;
namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
	public class Standsicherheit
	{

		/// <summary>
		/// The three fields starting with SK are formatted with 1 as the second argument, and the
		/// two starting with SZ with 3.
		/// </summary>
		private int __SKSvAuto;
		private int __SKSvManu;
		private int __SZSvAuto;
		private int __SZSeAuto;
		private int __SKSeAuto;

		#region instanceControl
		/// <summary>
		/// Every flag starts false, so a field still reading 0 counts as unassigned until its
		/// setter runs.
		/// </summary>
		public bool SKSvAutoIsSet { get; private set; } = false;
		public bool SKSvManuIsSet { get; private set; } = false;
		public bool SZSvAutoIsSet { get; private set; } = false;
		public bool SZSeAutoIsSet { get; private set; } = false;
		public bool SKSeAutoIsSet { get; private set; } = false;
		#endregion

		#region Constructors
		public Standsicherheit(Klassifizierung parent)
		{
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		#endregion

		#region Properties
		public Klassifizierung Parent { get; private set; }
		public int SKSvAuto { get { return __SKSvAuto; } set { __SKSvAuto = value; SKSvAutoFormatted = GlobalData.ToString(value, 1, true); SKSvAutoIsSet = true; } }
		public string SKSvAutoFormatted { get; private set; }
		public int SKSvManu { get { return __SKSvManu; } set { __SKSvManu = value; SKSvManuFormatted = GlobalData.ToString(value, 1, true); SKSvManuIsSet = true; } }
		public string SKSvManuFormatted { get; private set; }
		/// <summary>
		/// This setter differs from the SK setters only in passing 3 instead of 1 to
		/// GlobalData.ToString.
		/// </summary>
		public int SZSvAuto { get { return __SZSvAuto; } set { __SZSvAuto = value; SZSvAutoFormatted = GlobalData.ToString(value, 3, true); SZSvAutoIsSet = true; } }
		public string SZSvAutoFormatted { get; private set; }
		public int SZSeAuto { get { return __SZSeAuto; } set { __SZSeAuto = value; SZSeAutoFormatted = GlobalData.ToString(value, 3, true); SZSeAutoIsSet = true; } }
		public string SZSeAutoFormatted { get; private set; }
		public int SKSeAuto { get { return __SKSeAuto; } set { __SKSeAuto = value; SKSeAutoFormatted = GlobalData.ToString(value, 1, true); SKSeAutoIsSet = true; } }
		public string SKSeAutoFormatted { get; private set; }
		#endregion

		#region Statics
		public static string SKSvAutoPath {get  {  return "SKSvAuto"; } }
		public static string SKSvManuPath {get  {  return "SKSvManu"; } }
		public static string SZSvAutoPath {get  {  return "SZSvAuto"; } }
		public static string SZSeAutoPath {get  {  return "SZSeAuto"; } }
		public static string SKSeAutoPath {get  {  return "SKSeAuto"; } }

		/// <summary>
		/// This is the deepest path in these classes. It runs through Zustandsdatenkollektiv and
		/// the optical pipe inspection down to Klassifizierung, which is the type of Parent.
		/// </summary>
		public static string AbsolutePath
		{
			get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:Inspektionsdaten/ns:RZustand/ns:Klassifizierung/ns:Standsicherheit" ; }
		}
		public static string RelativePath
		{
			get { return "Standsicherheit" ; }
		}
		#endregion
	}
}
