/*
 * Holds the three values of one FilmObjekt entry under a Film. Each setter stores the raw value,
 * rebuilds a formatted string through GlobalData.ToString and raises a matching IsSet flag, so a
 * caller can tell an assigned default from an untouched field. Static path strings name this
 * element and its children.
 */
using Isybau2015.Isybau2015;


namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films {
	public class FilmObjekt {
		
		#region Objektbezeichnung
		
		private string __Objektbezeichnung;
		
		/// <summary>
		/// Starts false and only the Objektbezeichnung setter turns it true; nothing here clears
		/// it, so it stays true even after a null is assigned.
		/// </summary>
		public bool ObjektbezeichnungIsSet { get; private set; } = false;
		
		#endregion Objektbezeichnung
		
		#region Typ
		
		private int __Typ;
		
		public bool TypIsSet { get; private set; } = false;
		
		#endregion Typ
		
		#region Inspektionsrichtung
		
		private string __Inspektionsrichtung;
		
		public bool InspektionsrichtungIsSet { get; private set; } = false;
		
		#endregion Inspektionsrichtung
		
		
		public FilmObjekt(Film parent) {
			Parent = parent;
			// Parent is assigned before PropertiesInitializer.InitializeAll runs; the formatted
			// strings are null until their setters run, unless that call assigns them.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		#region Objektbezeichnung
		
		public static string ObjektbezeichnungPath => "Objektbezeichnung";
		public string Objektbezeichnung {
			get => __Objektbezeichnung;
			set {
				__Objektbezeichnung = value;
				ObjektbezeichnungFormatted = GlobalData.ToString(value, 30);
				ObjektbezeichnungIsSet = true;
			}
		}
		
		public string ObjektbezeichnungFormatted {
			get; private set;
		} = null!;
		#endregion Objektbezeichnung
		
		#region Typ
		
		public static string TypPath => "Typ";
		public int Typ {
			get => __Typ;
			set {
				__Typ = value;
				// Typ goes through the integer overload with size argument 1 and the true flag,
				// while the two strings pass 30 and 1.
				TypFormatted = GlobalData.ToString(value, 1, true);
				TypIsSet = true;
			}
		}
		
		public string TypFormatted {
			get; private set;
		} = null!;
		#endregion Typ
		
		#region Inspektionsrichtung
		
		public static string InspektionsrichtungPath => "Inspektionsrichtung";
		public string Inspektionsrichtung {
			get => __Inspektionsrichtung;
			set {
				__Inspektionsrichtung = value;
				InspektionsrichtungFormatted = GlobalData.ToString(value, 1);
				InspektionsrichtungIsSet = true;
			}
		}
		
		public string InspektionsrichtungFormatted {
			get; private set;
		} = null!;
		#endregion Inspektionsrichtung
		
		#region path
		/// <summary>
		/// The ns-prefixed path runs from the root Identifikation down to this element;
		/// RelativePath is only its last step.
		/// </summary>
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:Filme/ns:Film/ns:FilmObjekte/ns:FilmObjekt";
		public static string RelativePath => "FilmObjekt";
		public Film Parent { get; private set; }
		#endregion
	}
}
