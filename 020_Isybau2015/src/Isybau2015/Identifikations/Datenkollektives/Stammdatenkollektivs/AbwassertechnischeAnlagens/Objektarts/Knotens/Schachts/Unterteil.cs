/*
 * Holds the data of the lower part of a Schacht, each value beside a formatted text and an IsSet
 * flag. A setter stores the value, rebuilds the formatted text with GlobalData.ToString and then
 * raises the flag, so text and flag track the last assignment made through the property. The
 * static Path properties return the C# names, and AbsolutePath locates the element below
 * ns:Knoten/ns:Schacht.
 */
using Isybau2015;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts {
	public class Unterteil {
		private string __Unterteilform;
		/// <summary>
		/// Flags start false and only setters raise them. The int and the doubles default to 0, so
		/// the flags tell an explicit 0 from no value.
		/// </summary>
		public bool UnterteilformIsSet { get; private set; } = false;
		private double __LaengeUnterteil;
		public bool LaengeUnterteilIsSet { get; private set; } = false;
		private double __BreiteUnterteil;
		public bool BreiteUnterteilIsSet { get; private set; } = false;
		private double __HoeheUnterteil;
		public bool HoeheUnterteilIsSet { get; private set; } = false;
		private string __MaterialUnterteil;
		public bool MaterialUnterteilIsSet { get; private set; } = false;
		private int __Gerinneform;
		public bool GerinneformIsSet { get; private set; } = false;
		private string __MaterialGerinne;
		public bool MaterialGerinneIsSet { get; private set; } = false;
		/// <summary>
		/// The owning Schacht is recorded before InitializeAll, so that call can already reach it.
		/// </summary>
		public Unterteil(Schacht parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Schacht Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Form_Unterteil"</para>
		/// </summary>
		public string Unterteilform {
			get {
				return __Unterteilform;
			}
			set {
				// Null is accepted and still marks the field as set; the formatted result for null
				// is up to GlobalData.ToString.
				__Unterteilform = value;
				UnterteilformFormatted = GlobalData.ToString(value, 1);
				UnterteilformIsSet = true;
			}
		}
		public string UnterteilformFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Laenge_Unterteil"</para>
		/// </summary>
		public double LaengeUnterteil {
			get {
				return __LaengeUnterteil;
			}
			// Length, width and height all use the same formatting arguments as the dimensions in
			// UntereSchachtzone.
			set {
				__LaengeUnterteil = value;
				LaengeUnterteilFormatted = GlobalData.ToString(value, 4, 2, true);
				LaengeUnterteilIsSet = true;
			}
		}
		public string LaengeUnterteilFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Breite_unterteil"</para>
		/// </summary>
		public double BreiteUnterteil {
			get {
				return __BreiteUnterteil;
			}
			set {
				__BreiteUnterteil = value;
				BreiteUnterteilFormatted = GlobalData.ToString(value, 4, 2, true);
				BreiteUnterteilIsSet = true;
			}
		}
		public string BreiteUnterteilFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Hoehe_Unterteil"</para>
		/// </summary>
		public double HoeheUnterteil {
			get {
				return __HoeheUnterteil;
			}
			set {
				__HoeheUnterteil = value;
				HoeheUnterteilFormatted = GlobalData.ToString(value, 4, 2, true);
				HoeheUnterteilIsSet = true;
			}
		}
		public string HoeheUnterteilFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "MAT_Unterteil"</para>
		/// </summary>
		public string MaterialUnterteil {
			get {
				return __MaterialUnterteil;
			}
			set {
				__MaterialUnterteil = value;
				MaterialUnterteilFormatted = GlobalData.ToString(value, 4);
				MaterialUnterteilIsSet = true;
			}
		}
		public string MaterialUnterteilFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "Gerinneform"</para>
		///<para><b>Description: </b> "Wichtig! Wird für jeden Schacht benötigt, der in
		///die Abflussberechnung und Leistungsnachweise einfließt."</para>
		/// </summary>
		public int Gerinneform {
			get {
				return __Gerinneform;
			}
			// Gerinneform is an int, so a value never assigned reads 0. Check GerinneformIsSet
			// before treating 0 as a real form for a shaft that enters the flow calculation.
			set {
				__Gerinneform = value;
				GerinneformFormatted = GlobalData.ToString(value, 1, true);
				GerinneformIsSet = true;
			}
		}
		public string GerinneformFormatted { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "MAT_Gerinne"</para>
		/// </summary>
		public string MaterialGerinne {
			get {
				return __MaterialGerinne;
			}
			set {
				__MaterialGerinne = value;
				MaterialGerinneFormatted = GlobalData.ToString(value, 4);
				MaterialGerinneIsSet = true;
			}
		}
		public string MaterialGerinneFormatted { get; private set; }
		/// <summary>
		/// The summary names this field Form_Unterteil, but its path returns the C# name
		/// "Unterteilform"; the Material paths likewise drop the MAT_ prefix.
		/// </summary>
		public static string UnterteilformPath {
			get {
				return "Unterteilform";
			}
		}
		public static string LaengeUnterteilPath {
			get {
				return "LaengeUnterteil";
			}
		}
		public static string BreiteUnterteilPath {
			get {
				return "BreiteUnterteil";
			}
		}
		public static string HoeheUnterteilPath {
			get {
				return "HoeheUnterteil";
			}
		}
		public static string MaterialUnterteilPath {
			get {
				return "MaterialUnterteil";
			}
		}
		public static string GerinneformPath {
			get {
				return "Gerinneform";
			}
		}
		public static string MaterialGerinnePath {
			get {
				return "MaterialGerinne";
			}
		}
		/// <summary>
		/// Every step carries the ns prefix, so the prefix must be bound for evaluation;
		/// RelativePath is the last step.
		/// </summary>
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Knoten/ns:Schacht/ns:Unterteil";
			}
		}
		public static string RelativePath {
			get {
				return "Unterteil";
			}
		}
	}
}
