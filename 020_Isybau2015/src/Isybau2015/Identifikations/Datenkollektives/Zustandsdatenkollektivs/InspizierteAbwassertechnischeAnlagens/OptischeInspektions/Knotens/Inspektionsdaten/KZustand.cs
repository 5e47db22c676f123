/*
 * Models one KZustand entry in the inspection data of a Knoten. Every value has a raw backing
 * field, a text form kept in step by its setter through GlobalData.ToString, and an IsSet flag
 * that only ever turns true. Three values are choice elements: the stored selection decides how
 * the object value is cast and formatted, so the matching SetAuswahlelement call has to come
 * before the value. Through IDamageStation the class exposes its object type, VertikaleLage as
 * distance, and the inspection code and both characterisations under generic names.
 * Klassifizierung adds a further level of ratings below each entry.
 */
using Isybau2015.Isybau2015;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;

using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten {
	public class KZustand: IDamageStation {

		#region VertikaleLage
		
		private double __VertikaleLage;
		
		/// <summary>
		/// Each IsSet flag starts false, and only its own setter sets it true. None is ever
		/// cleared, so a flag reports whether a value was ever assigned, even a zero, false or
		/// null.
		/// </summary>
		public bool VertikaleLageIsSet { get; private set; } = false;
		
		#endregion VertikaleLage
		#region AuswahlelementTimecode
		
		/// <summary>
		/// Holds either a boxed int or a string, depending on which AuswahlElementTimeCode was
		/// selected when the value was assigned.
		/// </summary>
		private object __AuswahlelementTimecode;
		
		public bool AuswahlelementTimecodeIsSet { get; private set; } = false;
		
		#endregion AuswahlelementTimecode
		
		#region InspektionsKode
		
		private string __InspektionsKode;
		
		public bool InspektionsKodeIsSet { get; private set; } = false;
		
		#endregion InspektionsKode
		
		#region Charakterisierung1
		
		private string __Charakterisierung1;
		
		public bool Charakterisierung1IsSet { get; private set; } = false;
		
		#endregion Charakterisierung1
		
		#region Charakterisierung2
		
		private string __Charakterisierung2;
		
		public bool Charakterisierung2IsSet { get; private set; } = false;
		
		#endregion Charakterisierung2
		
		#region Verbindung
		
		private bool __Verbindung;
		
		public bool VerbindungIsSet { get; private set; } = false;
		
		#endregion Verbindung
		#region Auswahlelement1Numerisch
		
		/// <summary>
		/// Holds a boxed double or a string, following Auswahlelement1NumerischSelected at
		/// assignment time; __Auswahlelement2Numerisch works the same way with its own selection.
		/// </summary>
		private object __Auswahlelement1Numerisch;
		
		public bool Auswahlelement1NumerischIsSet { get; private set; } = false;
		
		#endregion Auswahlelement1Numerisch
		#region Auswahlelement2Numerisch
		
		private object __Auswahlelement2Numerisch;
		
		public bool Auswahlelement2NumerischIsSet { get; private set; } = false;
		
		#endregion Auswahlelement2Numerisch
		
		#region Streckenschaden
		
		private string __Streckenschaden;
		
		public bool StreckenschadenIsSet { get; private set; } = false;
		
		#endregion Streckenschaden
		
		#region StreckenschadenLfdNr
		
		private int __StreckenschadenLfdNr;
		
		public bool StreckenschadenLfdNrIsSet { get; private set; } = false;
		
		#endregion StreckenschadenLfdNr
		
		#region Schachtvereich
		
		/// <summary>
		/// The public property and its path use the spelling Schachtbereich, but this field, the
		/// flag and the formatted text keep Schachtvereich, so a search for one spelling misses the
		/// other.
		/// </summary>
		private string __Schachtvereich;

		public bool SchachtvereichIsSet { get; private set; } = false;
		
		#endregion Schachtvereich
		
		#region PositionVon
		
		private int __PositionVon;
		
		public bool PositionVonIsSet { get; private set; } = false;
		
		#endregion PositionVon
		
		#region PositionBis
		
		private int __PositionBis;
		
		public bool PositionBisIsSet { get; private set; } = false;
		
		#endregion PositionBis
		
		#region BezeichnungSanierung
		
		private string __BezeichnungSanierung;
		
		public bool BezeichnungSanierungIsSet { get; private set; } = false;
		
		#endregion BezeichnungSanierung
		#region AuswahlelementSanierung
		
		private string __AuswahlelementSanierung;
		
		public bool AuswahlelementSanierungIsSet { get; private set; } = false;
		
		#endregion AuswahlelementSanierung
		
		#region QZustandSanierung
		
		private int __QZustandSanierung;
		
		public bool QZustandSanierungIsSet { get; private set; } = false;
		
		#endregion QZustandSanierung
		
		#region KVerfahrenSanierung
		
		private string __KVerfahrenSanierung;
		
		public bool KVerfahrenSanierungIsSet { get; private set; } = false;
		
		#endregion KVerfahrenSanierung
		
		#region Fotodatei
		
		private string __Fotodatei;
		
		public bool FotodateiIsSet { get; private set; } = false;
		
		#endregion Fotodatei
		
		#region FotoSpeichermedium
		
		private string __FotoSpeichermedium;
		
		public bool FotoSpeichermediumIsSet { get; private set; } = false;
		
		#endregion FotoSpeichermedium
		
		#region Fotonummer
		
		private string __Fotonummer;
		
		public bool FotonummerIsSet { get; private set; } = false;
		
		#endregion Fotonummer
		
		#region Kommentar
		
		private string __Kommentar;
		
		public bool KommentarIsSet { get; private set; } = false;
		
		#endregion Kommentar

		#region Klassifizierung

		/// <summary>
		/// Nested classification object holding its own child ratings. Unlike the scalar values, it
		/// has no IsSet flag or formatted text.
		/// </summary>
		public Klassifizierung Klassifizierung { get; set; }

		#endregion Klassifizierung

		#region Gruppe
		
		private int __Gruppe;
		
		public bool GruppeIsSet { get; private set; } = false;
		
		#endregion Gruppe
		/// <summary>
		/// Parent is assigned before PropertiesInitializer.InitializeAll is called. The Formatted
		/// properties begin as null and keep that value for any field whose setter never runs,
		/// unless that call assigns them.
		/// </summary>
		public KZustand(Knoten parent) {
			Parent = parent;
			PropertiesInitializer.InitializeAll(this, "", "Formatted");
		}
		
		/// <summary>
		/// IDamageStation members. The object type is fixed to Knoten, and the other four members
		/// forward the raw VertikaleLage, InspektionsKode and both characterisations; they do not
		/// return the formatted text.
		/// </summary>
		public Isybau2015.ReferenceTableEnums.G100_Objektart ObjektType => Isybau2015.ReferenceTableEnums.G100_Objektart.Knoten;

		public double Distance => VertikaleLage;

		public string InspectionCode => InspektionsKode;

		public string Ch1 => Charakterisierung1;

		public string Ch2 => Charakterisierung2;

		#region VertikaleLage
		
		public static string VertikaleLagePath => "VertikaleLage";
		public double VertikaleLage {
			get => __VertikaleLage;
			set {
				__VertikaleLage = value;
				// The double is passed with 6, 2 and true, the same call shape the numeric
				// Quantifizierung values use, so all three share one text layout.
				VertikaleLageFormatted = GlobalData.ToString(value, 6, 2, true);
				VertikaleLageIsSet = true;
			}
		}
		
		public string VertikaleLageFormatted {
			get; private set;
		} = null!;
		#endregion VertikaleLage
		#region AuswahlelementTimecode
		
		/// <summary>
		/// These are four alternative element names matching the four AuswahlElementTimeCode cases
		/// handled by the setter below; the selection records which one the stored value belongs
		/// to.
		/// </summary>
		public static string AuswahlelementTimecodePathTimeCode => "Timecode";
		public static string AuswahlelementTimecodePathFrame => "Frame";
		public static string AuswahlelementTimecodePathVideozaehler => "Videozaehler";
		public static string AuswahlelementTimecodePathParameter => "Parameter";

		/// <summary>
		/// This can only be changed through SetAuswahlelement(AuswahlElementTimeCode). It must be
		/// chosen before AuswahlelementTimecode is assigned, because the setter reads it.
		/// </summary>
		public AuswahlElementTimeCode AuswahlelementTimecodeSelected { get; private set; }

		public object AuswahlelementTimecode {
			get => __AuswahlelementTimecode;
			set {
				int intVal;
				// The current selection decides the cast. The first three cases unbox an int and
				// Parameter casts to string. A boxed value of another type, such as a long under
				// Frame, throws InvalidCastException before anything is stored.
				switch(AuswahlelementTimecodeSelected) {
					case AuswahlElementTimeCode.Timecode:
					case AuswahlElementTimeCode.Frame:
					case AuswahlElementTimeCode.Videozaehler:
                        intVal = (int)value;
						__AuswahlelementTimecode = value;
						// The width is 8 for Timecode, 10 for Frame and 5 for Videozaehler. For
						// example, Frame with value 1234 calls GlobalData.ToString(1234, 10,
						// true).
						int width = 8;
                        if (AuswahlelementTimecodeSelected == AuswahlElementTimeCode.Frame) width = 10;
                        else if (AuswahlelementTimecodeSelected == AuswahlElementTimeCode.Videozaehler) width = 5;
                        AuswahlelementTimecodeFormatted = GlobalData.ToString(intVal, width, true);
                        break;
                    case AuswahlElementTimeCode.Parameter:
                        string textVal = (string)value;
                        __AuswahlelementTimecode = value;
						// Parameter text is formatted without a size argument, unlike the other
						// formatted strings here, which all pass one.
						AuswahlelementTimecodeFormatted = GlobalData.ToString(textVal);
                        break;
                }
                // This runs after the switch for every selection, so a selection outside the four
                // cases leaves the stored value and its text unchanged while the flag still turns
                // true.
                AuswahlelementTimecodeIsSet = true;
            }
        }
        
        public string AuswahlelementTimecodeFormatted {
            get; private set;
        } = null!;
        /// <summary>
        /// One of two overloads named SetAuswahlelement; the enum type of the argument picks
        /// whether the time-code or the Sanierung selection is recorded. It only records the choice
        /// and does not reformat a value already stored.
        /// </summary>
        public void SetAuswahlelement(AuswahlElementTimeCode el) {
            AuswahlelementTimecodeSelected = el;
        }
        #endregion AuswahlelementTimecode
        
        #region InspektionsKode
		
		public static string InspektionsKodePath => "InspektionsKode";
		public string InspektionsKode {
			get => __InspektionsKode;
			set {
				__InspektionsKode = value;
				InspektionsKodeFormatted = GlobalData.ToString(value, 10);
				InspektionsKodeIsSet = true;
			}
		}
		
		public string InspektionsKodeFormatted {
			get; private set;
		} = null!;
		#endregion InspektionsKode
		
		#region Charakterisierung1
		
		public static string Charakterisierung1Path => "Charakterisierung1";
		public string Charakterisierung1 {
			get => __Charakterisierung1;
			set {
				__Charakterisierung1 = value;
				Charakterisierung1Formatted = GlobalData.ToString(value, 10);
				Charakterisierung1IsSet = true;
			}
		}
		
		public string Charakterisierung1Formatted {
			get; private set;
		} = null!;
		#endregion Charakterisierung1
		
		#region Charakterisierung2
		
		public static string Charakterisierung2Path => "Charakterisierung2";
		public string Charakterisierung2 {
			get => __Charakterisierung2;
			set {
				__Charakterisierung2 = value;
				Charakterisierung2Formatted = GlobalData.ToString(value, 10);
				Charakterisierung2IsSet = true;
			}
		}
		
		public string Charakterisierung2Formatted {
			get; private set;
		} = null!;
		#endregion Charakterisierung2
		
		#region Verbindung
		
		public static string VerbindungPath => "Verbindung";
		public bool Verbindung {
			get => __Verbindung;
			set {
				__Verbindung = value;
				// Text for the bool comes from the ToIsybauString extension rather than from
				// GlobalData.ToString.
				VerbindungFormatted = value.ToIsybauString();
				VerbindungIsSet = true;
			}
		}
		
		public string VerbindungFormatted {
			get; private set;
		} = null!;
		#endregion Verbindung
		#region Auswahlelement1Numerisch
		
		/// <summary>
		/// Element names for the first Quantifizierung choice; the numeric and text forms share the
		/// single object field.
		/// </summary>
		public static string AuswahlelementQuantifizierungPath1Numerisch => "Quantifizierung1Numerisch";
		public static string AuswahlelementQuantifizierungPath1Text => "Quantifizierung1Text";

		public AuswahlElementQuantifizierung Auswahlelement1NumerischSelected { get; private set; }

		public object Auswahlelement1Numerisch {
			get => __Auswahlelement1Numerisch;
			set {
				// Set the selection through SetAuswahlelement1 first. QuantifizierungNumerisch
				// unboxes a double, so a boxed int or float throws InvalidCastException, while
				// QuantifizierungText casts to string and formats with size argument 30.
				switch(Auswahlelement1NumerischSelected) {
					case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
						__Auswahlelement1Numerisch = value;
						Auswahlelement1NumerischFormatted = GlobalData.ToString((double)value, 6, 2, true);
						break;
					case AuswahlElementQuantifizierung.QuantifizierungText:
						__Auswahlelement1Numerisch = value;
						Auswahlelement1NumerischFormatted = GlobalData.ToString((string)value, 30);
						break;
				}
				Auswahlelement1NumerischIsSet = true;
			}
		}

		public string Auswahlelement1NumerischFormatted { get; private set; } = null!;
        #endregion Auswahlelement1Numerisch
        #region Auswahlelement2Numerisch

        public static string AuswahlelementQuantifizierungPath2Numerisch => "Quantifizierung2Numerisch";
		public static string AuswahlelementQuantifizierungPath2Text => "Quantifizierung2Text";

        public AuswahlElementQuantifizierung Auswahlelement2NumerischSelected { get; private set; }

		public object Auswahlelement2Numerisch {
			get => __Auswahlelement2Numerisch;
			set {
				// Same rules as Auswahlelement1Numerisch, but driven by
				// Auswahlelement2NumerischSelected, which only SetAuswahlelement2 changes; setting
				// one selection never affects the other value.
				switch(Auswahlelement2NumerischSelected) {
					case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
						__Auswahlelement2Numerisch = value;
						Auswahlelement2NumerischFormatted = GlobalData.ToString((double)value, 6, 2, true);
						break;
					case AuswahlElementQuantifizierung.QuantifizierungText:
						__Auswahlelement2Numerisch = value;
						Auswahlelement2NumerischFormatted = GlobalData.ToString((string)value, 30);
						break;
				}
				Auswahlelement2NumerischIsSet = true;
			}
		}
		
		public string Auswahlelement2NumerischFormatted {
			get; private set;
		} = null!;


        /// <summary>
        /// This only records the selection. Call it before assigning the matching value, because a
        /// later change of selection leaves an already stored value and its text as they were.
        /// </summary>
        public void SetAuswahlelement1(AuswahlElementQuantifizierung el) {
			Auswahlelement1NumerischSelected = el;
		}

		public void SetAuswahlelement2(AuswahlElementQuantifizierung el) {
			Auswahlelement2NumerischSelected = el;
		}
		#endregion Auswahlelement2Numerisch
		
		#region Streckenschaden
		
		public static string StreckenschadenPath => "Streckenschaden";
		public string Streckenschaden {
			get => __Streckenschaden;
			set {
				__Streckenschaden = value;
				StreckenschadenFormatted = GlobalData.ToString(value, 1);
				StreckenschadenIsSet = true;
			}
		}
		
		public string StreckenschadenFormatted {
			get; private set;
		} = null!;
		#endregion Streckenschaden
		
		#region StreckenschadenLfdNr
		
		public static string StreckenschadenLfdNrPath => "StreckenschadenLfdNr";
		public int StreckenschadenLfdNr {
			get => __StreckenschadenLfdNr;
			set {
				__StreckenschadenLfdNr = value;
				// The ordinal uses size argument 3 with the true flag; PositionVon, PositionBis
				// and Gruppe use 2 and QZustandSanierung uses 4.
				StreckenschadenLfdNrFormatted = GlobalData.ToString(value, 3, true);
				StreckenschadenLfdNrIsSet = true;
			}
		}
		
		public string StreckenschadenLfdNrFormatted {
			get; private set;
		} = null!;
		#endregion StreckenschadenLfdNr
		
		#region Schachtvereich
		
		public static string SchachtbereichPath => "Schachtbereich";
		public string Schachtbereich {
			get => __Schachtvereich;
			set {
				__Schachtvereich = value;
				SchachtvereichFormatted = GlobalData.ToString(value, 1);
				SchachtvereichIsSet = true;
			}
		}
		
		public string SchachtvereichFormatted {
			get; private set;
		} = null!;
		#endregion Schachtvereich
		
		#region PositionVon
		
		public static string PositionVonPath => "PositionVon";
		public int PositionVon {
			get => __PositionVon;
			set {
				__PositionVon = value;
				PositionVonFormatted = GlobalData.ToString(value, 2, true);
				PositionVonIsSet = true;
			}
		}
		
		public string PositionVonFormatted {
			get; private set;
		} = null!;
		#endregion PositionVon
		
		#region PositionBis
		
		public static string PositionBisPath => "PositionBis";
		public int PositionBis {
			get => __PositionBis;
			set {
				__PositionBis = value;
				PositionBisFormatted = GlobalData.ToString(value, 2, true);
				PositionBisIsSet = true;
			}
		}
		
		public string PositionBisFormatted {
			get; private set;
		} = null!;
		#endregion PositionBis
		
		#region BezeichnungSanierung
		
		public static string BezeichnungSanierungPath => "BezeichnungSanierung";
		public string BezeichnungSanierung {
			get => __BezeichnungSanierung;
			set {
				__BezeichnungSanierung = value;
				BezeichnungSanierungFormatted = GlobalData.ToString(value, 5);
				BezeichnungSanierungIsSet = true;
			}
		}
		
		public string BezeichnungSanierungFormatted {
			get; private set;
		} = null!;
        #endregion BezeichnungSanierung
        #region AuswahlelementSanierung

        /// <summary>
        /// These are the two element names for the Sanierung choice, and
        /// AuswahlelementSanierungSelected records which one applies.
        /// </summary>
        public static string AuswahlelementSanierungPathDAK => "DAKZustandSanierung";
        public static string AuswahlelementSanierungPathDAL => "DALZustandSanierung";

        public AuswahlElementSanierung AuswahlelementSanierungSelected { get; private set; }

		/// <summary>
		/// Unlike the other choice elements, this setter does not read
		/// AuswahlelementSanierungSelected. Any string is formatted with size argument 2, so the
		/// selection may be set before or after the value.
		/// </summary>
		public string AuswahlelementSanierung {
			get => __AuswahlelementSanierung;
			set {
				__AuswahlelementSanierung = value;
				AuswahlelementSanierungFormatted = GlobalData.ToString(value, 2);
				AuswahlelementSanierungIsSet = true;
			}
		}
		
		public string AuswahlelementSanierungFormatted {
			get; private set;
		} = null!;

		public void SetAuswahlelement(AuswahlElementSanierung el) {
			AuswahlelementSanierungSelected = el;
		}
		#endregion AuswahlelementSanierung
		
		#region QZustandSanierung
		
		public static string QZustandSanierungPath => "QZustandSanierung";
		public int QZustandSanierung {
			get => __QZustandSanierung;
			set {
				__QZustandSanierung = value;
				QZustandSanierungFormatted = GlobalData.ToString(value, 4, true);
				QZustandSanierungIsSet = true;
			}
		}
		
		public string QZustandSanierungFormatted {
			get; private set;
		} = null!;
		#endregion QZustandSanierung
		
		#region KVerfahrenSanierung
		
		public static string KVerfahrenSanierungPath => "KVerfahrenSanierung";
		public string KVerfahrenSanierung {
			get => __KVerfahrenSanierung;
			set {
				__KVerfahrenSanierung = value;
				KVerfahrenSanierungFormatted = GlobalData.ToString(value, 2);
				KVerfahrenSanierungIsSet = true;
			}
		}
		
		public string KVerfahrenSanierungFormatted {
			get; private set;
		} = null!;
		#endregion KVerfahrenSanierung
		
		#region Fotodatei
		
		public static string FotodateiPath => "Fotodatei";
		public string Fotodatei {
			get => __Fotodatei;
			set {
				__Fotodatei = value;
				// The formatted text is the raw value with no GlobalData.ToString call, so no size
				// argument is applied and a null stays null.
				FotodateiFormatted = value;
				FotodateiIsSet = true;
			}
		}
		
		public string FotodateiFormatted {
			get; private set;
		} = null!;
		#endregion Fotodatei
		
		#region FotoSpeichermedium
		
		public static string FotoSpeichermediumPath => "FotoSpeichermedium";
		public string FotoSpeichermedium {
			get => __FotoSpeichermedium;
			set {
				__FotoSpeichermedium = value;
				FotoSpeichermediumFormatted = GlobalData.ToString(value, 5);
				FotoSpeichermediumIsSet = true;
			}
		}
		
		public string FotoSpeichermediumFormatted {
			get; private set;
		} = null!;
		#endregion FotoSpeichermedium
		
		#region Fotonummer
		
		public static string FotonummerPath => "Fotonummer";
		public string Fotonummer {
			get => __Fotonummer;
			set {
				__Fotonummer = value;
				FotonummerFormatted = GlobalData.ToString(value, 20);
				FotonummerIsSet = true;
			}
		}
		
		public string FotonummerFormatted {
			get; private set;
		} = null!;
		#endregion Fotonummer
		
		#region Kommentar
		
		public static string KommentarPath => "Kommentar";
		public string Kommentar {
			get => __Kommentar;
			set {
				__Kommentar = value;
				// Stored unformatted, exactly like Fotodatei.
				KommentarFormatted = value;
				KommentarIsSet = true;
			}
		}
		
		public string KommentarFormatted {
			get; private set;
		} = null!;
		#endregion Kommentar
		
		#region Gruppe
		
		public static string GruppePath => "Gruppe";
		public int Gruppe {
			get => __Gruppe;
			set {
				__Gruppe = value;
				GruppeFormatted = GlobalData.ToString(value, 2, true);
				GruppeIsSet = true;
			}
		}
		
		public string GruppeFormatted {
			get; private set;
		} = null!;
		#endregion Gruppe
		
		#region path
		/// <summary>
		/// The ns-prefixed path from Identifikation down to this element; Klassifizierung extends
		/// it by one step.
		/// </summary>
		public static string AbsolutePath => @"/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten/ns:Inspektionsdaten/ns:KZustand";
		public static string RelativePath => "KZustand";
		/// <summary>
		/// The Knoten passed to the constructor. Its private setter is only used there, so the link
		/// stays fixed for the object's life.
		/// </summary>
		public Knoten Parent { get; private set; }
		#endregion
	}
}
