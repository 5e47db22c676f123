/*
 * Holds the connection data attached to a Leitung through its Anschlussdaten property. Each value
 * sits in a private backing field, and its setter refreshes a Formatted string via
 * GlobalData.ToString before raising its IsSet flag. Apart from the Parent type and AbsolutePath,
 * which ends under ns:Leitung, it mirrors the Haltungs class of the same name field for field.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs {
	public class StammAnschluss {
		private string __Objektbezeichnung;
		/// <summary>
		/// Flags start false and only setters raise them. KantenTyp and Entfernung default to 0, so
		/// the flags are the way to tell a real 0 from no value.
		/// </summary>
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
		/// The constructor only records the owning Leitung. It does not assign itself to
		/// Leitung.Anschlussdaten, so the caller has to link the two.
		/// </summary>
		public StammAnschluss(Leitung parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Leitung Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Objektbezeichnung"</para>
		///<para><b>Description: </b> "Objektbezeichnung"</para>
		/// </summary>
		public string Objektbezeichnung {
			get {
				return __Objektbezeichnung;
			}
			set {
				// Every assignment, including one of the same value or of null, recomputes the
				// formatted text and marks the field set.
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
			// The summary names the Isybau field Objektart, while KantenTypPath returns
			// "KantenTyp"; the Path strings follow the C# property names.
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
			set {
				// Entfernung is a double formatted with the same arguments as the lengths in
				// Haltung, so equal values give equal text.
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
			set {
				// Kommentar uses the two-argument string overload with 0 as its second argument,
				// unlike the fixed numbers passed for the other strings.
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
		/// Each step uses the ns prefix, which must be bound when the expression is evaluated;
		/// RelativePath is the last step.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Leitung/ns:StammAnschluss";
			}
		}
		public static string RelativePath {
			get {
				return "StammAnschluss";
			}
		}
	}
}
