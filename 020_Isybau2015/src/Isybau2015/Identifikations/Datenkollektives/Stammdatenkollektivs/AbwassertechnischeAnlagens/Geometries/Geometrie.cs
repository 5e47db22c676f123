/*
 * Models the Geometriedaten part of an AbwassertechnischeAnlage's Geometrie element. A
 * Geometriedaten object owns lists of Punkt nodes, Kante edges and Polygon groups, and carries its
 * own PolygonArt code. Kante holds up to three Punkt objects (start, end and an optional middle),
 * and Polygon groups Kante objects under a PolygonArt of its own. Geometriedaten, Punkt and Kante
 * keep a back-reference to the object passed to their constructor. Their numeric and text fields
 * share one setter pattern: store the value, refresh a Formatted string through
 * GlobalData.ToString, and raise an IsSet flag.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Isybau2015;
using System;
using System.Collections.Generic;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries
{
	/// <summary>
	/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten
	/// </summary>
    public class Geometriedaten
	{
		/// <summary>
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt
		/// </summary>
		public List<Geometriedatens.Punkt> Punkts { get; private set; }
		/// <summary>
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kanten/ns:Kante
		/// </summary>
		public List<Kante> Kantes { get; private set; }

		private int __PolygonArt;
		/// <summary>
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:PolygonArt
		/// </summary>
		public int PolygonArt
		{
			get { return __PolygonArt; }
			set
			{
				__PolygonArt = value;
				// PolygonArt, like the other int fields in this file, goes through the
				// three-argument GlobalData.ToString overload. The backing field defaults to 0, so
				// PolygonArtIsSet is what tells an explicit 0 from a value never given.
				PolygonArtFormatted = GlobalData.ToString(value, 1, true);
				PolygonArtIsSet = true;
			}
		}
		public bool PolygonArtIsSet { get; private set; } = false;

		public string? PolygonArtFormatted { get; private set; }
		/// <summary>
		/// Mit dem Element Polygon können die Einschränkungen hins. der Lage des letzten Geometriepunktes beim letzten Bauteil umgangen werden.
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Polygon
		/// </summary>
		public List<Polygon> Polygone { get; private set; }

		public Geometriedaten(Geometrie parent)
		{
			this.Parent = parent;
			// Reflection sets every public property whose name ends in Formatted to "", which here
			// is PolygonArtFormatted; PropertyInfo.SetValue reaches the private setter. Only names
			// are matched, so a new property ending in Formatted must be a string, or SetValue
			// throws on the type mismatch.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
			// The three lists start empty, and because their setters are private, callers can
			// change only their contents afterwards.
			this.Punkts = new List<Geometriedatens.Punkt>();
			this.Kantes = new List<Kante>();
			this.Polygone = new List<Polygon>();
		}
        /// <summary>
        /// /Identifikation/Datenkollektive/Stammdatenkollektiv/AbwassertechnischeAnlage/Geometrie/Geometriedaten/Polygon
        /// </summary>
        public class Polygon
		{
			/// <summary>
			/// Unlike the outer class, Polygon has no Parent and no Formatted text, and its Kantes
			/// list has a public setter, so callers can replace the whole list.
			/// </summary>
			public List<Kante> Kantes { get; set; }
			private int __PolygonArt;
			public int PolygonArt
			{
				get { return __PolygonArt; }
				set
				{
					__PolygonArt = value;
					// Polygon records assignment in PolygonArtSet rather than PolygonArtIsSet, and
					// it keeps no formatted copy of the code; the flag stays false until this
					// setter first runs.
					PolygonArtSet = true;
				}
			}
			public bool PolygonArtSet { get; private set; }

			public Polygon()
			{
				Kantes = new List<Kante>();
			}
		}
		/// <summary>
		/// Parent is fixed in the constructor and gives a Geometriedaten access to the Geometrie
		/// passed in.
		/// </summary>
		public Geometrie Parent { get; private set; }
		public static string PolygonArtPath { get { return "PolygonArt"; } }
		public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten"; } }
		public static string RelativePath { get { return "Geometriedaten"; } }
	}
}
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens
{
	/// <summary>
	/// nameof keeps the debugger text in step if a coordinate property is renamed; the tripled
	/// braces at each end yield one literal brace around the expression the debugger evaluates.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay($"Punkt = {{{nameof(Rechtswert)}.ToString(\"0.000\"), {nameof(Hochwert)}.ToString(\"0.000\"), {nameof(Punkthoehe)}.ToString(\"0.000\")}}")]
	public class Punkt
	{
		private double __Rechtswert;
		/// <summary>
		/// z.B. 3418982.188
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/Rechtswert
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/Rechtswert
		/// </summary>
		public double Rechtswert
		{
			get { return __Rechtswert; }
			set
			{
				__Rechtswert = value;
				// Width 11 with 3 decimals, e.g. 3418982.188 uses all 11 characters including the
				// point; Hochwert uses 11, e.g. 5705445.782, and Punkthoehe 7, e.g. 46.517 padded.
				RechtswertFormatted = GlobalData.ToString(value, 11, 3, true);
				RechtswertIsSet = true;
			}
		}
		public bool RechtswertIsSet { get; private set; } = false;

		public string? RechtswertFormatted { get; private set; }
		private double __Hochwert;
		/// <summary>
		/// z.B. 5705445.782
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/Hochwert
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/Hochwert
		/// </summary>
		public double Hochwert
		{
			get { return __Hochwert; }
			set
			{
				__Hochwert = value;
				HochwertFormatted = GlobalData.ToString(value, 11, 3, true);
				HochwertIsSet = true;
			}
		}
		public bool HochwertIsSet { get; private set; } = false;

		public string? HochwertFormatted { get; private set; }
		private double __Punkthoehe;
		/// <summary>
		/// z.B. 46.517
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/Punkthoehe
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/Punkthoehe
		/// </summary>
		public double Punkthoehe
		{
			get { return __Punkthoehe; }
			set
			{
				__Punkthoehe = value;
				PunkthoeheFormatted = GlobalData.ToString(value, 7, 3, true);
				PunkthoeheIsSet = true;
			}
		}
		/// <summary>
		/// The coordinate doubles default to 0.0, so a Punkthoehe explicitly set to 0.000 and one
		/// never set both read as 0; only PunkthoeheIsSet tells them apart.
		/// </summary>
		public bool PunkthoeheIsSet { get; private set; } = false;

		public string? PunkthoeheFormatted { get; private set; }
		private string? __PunktattributAbwasser;
		/// <summary>
		/// base value = "" 
		/// max-length 3
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/PunktattributAbwasser
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/PunktattributAbwasser
		/// </summary>
		public string? PunktattributAbwasser
		{
			get { return __PunktattributAbwasser; }
			set
			{
				__PunktattributAbwasser = value;
				PunktattributAbwasserFormatted = GlobalData.ToString(value, 3);
				PunktattributAbwasserIsSet = true;
			}
		}
		public bool PunktattributAbwasserIsSet { get; private set; } = false;

		public string? PunktattributAbwasserFormatted { get; private set; }
		private int __Lagegenauigkeitsstufe;
		/// <summary>
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/Lagegenauigkeitsstufe
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/Lagegenauigkeitsstufe
		/// </summary>
		public int Lagegenauigkeitsstufe
		{
			get { return __Lagegenauigkeitsstufe; }
			set
			{
				__Lagegenauigkeitsstufe = value;
				// Lagegenauigkeitsstufe and Hoehengenauigkeitsstufe are formatted with exactly the
				// same arguments as PolygonArt.
				LagegenauigkeitsstufeFormatted = GlobalData.ToString(value, 1, true);
				LagegenauigkeitsstufeIsSet = true;
			}
		}
		public bool LagegenauigkeitsstufeIsSet { get; private set; } = false;

		public string? LagegenauigkeitsstufeFormatted { get; private set; }
		private int __Hoehengenauigkeitsstufe;
		/// <summary>
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt/Hoehengenauigkeitsstufe
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt/Hoehengenauigkeitsstufe
		/// </summary>
		public int Hoehengenauigkeitsstufe
		{
			get { return __Hoehengenauigkeitsstufe; }
			set
			{
				__Hoehengenauigkeitsstufe = value;
				HoehengenauigkeitsstufeFormatted = GlobalData.ToString(value, 1, true);
				HoehengenauigkeitsstufeIsSet = true;
			}
		}
		public bool HoehengenauigkeitsstufeIsSet { get; private set; } = false;

		public string? HoehengenauigkeitsstufeFormatted { get; private set; }

		/// <summary>
		/// These give the child element names without the ns prefix; the summaries list the same
		/// names for a point under Knoten and under Kante.
		/// </summary>
		public static string RechtswertPath { get { return "Rechtswert"; } }
		public static string HochwertPath { get { return "Hochwert"; } }
		public static string PunkthoehePath { get { return "Punkthoehe"; } }
		public static string PunktattributAbwasserPath { get { return "PunktattributAbwasser"; } }
		public static string LagegenauigkeitsstufePath { get { return "Lagegenauigkeitsstufe"; } }
		public static string HoehengenauigkeitsstufePath { get { return "Hoehengenauigkeitsstufe"; } }

		public Punkt(Geometriedaten parent)
		{
			this.Parent = parent;
			// Sets all six Formatted properties, from RechtswertFormatted to
			// HoehengenauigkeitsstufeFormatted, to "" before any value arrives. The IsSet flags
			// don't end in Formatted, so they keep their false initializers.
			PropertiesInitializer.InitializeAll(this, "", "Formatted");

		}

		/// <summary>
		/// Parent is always a Geometriedaten, because that is the only owner type the constructor
		/// accepts, even for a point used by a Kante.
		/// </summary>
		public Geometriedaten Parent { get; private set; }
		/// <summary>
		/// Any read of AbsolutePath throws NotImplementedException, whose message carries the
		/// Knoten-based path; only RelativePath can be used without knowing which container the
		/// point sits in.
		/// </summary>
		[Obsolete("Invalid field, must be referenced manually. Because there are multiple Punkt classes used (Punkt;Kanten/Punkt;Polygon/Kante/Punkt")]
		public static string AbsolutePath { get { throw new NotImplementedException("/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Knoten/ns:Punkt"); } }
		public static string RelativePath { get { return "Punkt"; } }
	}
}
namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries
{
	/// <summary>
	/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante
	/// </summary>
	public class Kante
	{
		/// <summary>
		/// Der Startpunkt einer Kante.
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt[ns:PunktattributAbwasser='931']
		/// </summary>
		public Geometriedatens.Punkt Start { get; set; }
		/// <summary>
		/// Der Endpunkt einer Kante
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt[ns:PunktattributAbwasser='932']
		/// </summary>
		public Geometriedatens.Punkt Ende { get; set; }
		/// <summary>
		/// Ist ein Schacht, eine Haltung o. ä. lang genug und besteht die Möglichkeit, dass im Wirkungsbereich mehrere Anschlussleitungen, Bauteile, Kanäle, Objekte, Richtungswechsel und sonstige Details... angeschlossen sind oder in Verbindung stehen, sollte ein Mittelpunkt definiert werden. Der Mittelpunkt ist nicht genormt und daher frei definierbar, musst aber innerhalb des Bauwerks liegen.
		/// /ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kante/ns:Punkt[ns:PunktattributAbwasser='933']
		/// </summary>
		public Geometriedatens.Punkt Mitte { get; set; }

		/// <summary>
		/// Start, Ende and Mitte are not created here; each reads as null until a caller assigns a
		/// Punkt.
		/// </summary>
		public Kante(Geometriedaten parent)
		{
			this.Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");

		}

		public Geometriedaten Parent { get; private set; }
		/// <summary>
		/// As with Punkt, reading AbsolutePath always throws; the exception message carries the
		/// path under Kanten.
		/// </summary>
		[Obsolete("Invalid field, must be referenced manually. Because there are multiple Punkt classes used (Kanten;Polygon/Kante")]
		public static string AbsolutePath => throw new NotImplementedException("/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Geometrie/ns:Geometriedaten/ns:Kanten/ns:Kante");
		public static string RelativePath { get { return "Kante"; } }
	}
}
