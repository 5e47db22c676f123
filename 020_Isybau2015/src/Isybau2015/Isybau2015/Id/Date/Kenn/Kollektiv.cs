/*
 * Describes one collective under Kennungen: its identifier, kind, rule set, processing date and
 * comment. Each of these is stored with a formatted string and an IsSet flag, which the property
 * setter sets together. Child objects such as Stammdaten and Zustandsdaten take a Kollektiv as
 * their Parent.
 */
using System;
using Isybau2015;
namespace Isybau2015.Isybau2015.Id.Date.Kenn
{
	public class Kollektiv
	{

		private string __Kennung;
		private int __Kollektivart;
		private int __Regelwerk;
		private DateTime __Bearbeitungsstand;
		private string __Kommentar;

		#region instanceControl
		public bool KennungIsSet { get; private set; } = false;
		public bool KollektivartIsSet { get; private set; } = false;
		public bool RegelwerkIsSet { get; private set; } = false;
		public bool BearbeitungsstandIsSet { get; private set; } = false;
		public bool KommentarIsSet { get; private set; } = false;
		#endregion

		#region Constructors
		public Kollektiv(Kennungen parent)
		{
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		#endregion

		#region Properties
		public Kennungen Parent { get; private set; }
		/// <summary>
		/// Kennung is passed length 5 for formatting.
		/// </summary>
		public string Kennung { get { return __Kennung; } set { __Kennung = value; KennungFormatted = GlobalData.ToString(value, length: 5); KennungIsSet = true; } }
		public string KennungFormatted { get; private set; }
		public int Kollektivart { get { return __Kollektivart; } set { __Kollektivart = value; KollektivartFormatted = GlobalData.ToString(value, 1, true); KollektivartIsSet = true; } }
		public string KollektivartFormatted { get; private set; }
		/// <summary>
		/// Auswahlelement is a plain auto-property of type object. It has no backing field,
		/// formatted string, IsSet flag or Path member, so callers must check its runtime type
		/// themselves.
		/// </summary>
		public object Auswahlelement { get ; set ; }
		public int Regelwerk { get { return __Regelwerk; } set { __Regelwerk = value; RegelwerkFormatted = GlobalData.ToString(value, 1, true); RegelwerkIsSet = true; } }
		public string RegelwerkFormatted { get; private set; }
		/// <summary>
		/// The date is formatted with IsybauDateTimeFormat.Date. Before assignment it holds
		/// DateTime.MinValue and BearbeitungsstandIsSet is false.
		/// </summary>
		public DateTime Bearbeitungsstand { get { return __Bearbeitungsstand; } set { __Bearbeitungsstand = value; BearbeitungsstandFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date); BearbeitungsstandIsSet = true; } }
		public string BearbeitungsstandFormatted { get; private set; }
		public string Kommentar { get { return __Kommentar; } set { __Kommentar = value; KommentarFormatted = value; KommentarIsSet = true; } }
		public string KommentarFormatted { get; private set; }
		#endregion

		#region Statics
		public static string KennungPath {get  {  return "Kennung"; } }
		public static string KollektivartPath {get  {  return "Kollektivart"; } }
		public static string RegelwerkPath {get  {  return "Regelwerk"; } }
		public static string BearbeitungsstandPath {get  {  return "Bearbeitungsstand"; } }
		public static string KommentarPath {get  {  return "Kommentar"; } }

		/// <summary>
		/// Path strings exist for five properties; Auswahlelement has none.
		/// </summary>
		public static string AbsolutePath
		{
			get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Kennungen/ns:Kollektiv" ; }
		}
		public static string RelativePath
		{
			get { return "Kollektiv" ; }
		}
		#endregion
	}
}
