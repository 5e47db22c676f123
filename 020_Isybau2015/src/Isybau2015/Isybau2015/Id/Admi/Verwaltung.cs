/*
 * Holds the administrative data of an identification record as typed values: responsible offices,
 * file reference, water authority, permit expiry and a comment. Each value is paired with a
 * formatted string and with a flag that tells whether it was ever assigned. Every public setter
 * writes the backing field, refreshes the matching Formatted string through GlobalData.ToString
 * (or copies the value, for Kommentar) and then raises the IsSet flag, so the three always change
 * together. The static Path members give the XML element name of each property and the node's
 * position under Identifikation/Admindaten, for code that reads or writes the document.
 */
using System;
using Isybau2015;
namespace Isybau2015.Isybau2015.Id.Admi
{
	public class Verwaltung
	{

		/// <summary>
		/// Backing fields; go through the properties, because writing a field directly would leave
		/// its Formatted string and IsSet flag stale.
		/// </summary>
		private int __Zustaendigkeit;
		private string __DienststelleVerwaltend;
		private string __DienststelleHausverwaltend;
		private string __DienststelleBauaufsicht;
		private string __DienststelleBaudurchfuehrung;
		private string __NummerDienststelleBaudurchfuehrung;
		private string __Zustaendigkeitsbereich;
		private string __Aktenzeichen;
		private int __Abwasserbeseitigungspflicht;
		private string __Wasserbehoerde;
		private DateTime __AblaufEinleitungsgenehmigung;
		private string __Kommentar;

		#region instanceControl
		/// <summary>
		/// These flags start false, only a setter turns them true, and nothing here resets them.
		/// They are needed because defaults such as 0 for the int fields or DateTime.MinValue for
		/// the date cannot be told apart from real values.
		/// </summary>
		public bool ZustaendigkeitIsSet { get; private set; } = false;
		public bool DienststelleVerwaltendIsSet { get; private set; } = false;
		public bool DienststelleHausverwaltendIsSet { get; private set; } = false;
		public bool DienststelleBauaufsichtIsSet { get; private set; } = false;
		public bool DienststelleBaudurchfuehrungIsSet { get; private set; } = false;
		public bool NummerDienststelleBaudurchfuehrungIsSet { get; private set; } = false;
		public bool ZustaendigkeitsbereichIsSet { get; private set; } = false;
		public bool AktenzeichenIsSet { get; private set; } = false;
		public bool AbwasserbeseitigungspflichtIsSet { get; private set; } = false;
		public bool WasserbehoerdeIsSet { get; private set; } = false;
		public bool AblaufEinleitungsgenehmigungIsSet { get; private set; } = false;
		public bool KommentarIsSet { get; private set; } = false;
		#endregion

		#region Constructors
		/// <summary>
		/// Parent is stored first; then the instance is passed to
		/// PropertiesInitializer.InitializeAll with an empty prefix and the "Formatted" suffix.
		/// </summary>
		public Verwaltung(global::Isybau2015.Identifikations.Admindaten parent)
		{
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		#endregion

		#region Properties
		public global::Isybau2015.Identifikations.Admindaten Parent { get; private set; }
		/// <summary>
		/// Integers are formatted with the arguments 1 and true, and Abwasserbeseitigungspflicht
		/// uses the same call.
		/// </summary>
		public int Zustaendigkeit { get { return __Zustaendigkeit; } set { __Zustaendigkeit = value; ZustaendigkeitFormatted = GlobalData.ToString(value, 1, true); ZustaendigkeitIsSet = true; } }
		public string ZustaendigkeitFormatted { get; private set; }
		/// <summary>
		/// Each string setter passes its own length: 40 for the office names and the water
		/// authority, 5 for the office number, 10 for the area and 15 for the file reference.
		/// </summary>
		public string DienststelleVerwaltend { get { return __DienststelleVerwaltend; } set { __DienststelleVerwaltend = value; DienststelleVerwaltendFormatted = GlobalData.ToString(value, length: 40); DienststelleVerwaltendIsSet = true; } }
		public string DienststelleVerwaltendFormatted { get; private set; }
		public string DienststelleHausverwaltend { get { return __DienststelleHausverwaltend; } set { __DienststelleHausverwaltend = value; DienststelleHausverwaltendFormatted = GlobalData.ToString(value, length: 40); DienststelleHausverwaltendIsSet = true; } }
		public string DienststelleHausverwaltendFormatted { get; private set; }
		public string DienststelleBauaufsicht { get { return __DienststelleBauaufsicht; } set { __DienststelleBauaufsicht = value; DienststelleBauaufsichtFormatted = GlobalData.ToString(value, length: 40); DienststelleBauaufsichtIsSet = true; } }
		public string DienststelleBauaufsichtFormatted { get; private set; }
		public string DienststelleBaudurchfuehrung { get { return __DienststelleBaudurchfuehrung; } set { __DienststelleBaudurchfuehrung = value; DienststelleBaudurchfuehrungFormatted = GlobalData.ToString(value, length: 40); DienststelleBaudurchfuehrungIsSet = true; } }
		public string DienststelleBaudurchfuehrungFormatted { get; private set; }
		public string NummerDienststelleBaudurchfuehrung { get { return __NummerDienststelleBaudurchfuehrung; } set { __NummerDienststelleBaudurchfuehrung = value; NummerDienststelleBaudurchfuehrungFormatted = GlobalData.ToString(value, length: 5); NummerDienststelleBaudurchfuehrungIsSet = true; } }
		public string NummerDienststelleBaudurchfuehrungFormatted { get; private set; }
		public string Zustaendigkeitsbereich { get { return __Zustaendigkeitsbereich; } set { __Zustaendigkeitsbereich = value; ZustaendigkeitsbereichFormatted = GlobalData.ToString(value, length: 10); ZustaendigkeitsbereichIsSet = true; } }
		public string ZustaendigkeitsbereichFormatted { get; private set; }
		public string Aktenzeichen { get { return __Aktenzeichen; } set { __Aktenzeichen = value; AktenzeichenFormatted = GlobalData.ToString(value, length: 15); AktenzeichenIsSet = true; } }
		public string AktenzeichenFormatted { get; private set; }
		public int Abwasserbeseitigungspflicht { get { return __Abwasserbeseitigungspflicht; } set { __Abwasserbeseitigungspflicht = value; AbwasserbeseitigungspflichtFormatted = GlobalData.ToString(value, 1, true); AbwasserbeseitigungspflichtIsSet = true; } }
		public string AbwasserbeseitigungspflichtFormatted { get; private set; }
		public string Wasserbehoerde { get { return __Wasserbehoerde; } set { __Wasserbehoerde = value; WasserbehoerdeFormatted = GlobalData.ToString(value, length: 40); WasserbehoerdeIsSet = true; } }
		public string WasserbehoerdeFormatted { get; private set; }
		/// <summary>
		/// The date is formatted with IsybauDateTimeFormat.Date; an unset value still holds
		/// DateTime.MinValue.
		/// </summary>
		public DateTime AblaufEinleitungsgenehmigung { get { return __AblaufEinleitungsgenehmigung; } set { __AblaufEinleitungsgenehmigung = value; AblaufEinleitungsgenehmigungFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date); AblaufEinleitungsgenehmigungIsSet = true; } }
		public string AblaufEinleitungsgenehmigungFormatted { get; private set; }
		/// <summary>
		/// Kommentar is the only field copied to its Formatted string unchanged, with no length
		/// argument.
		/// </summary>
		public string Kommentar { get { return __Kommentar; } set { __Kommentar = value; KommentarFormatted = value; KommentarIsSet = true; } }
		public string KommentarFormatted { get; private set; }
		#endregion

		#region Statics
		/// <summary>
		/// Each Path string is a literal equal to its property name, so renaming a property does
		/// not change the element name its Path reports.
		/// </summary>
		public static string ZustaendigkeitPath {get  {  return "Zustaendigkeit"; } }
		public static string DienststelleVerwaltendPath {get  {  return "DienststelleVerwaltend"; } }
		public static string DienststelleHausverwaltendPath {get  {  return "DienststelleHausverwaltend"; } }
		public static string DienststelleBauaufsichtPath {get  {  return "DienststelleBauaufsicht"; } }
		public static string DienststelleBaudurchfuehrungPath {get  {  return "DienststelleBaudurchfuehrung"; } }
		public static string NummerDienststelleBaudurchfuehrungPath {get  {  return "NummerDienststelleBaudurchfuehrung"; } }
		public static string ZustaendigkeitsbereichPath {get  {  return "Zustaendigkeitsbereich"; } }
		public static string AktenzeichenPath {get  {  return "Aktenzeichen"; } }
		public static string AbwasserbeseitigungspflichtPath {get  {  return "Abwasserbeseitigungspflicht"; } }
		public static string WasserbehoerdePath {get  {  return "Wasserbehoerde"; } }
		public static string AblaufEinleitungsgenehmigungPath {get  {  return "AblaufEinleitungsgenehmigung"; } }
		public static string KommentarPath {get  {  return "Kommentar"; } }

		/// <summary>
		/// This is an XPath from the document root. The ns prefix must be bound to a namespace by
		/// whatever evaluates it, and RelativePath is the last step of this path.
		/// </summary>
		public static string AbsolutePath
		{
			get { return @"/ns:Identifikation/ns:Admindaten/ns:Verwaltung" ; }
		}
		public static string RelativePath
		{
			get { return "Verwaltung" ; }
		}
		#endregion
	}
}
