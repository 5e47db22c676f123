/*
 * Carries the Standsicherheit ratings of a Klassifizierung as five integers. Each setter writes
 * the raw value, rebuilds the matching formatted string through GlobalData.ToString and marks an
 * IsSet flag that never returns to false. The three SK… values format with size argument 1, the
 * two SZ… values with 3, and SKSvManu is the single value not ending in Auto.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs {
	public class Standsicherheit {
		
		#region SKSvAuto
		
		private int __SKSvAuto;
		
		/// <summary>
		/// Default false; it is set true by the SKSvAuto setter for any value, including zero or a
		/// negative number.
		/// </summary>
		public bool SKSvAutoIsSet { get; private set; } = false;
		
		#endregion SKSvAuto
		
		#region SKSvManu
		
		private int __SKSvManu;
		
		public bool SKSvManuIsSet { get; private set; } = false;
		
		#endregion SKSvManu
		
		#region SZSvAuto
		
		private int __SZSvAuto;
		
		public bool SZSvAutoIsSet { get; private set; } = false;
		
		#endregion SZSvAuto
		
		#region SZSeAuto
		
		private int __SZSeAuto;
		
		public bool SZSeAutoIsSet { get; private set; } = false;
		
		#endregion SZSeAuto
		
		#region SKSeAuto
		
		private int __SKSeAuto;
		
		public bool SKSeAutoIsSet { get; private set; } = false;
		
		#endregion SKSeAuto
		
		public Standsicherheit(Klassifizierung parent) {
			Parent = parent;
			// Parent comes first, then PropertiesInitializer.InitializeAll; formatted strings are
			// null for any value not yet set, unless that call fills them.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		#region SKSvAuto
		
		public static string SKSvAutoPath => "SKSvAuto";
		public int SKSvAuto {
			get => __SKSvAuto;
			set {
				__SKSvAuto = value;
				SKSvAutoFormatted = GlobalData.ToString(value, 1, true);
				SKSvAutoIsSet = true;
			}
		}
		
		public string SKSvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKSvAuto
		
		#region SKSvManu
		
		public static string SKSvManuPath => "SKSvManu";
		public int SKSvManu {
			get => __SKSvManu;
			set {
				__SKSvManu = value;
				SKSvManuFormatted = GlobalData.ToString(value, 1, true);
				SKSvManuIsSet = true;
			}
		}
		
		public string SKSvManuFormatted {
			get; private set;
		} = null!;
		#endregion SKSvManu
		
		#region SZSvAuto
		
		public static string SZSvAutoPath => "SZSvAuto";
		public int SZSvAuto {
			get => __SZSvAuto;
			set {
				__SZSvAuto = value;
				SZSvAutoFormatted = GlobalData.ToString(value, 3, true);
				SZSvAutoIsSet = true;
			}
		}
		
		public string SZSvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZSvAuto
		
		#region SZSeAuto
		
		public static string SZSeAutoPath => "SZSeAuto";
		public int SZSeAuto {
			get => __SZSeAuto;
			set {
				__SZSeAuto = value;
				// SZSeAuto, like SZSvAuto, formats with 3; for example, SZSeAuto = 45 calls
				// GlobalData.ToString(45, 3, true).
				SZSeAutoFormatted = GlobalData.ToString(value, 3, true);
				SZSeAutoIsSet = true;
			}
		}
		
		public string SZSeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZSeAuto
		
		#region SKSeAuto
		
		public static string SKSeAutoPath => "SKSeAuto";
		public int SKSeAuto {
			get => __SKSeAuto;
			set {
				__SKSeAuto = value;
				SKSeAutoFormatted = GlobalData.ToString(value, 1, true);
				SKSeAutoIsSet = true;
			}
		}
		
		public string SKSeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKSeAuto
		
		#region path
		/// <summary>
		/// The same prefix as Dichtheit and Betriebssicherheit, differing only in the last element,
		/// ns:Standsicherheit.
		/// </summary>
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten/ns:Inspektionsdaten/ns:KZustand/ns:Klassifizierung/ns:Standsicherheit";
		public static string RelativePath => "Standsicherheit";
		/// <summary>
		/// The owning Klassifizierung, assigned once in the constructor.
		/// </summary>
		public Klassifizierung Parent { get; private set; }
		#endregion
	}
}
