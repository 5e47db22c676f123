/*
 * Holds the cross-section data of a Kante, pairing each value with a formatted text and an IsSet
 * flag that only its setter raises. The number setters format through GlobalData.ToString, while
 * the boolean goes through IsybauBoolStringExtension.ToIsybauString. Profilart also feeds a
 * combo-box value derived from its formatted text. Unlike Haltung and Leitung, this class does not
 * implement IKanteChild.
 */
using System;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes {
	public class Profil {
		private bool __SonderprofilVorhanden;
		public bool SonderprofilVorhandenIsSet { get; private set; } = false;
		private int __Profilart;
		public bool ProfilartIsSet { get; private set; } = false;
		private int __ProfilID;
		public bool ProfilIDIsSet { get; private set; } = false;
		private int __Profilbreite;
		public bool ProfilbreiteIsSet { get; private set; } = false;
		private int __Profilhoehe;
		public bool ProfilhoeheIsSet { get; private set; } = false;
		/// <summary>
		/// Parent is set before InitializeAll, so that call sees the owning Kante.
		/// </summary>
		public Profil(Kante parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Kante Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Sonderprofil"</para>
		///<para><b>Description: </b> "Sonderprofil [ja/nein]"</para>
		/// </summary>
		public bool SonderprofilVorhanden {
			get {
				return __SonderprofilVorhanden;
			}
			// ToIsybauString is called as a plain static method here. Assigning the same value
			// twice still counts as set.
			set {
				__SonderprofilVorhanden = value;
				SonderprofilVorhandenFormatted = IsybauBoolStringExtension.ToIsybauString(value);
				SonderprofilVorhandenIsSet = true;
			}
		}
		public string SonderprofilVorhandenFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Profilart"</para>
		/// </summary>
		public int Profilart {
			get {
				return __Profilart;
			}
			// The formatted text must be computed before the next line, which trims it into
			// ProfilartComboBoxValue; a formatted " 5", for example, would become "5".
			set {
				__Profilart = value;
				ProfilartFormatted = GlobalData.ToString(value, 2, true);
				ProfilartComboBoxValue = ProfilartFormatted.Trim();
				ProfilartIsSet = true;
			}
		}
		public string ProfilartFormatted { get; private set; }
		/// <summary>
		/// This property has a public setter and is typed object, so a UI can change it without
		/// going through Profilart. Doing so leaves Profilart, its formatted text and its flag
		/// unchanged.
		/// </summary>
		public object ProfilartComboBoxValue { get; set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "ProfilID"</para>
		/// </summary>
		public int ProfilID {
			get {
				return __ProfilID;
			}
			set {
				__ProfilID = value;
				ProfilIDFormatted = GlobalData.ToString(value, 10, true);
				ProfilIDIsSet = true;
			}
		}
		public string ProfilIDFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Profilbreite"</para>
		/// </summary>
		public int Profilbreite {
			get {
				return __Profilbreite;
			}
			// Profilbreite and Profilhoehe are ints formatted with the same arguments, so equal
			// dimensions give equal text.
			set {
				__Profilbreite = value;
				ProfilbreiteFormatted = GlobalData.ToString(value, 4, true);
				ProfilbreiteIsSet = true;
			}
		}
		public string ProfilbreiteFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Profilhoehe"</para>
		/// </summary>
		public int Profilhoehe {
			get {
				return __Profilhoehe;
			}
			set {
				__Profilhoehe = value;
				ProfilhoeheFormatted = GlobalData.ToString(value, 4, true);
				ProfilhoeheIsSet = true;
			}
		}
		public string ProfilhoeheFormatted { get; private set; }
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Profil";
			}
		}
		public static string RelativePath {
			get {
				return "Profil";
			}
		}
		/// <summary>
		/// The path returns the C# name "SonderprofilVorhanden", not the Isybau field name
		/// "Sonderprofil" from the summary.
		/// </summary>
		public static string SonderprofilVorhandenPath {
			get {
				return "SonderprofilVorhanden";
			}
		}
		public static string ProfilartPath {
			get {
				return "Profilart";
			}
		}
		public static string ProfilIDPath {
			get {
				return "ProfilID";
			}
		}
		public static string ProfilbreitePath {
			get {
				return "Profilbreite";
			}
		}
		public static string ProfilhoehePath {
			get {
				return "Profilhoehe";
			}
		}
	}
}
