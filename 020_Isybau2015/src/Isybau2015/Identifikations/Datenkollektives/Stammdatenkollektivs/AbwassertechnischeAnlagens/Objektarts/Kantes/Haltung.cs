/*
 * Holds the attribute values of one Haltung edge record of a Kante, and keeps for each value a
 * formatted text and a flag telling whether it was ever assigned. Each property setter stores the
 * raw value in its backing field, rebuilds the matching Formatted string through
 * GlobalData.ToString and then sets the IsSet flag, so the three change together whenever the
 * setter is used. The static Path properties give each property's name as a string, and
 * AbsolutePath and RelativePath locate the element in an XML document with the ns prefix. Nested
 * connection data lives in a separate StammAnschluss object held by Anschlussdaten.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes {
	/// <summary>
	/// The Kante passed in at construction is the owner; the class implements IKanteChild, as
	/// Leitung does.
	/// </summary>
	public class Haltung : IKanteChild {
		private int __HaltungsFunktion;
		/// <summary>
		/// Each IsSet flag starts false and only its setter switches it to true; nothing shown
		/// resets it. Because int and double fields default to 0, the flag is the only way to tell
		/// an explicit 0 from a value never assigned.
		/// </summary>
		public bool HaltungsFunktionIsSet { get; private set; } = false;
		private double __DMPLaenge;
		public bool DMPLaengeIsSet { get; private set; } = false;
		private double __Rohrlaenge;
		public bool RohrlaengeIsSet { get; private set; } = false;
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
		/// Parent is assigned before InitializeAll runs, so that call already sees the owning
		/// Kante.
		/// </summary>
		public Haltung(Kante parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Kante Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "HaltungsFunktion"</para>
		/// </summary>
		public int HaltungsFunktion {
			get {
				return __HaltungsFunktion;
			}
			set {
				__HaltungsFunktion = value;
				HaltungsFunktionFormatted = GlobalData.ToString(value, 1, true);
				HaltungsFunktionIsSet = true;
			}
		}
		public string HaltungsFunktionFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "DMPLaenge"</para>
		/// </summary>
		public double DMPLaenge {
			get {
				return __DMPLaenge;
			}
			// DMPLaenge and Rohrlaenge are formatted with the same arguments, so two equal lengths
			// always yield the same text.
			set {
				__DMPLaenge = value;
				DMPLaengeFormatted = GlobalData.ToString(value, 6, 2, true);
				DMPLaengeIsSet = true;
			}
		}
		public string DMPLaengeFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Rohrlaenge"</para>
		/// </summary>
		public double Rohrlaenge {
			get {
				return __Rohrlaenge;
			}
			set {
				__Rohrlaenge = value;
				RohrlaengeFormatted = GlobalData.ToString(value, 6, 2, true);
				RohrlaengeIsSet = true;
			}
		}
		public string RohrlaengeFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Innenschutz"</para>
		/// </summary>
		public string Innenschutz {
			get {
				return __Innenschutz;
			}
			// A null string is stored as is and still marks the field as set; what the formatted
			// text becomes then depends on GlobalData.ToString.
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
		/// Unlike the scalar properties, this reference has no IsSet flag or Formatted twin and may
		/// be replaced freely, so its presence shows only in the reference itself. Its type is the
		/// Haltungs variant of StammAnschluss, whose Parent is typed as Haltung.
		/// </summary>
		public global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs.StammAnschluss Anschlussdaten { get; set; }
		/// <summary>
		/// Each Path property returns the C# property name as plain text, which lets code refer to
		/// a property by a fixed string.
		/// </summary>
		public static string HaltungsFunktionPath {
			get {
				return "HaltungsFunktion";
			}
		}
		public static string DMPLaengePath {
			get {
				return "DMPLaenge";
			}
		}
		public static string RohrlaengePath {
			get {
				return "Rohrlaenge";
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
		/// The expression starts at the document root and puts the ns prefix on every step, so it
		/// can only be evaluated where ns is bound to the document's namespace; RelativePath is its
		/// last step.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Haltung";
			}
		}
		public static string RelativePath {
			get {
				return "Haltung";
			}
		}
	}
}
