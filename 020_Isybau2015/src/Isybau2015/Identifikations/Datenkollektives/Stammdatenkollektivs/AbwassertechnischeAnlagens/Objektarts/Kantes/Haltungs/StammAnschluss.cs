/*
 * Holds the connection data attached to a Haltung through its Anschlussdaten property, each value
 * paired with a formatted text and an IsSet flag. A setter writes the backing field, rebuilds the
 * Formatted string with GlobalData.ToString and then raises the flag, so a Formatted property read
 * before any assignment gives only what construction left there. The class matches the one in the
 * Leitungs namespace field for field; only the Parent type and AbsolutePath differ.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs {
	public class StammAnschluss {
		private string __Objektbezeichnung;
		public bool ObjektbezeichnungIsSet { get; private set; } = false;
		private int __KantenTyp;
		public bool KantenTypIsSet { get; private set; } = false;
		private double __Entfernung;
		public bool EntfernungIsSet { get; private set; } = false;
		private string __Anschlussart;
		public bool AnschlussartIsSet { get; private set; } = false;
		private string __Fixierung;
		public bool FixierungIsSet { get; private set; } = false;
		private string __Kommentar;
		public bool KommentarIsSet { get; private set; } = false;
		/// <summary>
		/// The owning Haltung is stored before InitializeAll runs. Nothing here links this object
		/// back into Haltung.Anschlussdaten, so that assignment must be made separately.
		/// </summary>
		public StammAnschluss(Haltung parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Haltung Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Objektbezeichnung"</para>
		///<para><b>Description: </b> "Objektbezeichnung"</para>
		/// </summary>
		public string Objektbezeichnung {
			get {
				return __Objektbezeichnung;
			}
			set {
				__Objektbezeichnung = value;
				ObjektbezeichnungFormatted = GlobalData.ToString(value, 30);
				ObjektbezeichnungIsSet = true;
			}
		}
		public string ObjektbezeichnungFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Objektart"</para>
		///<para><b>Description: </b> "Kantentyp"</para>
		/// </summary>
		public int KantenTyp {
			get {
				return __KantenTyp;
			}
			// KantenTyp maps to the Isybau field named Objektart, yet KantenTypPath below returns
			// "KantenTyp", so the Path strings follow the C# names rather than the Isybau names.
			set {
				__KantenTyp = value;
				KantenTypFormatted = GlobalData.ToString(value, 1, true);
				KantenTypIsSet = true;
			}
		}
		public string KantenTypFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Entfernung"</para>
		///<para><b>Description: </b> "Entfernung"</para>
		/// </summary>
		public double Entfernung {
			get {
				return __Entfernung;
			}
			// Entfernung is a double, so an unassigned Entfernung reads 0; EntfernungIsSet
			// separates that from a real distance of 0.
			set {
				__Entfernung = value;
				EntfernungFormatted = GlobalData.ToString(value, 6, 2, true);
				EntfernungIsSet = true;
			}
		}
		public string EntfernungFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Anschlussart"</para>
		///<para><b>Description: </b> "Lager Anschlussart"</para>
		/// </summary>
		public string Anschlussart {
			get {
				return __Anschlussart;
			}
			set {
				__Anschlussart = value;
				AnschlussartFormatted = GlobalData.ToString(value, 1);
				AnschlussartIsSet = true;
			}
		}
		public string AnschlussartFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Fixierung"</para>
		///<para><b>Description: </b> "Lager BSP"</para>
		/// </summary>
		public string Fixierung {
			get {
				return __Fixierung;
			}
			set {
				__Fixierung = value;
				FixierungFormatted = GlobalData.ToString(value, 2);
				FixierungIsSet = true;
			}
		}
		public string FixierungFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Kommentar"</para>
		///<para><b>Description: </b> "Kommentar"</para>
		/// </summary>
		public string Kommentar {
			get {
				return __Kommentar;
			}
			// Kommentar goes through the same two-argument overload as the other strings, but with
			// 0 as its second argument.
			set {
				__Kommentar = value;
				KommentarFormatted = GlobalData.ToString(value, 0);
				KommentarIsSet = true;
			}
		}
		public string KommentarFormatted { get; private set; }
		public static string ObjektbezeichnungPath {
			get {
				return "Objektbezeichnung";
			}
		}
		public static string KantenTypPath {
			get {
				return "KantenTyp";
			}
		}
		public static string EntfernungPath {
			get {
				return "Entfernung";
			}
		}
		public static string AnschlussartPath {
			get {
				return "Anschlussart";
			}
		}
		public static string FixierungPath {
			get {
				return "Fixierung";
			}
		}
		public static string KommentarPath {
			get {
				return "Kommentar";
			}
		}
		/// <summary>
		/// The path is nested one step below the Haltung path and ends in StammAnschluss;
		/// RelativePath is that last step without the prefix.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Haltung/ns:StammAnschluss";
			}
		}
		public static string RelativePath {
			get {
				return "StammAnschluss";
			}
		}
	}
}
