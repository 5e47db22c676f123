/*
 * Holds three yes/no switches of a collective's condition data (inspection, tightness and film),
 * each kept with a ToIsybauString form and an IsSet flag by its setter.
 */
using Isybau2015;
namespace Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll
{
	public class Zustandsdaten
	{

		private bool __Inspektion;
		private bool __Dichtheit;
		private bool __Film;

		#region instanceControl
		/// <summary>
		/// A false flag means the property was never assigned; the bool alone cannot show that.
		/// </summary>
		public bool InspektionIsSet { get; private set; } = false;
		public bool DichtheitIsSet { get; private set; } = false;
		public bool FilmIsSet { get; private set; } = false;
		#endregion

		#region Constructors
		public Zustandsdaten(Kollektiv parent)
		{
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		#endregion

		#region Properties
		public Kollektiv Parent { get; private set; }
		/// <summary>
		/// Setting a value twice keeps the flag true and overwrites the formatted string.
		/// </summary>
		public bool Inspektion { get { return __Inspektion; } set { __Inspektion = value; InspektionFormatted = value.ToIsybauString(); InspektionIsSet = true; } }
		public string InspektionFormatted { get; private set; }
		public bool Dichtheit { get { return __Dichtheit; } set { __Dichtheit = value; DichtheitFormatted = value.ToIsybauString(); DichtheitIsSet = true; } }
		public string DichtheitFormatted { get; private set; }
		public bool Film { get { return __Film; } set { __Film = value; FilmFormatted = value.ToIsybauString(); FilmIsSet = true; } }
		public string FilmFormatted { get; private set; }
		#endregion

		#region Statics
		public static string InspektionPath {get  {  return "Inspektion"; } }
		public static string DichtheitPath {get  {  return "Dichtheit"; } }
		public static string FilmPath {get  {  return "Film"; } }

		/// <summary>
		/// This is the sibling of Stammdaten under the same Kollektiveigenschaft element.
		/// </summary>
		public static string AbsolutePath
		{
			get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Kennungen/ns:Kollektiv/ns:Kollektiveigenschaft/ns:Zustandsdaten" ; }
		}
		public static string RelativePath
		{
			get { return "Zustandsdaten" ; }
		}
		#endregion
	}
}
