/*
 * Holds the attribute values of one Leitung edge record of a Kante, using the same set-and-format
 * scheme as Haltung but without the two length fields. Each setter stores its value, rebuilds the
 * Formatted string through GlobalData.ToString and marks the IsSet flag, in that order, so a
 * reader that checks the flag finds the formatted text already refreshed. Connection data hangs
 * off Anschlussdaten as a Leitungs StammAnschluss, and the static path properties give the field
 * names and the XML location.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes {
	public class Leitung : IKanteChild {
		private int __LeitungsFunktion;
		/// <summary>
		/// Flags begin false and only the setters set them. The int fields default to 0, so
		/// LeitungsFunktionIsSet is what tells an explicit 0 from no value.
		/// </summary>
		public bool LeitungsFunktionIsSet { get; private set; } = false;
		private string __Innenschutz;
		public bool InnenschutzIsSet { get; private set; } = false;
		private int __Auskleidung;
		public bool AuskleidungIsSet { get; private set; } = false;
		private string __MaterialAuskleidung;
		public bool MaterialAuskleidungIsSet { get; private set; } = false;
		private int __Nenndruck;
		public bool NenndruckIsSet { get; private set; } = false;
		private int __Druckverfahren;
		public bool DruckverfahrenIsSet { get; private set; } = false;
		/// <summary>
		/// The owner is recorded before InitializeAll, so that call sees a non-null Parent whenever
		/// a non-null Kante was passed.
		/// </summary>
		public Leitung(Kante parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Kante Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "LeitungsFunktion"</para>
		/// </summary>
		public int LeitungsFunktion {
			get {
				return __LeitungsFunktion;
			}
			set {
				__LeitungsFunktion = value;
				LeitungsFunktionFormatted = GlobalData.ToString(value, 1, true);
				LeitungsFunktionIsSet = true;
			}
		}
		public string LeitungsFunktionFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Innenschutz"</para>
		/// </summary>
		public string Innenschutz {
			get {
				return __Innenschutz;
			}
			// A null value is accepted and stored, and it still counts as set; the formatted
			// result is left to GlobalData.ToString.
			set {
				__Innenschutz = value;
				InnenschutzFormatted = GlobalData.ToString(value, 7);
				InnenschutzIsSet = true;
			}
		}
		public string InnenschutzFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Auskleidung"</para>
		/// </summary>
		public int Auskleidung {
			get {
				return __Auskleidung;
			}
			set {
				__Auskleidung = value;
				AuskleidungFormatted = GlobalData.ToString(value, 1, true);
				AuskleidungIsSet = true;
			}
		}
		public string AuskleidungFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "MaterialAuskleidung"</para>
		///<para><b>Description: </b> "Material Auskleidung"</para>
		/// </summary>
		public string MaterialAuskleidung {
			get {
				return __MaterialAuskleidung;
			}
			set {
				__MaterialAuskleidung = value;
				MaterialAuskleidungFormatted = GlobalData.ToString(value, 4);
				MaterialAuskleidungIsSet = true;
			}
		}
		public string MaterialAuskleidungFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Nenndruck"</para>
		///<para><b>Description: </b> "Druckstufe (nur für DW-Leitungen)"</para>
		/// </summary>
		public int Nenndruck {
			get {
				return __Nenndruck;
			}
			// Nenndruck is stored for every Leitung; nothing here limits it to the pipe kinds
			// named in its description.
			set {
				__Nenndruck = value;
				NenndruckFormatted = GlobalData.ToString(value, 3, true);
				NenndruckIsSet = true;
			}
		}
		public string NenndruckFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Druckverfahren"</para>
		///<para><b>Description: </b> "Druckverfahren bei AfW-Leitungen und
		///DW-Leitungen"</para>
		/// </summary>
		public int Druckverfahren {
			get {
				return __Druckverfahren;
			}
			set {
				__Druckverfahren = value;
				DruckverfahrenFormatted = GlobalData.ToString(value, 1, true);
				DruckverfahrenIsSet = true;
			}
		}
		public string DruckverfahrenFormatted { get; private set; }
		/// <summary>
		/// This property has no IsSet flag or Formatted twin. It is the only member typed to the
		/// Leitungs namespace, which keeps Leitung and Haltung connection data apart.
		/// </summary>
		public global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs.StammAnschluss Anschlussdaten { get; set; }
		public static string LeitungsFunktionPath {
			get {
				return "LeitungsFunktion";
			}
		}
		public static string InnenschutzPath {
			get {
				return "Innenschutz";
			}
		}
		public static string AuskleidungPath {
			get {
				return "Auskleidung";
			}
		}
		public static string MaterialAuskleidungPath {
			get {
				return "MaterialAuskleidung";
			}
		}
		public static string NenndruckPath {
			get {
				return "Nenndruck";
			}
		}
		public static string DruckverfahrenPath {
			get {
				return "Druckverfahren";
			}
		}
		/// <summary>
		/// Every step carries the ns prefix, so evaluation needs ns bound to the document's
		/// namespace; RelativePath matches the final step.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Leitung";
			}
		}
		public static string RelativePath {
			get {
				return "Leitung";
			}
		}
	}
}
