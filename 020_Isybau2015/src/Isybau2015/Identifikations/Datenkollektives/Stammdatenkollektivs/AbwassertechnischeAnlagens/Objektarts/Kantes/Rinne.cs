using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes {
	/// <summary>
	/// Gutter variant of a Kante. It holds only the gutter function code.
	/// </summary>
	public class Rinne : IKanteChild {
		private int __RinnenFunktion;
		public bool RinnenFunktionIsSet { get; private set; } = false;
		/// <summary>
		/// Parent is set before InitializeAll runs.
		/// </summary>
		public Rinne(Kante parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Kante Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "RinnenFunktion"</para>
		///<para><b>Description: </b> "Wichtig! Bei Rinnen muss gemäß den aktuell
		///gültigen Vereinbarungen der Attributtyp der Rinnenfunktion
		///(0 = nicht bestimmt,1 = Oberflächenrinne, 2 = Ufergefällstrecke,
		///3 = Strecke zum Wasserspiegelausgleich, 4 = Sonstige technische Strecke)
		///angegeben werden."</para>
		/// </summary>
		public int RinnenFunktion {
			get {
				return __RinnenFunktion;
			}
			set {
				__RinnenFunktion = value;
				// Formatted with argument 1, the same as the listed single-digit codes.
				RinnenFunktionFormatted = GlobalData.ToString(value, 1, true);
				RinnenFunktionIsSet = true;
			}
		}
		public string RinnenFunktionFormatted { get; private set; }
		public static string RinnenFunktionPath {
			get {
				return "RinnenFunktion";
			}
		}
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Rinne";
			}
		}
		public static string RelativePath {
			get {
				return "Rinne";
			}
		}
	}
}
