/*
 * Holds the data of the lower shaft zone of a Schacht, each value kept in a private field beside a
 * formatted text and an IsSet flag. Setters write the field, rebuild the formatted text and then
 * raise the flag. Strings and doubles are formatted by GlobalData.ToString, and the three booleans
 * by IsybauBoolStringExtension.ToIsybauString. The static Path properties give the C# property
 * names, and AbsolutePath places the element under ns:Knoten/ns:Schacht rather than under a Kante.
 * Only the setters change the flags, so loading or editing must go through them for flags and
 * texts to stay in step.
 */
using Isybau2015;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts {
	public class UntereSchachtzone {
		private string __UntereSchachtzoneForm;
		/// <summary>
		/// All flags begin false. The bools default to false and the doubles to 0, so the flags are
		/// what separate an explicit false or 0 from a value never given.
		/// </summary>
		public bool UntereSchachtzoneFormIsSet { get; private set; } = false;
		private bool __Uebergangsplatte;
		public bool UebergangsplatteIsSet { get; private set; } = false;
		private bool __Konus;
		public bool KonusIsSet { get; private set; } = false;
		private double __LaengeUnten;
		public bool LaengeUntenIsSet { get; private set; } = false;
		private double __BreiteUnten;
		public bool BreiteUntenIsSet { get; private set; } = false;
		private double __HoeheUnten;
		public bool HoeheUntenIsSet { get; private set; } = false;
		private string __MaterialUnten;
		public bool MaterialUntenIsSet { get; private set; } = false;
		private bool __Podest;
		public bool PodestIsSet { get; private set; } = false;
		private string __Aufbauform;
		public bool AufbauformIsSet { get; private set; } = false;
		/// <summary>
		/// The owning Schacht is stored before InitializeAll is called, so that call already sees
		/// it.
		/// </summary>
		public UntereSchachtzone(Schacht parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Schacht Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Form_UntereSchachtzone"</para>
		/// </summary>
		public string UntereSchachtzoneForm {
			get {
				return __UntereSchachtzoneForm;
			}
			set {
				// UntereSchachtzoneForm is the one string here formatted with 0 as the second
				// argument; MaterialUnten and Aufbauform pass fixed non-zero numbers.
				__UntereSchachtzoneForm = value;
				UntereSchachtzoneFormFormatted = GlobalData.ToString(value, 0);
				UntereSchachtzoneFormIsSet = true;
			}
		}
		public string UntereSchachtzoneFormFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Uebergangsplatte"</para>
		///<para><b>Description: </b> "Uebergangsplatte"</para>
		/// </summary>
		public bool Uebergangsplatte {
			get {
				return __Uebergangsplatte;
			}
			// Uebergangsplatte, Konus and Podest share this pattern: the bool goes through
			// ToIsybauString, so their formatted texts all come from one conversion.
			set {
				__Uebergangsplatte = value;
				UebergangsplatteFormatted = IsybauBoolStringExtension.ToIsybauString(value);
				UebergangsplatteIsSet = true;
			}
		}
		public string UebergangsplatteFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Konus"</para>
		///<para><b>Description: </b> "Konus"</para>
		/// </summary>
		public bool Konus {
			get {
				return __Konus;
			}
			set {
				__Konus = value;
				KonusFormatted = IsybauBoolStringExtension.ToIsybauString(value);
				KonusIsSet = true;
			}
		}
		public string KonusFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Laenge_unten"</para>
		///<para><b>Description: </b> "Laenge_unten"</para>
		/// </summary>
		public double LaengeUnten {
			get {
				return __LaengeUnten;
			}
			set {
				// The three dimensions use the same GlobalData.ToString arguments, so equal values
				// yield equal text. These arguments differ from the ones Haltung passes for its
				// lengths.
				__LaengeUnten = value;
				LaengeUntenFormatted = GlobalData.ToString(value, 4, 2, true);
				LaengeUntenIsSet = true;
			}
		}
		public string LaengeUntenFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Breite_unten"</para>
		/// </summary>
		public double BreiteUnten {
			get {
				return __BreiteUnten;
			}
			set {
				__BreiteUnten = value;
				BreiteUntenFormatted = GlobalData.ToString(value, 4, 2, true);
				BreiteUntenIsSet = true;
			}
		}
		public string BreiteUntenFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Hoehe_unten"</para>
		///<para><b>Description: </b> "Hoehe_unten"</para>
		/// </summary>
		public double HoeheUnten {
			get {
				return __HoeheUnten;
			}
			set {
				__HoeheUnten = value;
				HoeheUntenFormatted = GlobalData.ToString(value, 4, 2, true);
				HoeheUntenIsSet = true;
			}
		}
		public string HoeheUntenFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "MAT_Unten"</para>
		/// </summary>
		public string MaterialUnten {
			get {
				return __MaterialUnten;
			}
			set {
				__MaterialUnten = value;
				MaterialUntenFormatted = GlobalData.ToString(value, 4);
				MaterialUntenIsSet = true;
			}
		}
		public string MaterialUntenFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Podest"</para>
		///<para><b>Description: </b> "Podest"</para>
		/// </summary>
		public bool Podest {
			get {
				return __Podest;
			}
			set {
				__Podest = value;
				PodestFormatted = IsybauBoolStringExtension.ToIsybauString(value);
				PodestIsSet = true;
			}
		}
		public string PodestFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Aufbauform"</para>
		///<para><b>Description: </b> "Lager Schachthalsform"</para>
		/// </summary>
		public string Aufbauform {
			get {
				return __Aufbauform;
			}
			set {
				__Aufbauform = value;
				AufbauformFormatted = GlobalData.ToString(value, 1);
				AufbauformIsSet = true;
			}
		}
		public string AufbauformFormatted { get; private set; }
		public static string AufbauformPath {
			get {
				return "Aufbauform";
			}
		}
		/// <summary>
		/// UntereSchachtzoneFormPath returns the C# name, not the Isybau field name
		/// Form_UntereSchachtzone shown in the summary. The same holds for LaengeUnten and the
		/// other names written with underscores in their summaries.
		/// </summary>
		public static string UntereSchachtzoneFormPath {
			get {
				return "UntereSchachtzoneForm";
			}
		}
		public static string UebergangsplattePath {
			get {
				return "Uebergangsplatte";
			}
		}
		public static string KonusPath {
			get {
				return "Konus";
			}
		}
		public static string LaengeUntenPath {
			get {
				return "LaengeUnten";
			}
		}
		public static string BreiteUntenPath {
			get {
				return "BreiteUnten";
			}
		}
		public static string HoeheUntenPath {
			get {
				return "HoeheUnten";
			}
		}
		public static string MaterialUntenPath {
			get {
				return "MaterialUnten";
			}
		}
		public static string PodestPath {
			get {
				return "Podest";
			}
		}
		/// <summary>
		/// Each step has the ns prefix, which must be bound when the expression is evaluated;
		/// RelativePath is its final step.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:UntereSchachtzone";
			}
		}
		public static string RelativePath {
			get {
				return "UntereSchachtzone";
			}
		}
	}
}
