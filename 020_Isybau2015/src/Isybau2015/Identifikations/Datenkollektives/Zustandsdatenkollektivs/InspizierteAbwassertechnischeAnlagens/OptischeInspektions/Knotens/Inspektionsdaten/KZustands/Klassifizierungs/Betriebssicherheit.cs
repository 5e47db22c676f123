/*
 * Stores five integer classification values of the Betriebssicherheit group below a
 * Klassifizierung. Each setter saves the value, refreshes its formatted string through
 * GlobalData.ToString and sets an IsSet flag that is never cleared. Values named SK… are formatted
 * with size argument 1 and those named SZ… with 3; SKBvManu is the only one without the Auto
 * ending.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs {
	public class Betriebssicherheit {
		
		#region SKBvAuto
		
		private int __SKBvAuto;
		
		/// <summary>
		/// False until the SKBvAuto setter runs, so an assigned zero can be told apart from the int
		/// default of zero.
		/// </summary>
		public bool SKBvAutoIsSet { get; private set; } = false;
		
		#endregion SKBvAuto
		
		#region SKBvManu
		
		private int __SKBvManu;
		
		public bool SKBvManuIsSet { get; private set; } = false;
		
		#endregion SKBvManu
		
		#region SZBvAuto
		
		private int __SZBvAuto;
		
		public bool SZBvAutoIsSet { get; private set; } = false;
		
		#endregion SZBvAuto
		
		#region SZBeAuto
		
		private int __SZBeAuto;
		
		public bool SZBeAutoIsSet { get; private set; } = false;
		
		#endregion SZBeAuto
		
		#region SKBeAuto
		
		private int __SKBeAuto;
		
		public bool SKBeAutoIsSet { get; private set; } = false;
		
		#endregion SKBeAuto
		
		public Betriebssicherheit(Klassifizierung parent) {
			Parent = parent;
			// Parent is assigned before PropertiesInitializer.InitializeAll; the formatted strings
			// start as null and stay that way for values never set, unless that call assigns them.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		#region SKBvAuto
		
		public static string SKBvAutoPath => "SKBvAuto";
		public int SKBvAuto {
			get => __SKBvAuto;
			set {
				__SKBvAuto = value;
				SKBvAutoFormatted = GlobalData.ToString(value, 1, true);
				SKBvAutoIsSet = true;
			}
		}
		
		public string SKBvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKBvAuto
		
		#region SKBvManu
		
		public static string SKBvManuPath => "SKBvManu";
		public int SKBvManu {
			get => __SKBvManu;
			set {
				__SKBvManu = value;
				SKBvManuFormatted = GlobalData.ToString(value, 1, true);
				SKBvManuIsSet = true;
			}
		}
		
		public string SKBvManuFormatted {
			get; private set;
		} = null!;
		#endregion SKBvManu
		
		#region SZBvAuto
		
		public static string SZBvAutoPath => "SZBvAuto";
		public int SZBvAuto {
			get => __SZBvAuto;
			set {
				__SZBvAuto = value;
				// For example, SZBvAuto = 7 leads to GlobalData.ToString(7, 3, true), while
				// SKBvAuto = 7 passes 1 in place of 3.
				SZBvAutoFormatted = GlobalData.ToString(value, 3, true);
				SZBvAutoIsSet = true;
			}
		}
		
		public string SZBvAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZBvAuto
		
		#region SZBeAuto
		
		public static string SZBeAutoPath => "SZBeAuto";
		public int SZBeAuto {
			get => __SZBeAuto;
			set {
				__SZBeAuto = value;
				SZBeAutoFormatted = GlobalData.ToString(value, 3, true);
				SZBeAutoIsSet = true;
			}
		}
		
		public string SZBeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SZBeAuto
		
		#region SKBeAuto
		
		public static string SKBeAutoPath => "SKBeAuto";
		public int SKBeAuto {
			get => __SKBeAuto;
			set {
				__SKBeAuto = value;
				SKBeAutoFormatted = GlobalData.ToString(value, 1, true);
				SKBeAutoIsSet = true;
			}
		}
		
		public string SKBeAutoFormatted {
			get; private set;
		} = null!;
		#endregion SKBeAuto
		
		#region path
		/// <summary>
		/// Klassifizierung's AbsolutePath plus this element; RelativePath is that last step alone.
		/// </summary>
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten/ns:Inspektionsdaten/ns:KZustand/ns:Klassifizierung/ns:Betriebssicherheit";
		public static string RelativePath => "Betriebssicherheit";
		public Klassifizierung Parent { get; private set; }
		#endregion
	}
}
