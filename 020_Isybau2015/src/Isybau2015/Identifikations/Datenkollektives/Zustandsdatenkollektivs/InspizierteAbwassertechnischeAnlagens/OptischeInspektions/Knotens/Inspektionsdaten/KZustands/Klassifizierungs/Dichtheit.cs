/*
 * Keeps the five integer values of the Dichtheit group under a Klassifizierung, each as a raw
 * field, a formatted string and a set-once flag. Every setter stores first, then formats, then
 * marks the flag. SKDvAuto, SKDvManu and SKDeAuto pass size argument 1 to GlobalData.ToString, and
 * SZDvAuto and SZDeAuto pass 3.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs {
	public class Dichtheit {
		
		#region SKDvAuto
		
		private int __SKDvAuto;
		
		/// <summary>
		/// Only the SKDvAuto setter turns this true, and no member turns it back, so reassigning a
		/// value never resets it.
		/// </summary>
		public bool SKDvAutoIsSet { get; private set; } = false;
		
		#endregion SKDvAuto
		
		#region SKDvManu
		
		private int __SKDvManu;
		
		public bool SKDvManuIsSet { get; private set; } = false;
		
		#endregion SKDvManu
		
		#region SZDvAuto
		
		private int __SZDvAuto;
		
		public bool SZDvAutoIsSet { get; private set; } = false;
		
		#endregion SZDvAuto
		
		#region SZDeAuto
		
		private int __SZDeAuto;
		
		public bool SZDeAutoIsSet { get; private set; } = false;
		
		#endregion SZDeAuto
		
		#region SKDeAuto
		
		private int __SKDeAuto;
		
		public bool SKDeAutoIsSet { get; private set; } = false;
		
		#endregion SKDeAuto
		
		public Dichtheit(Klassifizierung parent) {
			Parent = parent;
			// The parent link is in place before PropertiesInitializer.InitializeAll runs; until a
			// setter or that call writes them, the Formatted strings are null.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		#region SKDvAuto
		
		public static string SKDvAutoPath => "SKDvAuto";
		public int SKDvAuto {
			get => __SKDvAuto;
			set {
				__SKDvAuto = value;
				SKDvAutoFormatted = GlobalData.ToString(value, 1, true);
				SKDvAutoIsSet = true;
			}
		}
		
		public string SKDvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKDvAuto
		
		#region SKDvManu
		
		public static string SKDvManuPath => "SKDvManu";
		public int SKDvManu {
			get => __SKDvManu;
			set {
				__SKDvManu = value;
				SKDvManuFormatted = GlobalData.ToString(value, 1, true);
				SKDvManuIsSet = true;
			}
		}
		
		public string SKDvManuFormatted {
			get; private set;
		} = null!;
		#endregion SKDvManu
		
		#region SZDvAuto
		
		public static string SZDvAutoPath => "SZDvAuto";
		public int SZDvAuto {
			get => __SZDvAuto;
			set {
				__SZDvAuto = value;
				// A three-digit-style size argument of 3 here, against 1 for the SK values; for
				// example, SZDvAuto = 12 calls GlobalData.ToString(12, 3, true).
				SZDvAutoFormatted = GlobalData.ToString(value, 3, true);
				SZDvAutoIsSet = true;
			}
		}
		
		public string SZDvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZDvAuto
		
		#region SZDeAuto
		
		public static string SZDeAutoPath => "SZDeAuto";
		public int SZDeAuto {
			get => __SZDeAuto;
			set {
				__SZDeAuto = value;
				SZDeAutoFormatted = GlobalData.ToString(value, 3, true);
				SZDeAutoIsSet = true;
			}
		}
		
		public string SZDeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZDeAuto
		
		#region SKDeAuto
		
		public static string SKDeAutoPath => "SKDeAuto";
		public int SKDeAuto {
			get => __SKDeAuto;
			set {
				__SKDeAuto = value;
				SKDeAutoFormatted = GlobalData.ToString(value, 1, true);
				SKDeAutoIsSet = true;
			}
		}
		
		public string SKDeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKDeAuto
		
		#region path
		/// <summary>
		/// Ends in ns:Dichtheit under ns:Klassifizierung; RelativePath is that final element name.
		/// </summary>
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten/ns:Inspektionsdaten/ns:KZustand/ns:Klassifizierung/ns:Dichtheit";
		public static string RelativePath => "Dichtheit";
		/// <summary>
		/// Set only by the constructor and fixed after it.
		/// </summary>
		public Klassifizierung Parent { get; private set; }
		#endregion
	}
}
