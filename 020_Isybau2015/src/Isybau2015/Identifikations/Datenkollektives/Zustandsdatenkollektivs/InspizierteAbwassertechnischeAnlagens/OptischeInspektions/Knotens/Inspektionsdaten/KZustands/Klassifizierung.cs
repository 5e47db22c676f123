/*
 * Holds the classification of one KZustand. It keeps two integer maxima, each with formatted text
 * and an IsSet flag, and three child objects for Dichtheit, Standsicherheit and Betriebssicherheit
 * that carry the detailed values. Parent links back to the owning KZustand, and the path strings
 * extend the KZustand path by one element.
 */
using Isybau2015.Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands {
	public class Klassifizierung {
		
		#region MaxSZeAuto
		
		private int __MaxSZeAuto;
		
		public bool MaxSZeAutoIsSet { get; private set; } = false;
		
		#endregion MaxSZeAuto

		#region Dichtheit

		/// <summary>
		/// The three child objects are plain properties with no flag or formatted text; each
		/// child's constructor takes this Klassifizierung as its parent.
		/// </summary>
		public Dichtheit Dichtheit { get; set; }

		#endregion Dichtheit

		#region Standsicherheit

		public Standsicherheit Standsicherheit { get; set; }

		#endregion Standsicherheit

		#region Betriebssicherheit

		public Betriebssicherheit Betriebssicherheit { get; set; }

		#endregion Betriebssicherheit

		#region MaxSKeAuto
		
		private int __MaxSKeAuto;
		
		public bool MaxSKeAutoIsSet { get; private set; } = false;
		
		#endregion MaxSKeAuto
		
		
		public Klassifizierung(KZustand parent) {
			Parent = parent;
			// Parent is set before the initializer call; MaxSZeAutoFormatted and
			// MaxSKeAutoFormatted start as null unless that call assigns them.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		#region MaxSZeAuto
		
		public static string MaxSZeAutoPath => "MaxSZeAuto";
		public int MaxSZeAuto {
			get => __MaxSZeAuto;
			set {
				__MaxSZeAuto = value;
				// MaxSZeAuto uses size argument 3 and MaxSKeAuto uses 1, the same split between SZ
				// and SK names seen in the three child classes.
				MaxSZeAutoFormatted = GlobalData.ToString(value, 3, true);
				MaxSZeAutoIsSet = true;
			}
		}
		
		public string MaxSZeAutoFormatted {
			get; private set;
		} = null!;
		#endregion MaxSZeAuto
		
		#region MaxSKeAuto
		
		public static string MaxSKeAutoPath => "MaxSKeAuto";
		public int MaxSKeAuto {
			get => __MaxSKeAuto;
			set {
				__MaxSKeAuto = value;
				MaxSKeAutoFormatted = GlobalData.ToString(value, 1, true);
				MaxSKeAutoIsSet = true;
			}
		}
		
		public string MaxSKeAutoFormatted {
			get; private set;
		} = null!;
		#endregion MaxSKeAuto
		
		#region path
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten/ns:Inspektionsdaten/ns:KZustand/ns:Klassifizierung";
		public static string RelativePath => "Klassifizierung";
		/// <summary>
		/// Fixed after construction; only the constructor assigns it.
		/// </summary>
		public KZustand Parent { get; private set; }
		#endregion
	}
}
