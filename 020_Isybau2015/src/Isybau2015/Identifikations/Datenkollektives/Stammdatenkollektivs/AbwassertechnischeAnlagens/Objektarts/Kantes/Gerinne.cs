using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes {
	/// <summary>
	/// Channel variant of a Kante. It holds only the channel function code.
	/// </summary>
	public class Gerinne : IKanteChild {
		private int __GerinnerFunktion;
		public bool GerinnerFunktionIsSet { get; private set; } = false;
		/// <summary>
		/// Parent is set before InitializeAll runs.
		/// </summary>
		public Gerinne(Kante parent) {
			Parent = parent;
			global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		public Kante Parent { get; private set; }
		/// <summary>
		///<para><b>Isybau field name: </b> "GerinnerFunktion"</para>
		///<para><b>Description: </b> "Wichtig! Bei Gerinnen muss gemäß den aktuell
		///gültigen Vereinbarungen der Attributtyp der Gerinnerfunktion
		///(0 = nicht bestimmt, 1 = nicht zutreffend, 2 = Teilstück,
		///3 = Gerinne durchgehend) angegeben werden."</para>
		/// </summary>
		public int GerinnerFunktion {
			get {
				return __GerinnerFunktion;
			}
			set {
				__GerinnerFunktion = value;
				// Formatted with argument 1, the same as the listed single-digit codes.
				GerinnerFunktionFormatted = GlobalData.ToString(value, 1, true);
				GerinnerFunktionIsSet = true;
			}
		}
		public string GerinnerFunktionFormatted { get; private set; }
		public static string GerinneFunktionPath {
			get {
				return "GerinnerFunktion";
			}
		}
		public static string AbsolutePath {
			get {
				return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Kante/ns:Gerinne";
			}
		}
		public static string RelativePath {
			get {
				return "Gerinne";
			}
		}
	}
}
