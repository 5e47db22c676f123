/*
 * Describes one film of a Zustandsdatenkollektiv: name, order code, path, absolute-path flag,
 * storage reference and data file, each with a cached formatted string and an IsSet flag. It also
 * holds a Frame, a list of Offsets and a list of FilmObjekt entries. FilmNameManager.Initialize
 * reads Filmname, Videoablagereferenz and Filmobjekts from each film to map object names and
 * storage references to film names. AbsolutePath places Film under a Filme wrapper below the
 * collective.
 */
using Isybau2015.Formatterz;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films;
using Isybau2015.Isybau2015;
using MyLog;
using System.Collections.Generic;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    public partial class Film
    {
        private string __Filmname;
        private int __Auftragskennung;
        private string __Filmpfad;
        private bool __FilmpfadIstAbsolut;
        private string __Videoablagereferenz;
        private string __Datendatei;

        public bool FilmnameIsSet { get; private set; } = false;
        public bool AuftragskennungIsSet { get; private set; } = false;
        public bool FilmpfadIsSet { get; private set; } = false;
        public bool FilmpfadIstAbsolutIsSet { get; private set; } = false;
        public bool VideoablagereferenzIsSet { get; private set; } = false;
        public bool DatendateiIsSet { get; private set; } = false;

        /// <summary>
        /// Both lists are created after InitializeAll and replace anything that call stored in
        /// them, so a new Film starts with empty Offsets and Filmobjekts.
        /// </summary>
        public Film(Zustandsdatenkollektiv parent) 
        {
            Parent = parent;
            this.InitializeAll();
            Offsets = new List<Offset>();
            Filmobjekts = new List<FilmObjekt>();
        }

        public Zustandsdatenkollektiv Parent { get; private set; }
        /// <summary>
        /// FilmNameManager adds Filmname as a dictionary key with Add, so two films with the same
        /// name in one collective make Initialize throw ArgumentException.
        /// </summary>
        public string Filmname 
        {
            get => __Filmname;
            set {
                __Filmname = value;
                FilmnameFormatted = GlobalData.ToString(value, 255, emptyIfDefaultValueOrNull: false);
                FilmnameIsSet = true;
            }
        }
        public string FilmnameFormatted { get; private set; }
        public int Auftragskennung 
        {
            get => __Auftragskennung;
            set {
                __Auftragskennung = value;
                // Same width 6 and emptyIfDefaultValueOrNull: true as Auftrag.Auftragskennung.
                AuftragskennungFormatted = GlobalData.ToString(value, 6, emptyIfDefaultValueOrNull: true);
                AuftragskennungIsSet = true;
            }
        }
        public string AuftragskennungFormatted { get; private set; }
        public string Filmpfad 
        {
            get => __Filmpfad;
            set {
                __Filmpfad = value;
                FilmpfadFormatted = GlobalData.ToString(value, 255, emptyIfDefaultValueOrNull: false);
                FilmpfadIsSet = true;
            }
        }
        public string FilmpfadFormatted { get; private set; }
        public bool FilmpfadIstAbsolut 
        {
            get => __FilmpfadIstAbsolut;
            set {
                __FilmpfadIstAbsolut = value;
                // Booleans go through IsybauBoolStringExtension.ToIsybauString rather than
                // GlobalData.ToString, and assigning false still marks the flag set.
                FilmpfadIstAbsolutFormatted = IsybauBoolStringExtension.ToIsybauString(value);
                FilmpfadIstAbsolutIsSet = true;
            }
        }
        public string FilmpfadIstAbsolutFormatted { get; private set; }
        /// <summary>
        /// Also a key in FilmNameManager's filmIds dictionary: a duplicate reference throws
        /// ArgumentException and a null one throws ArgumentNullException. GetFilmNameById returns
        /// an empty string for references it doesn't know.
        /// </summary>
        public string Videoablagereferenz 
        {
            get => __Videoablagereferenz;
            set {
                __Videoablagereferenz = value;
                VideoablagereferenzFormatted = GlobalData.ToString(value, 30, emptyIfDefaultValueOrNull: false);
                VideoablagereferenzIsSet = true;
            }
        }
        public string VideoablagereferenzFormatted { get; private set; }

        /// <summary>
        /// Frame and Offsets have public setters and no IsSet flag or formatted string, so Offsets
        /// can be replaced after construction, even by null.
        /// </summary>
        public Frame Frame { get; set; }

        public IList<Offset> Offsets { get; set; }
        public string Datendatei 
        {
            get => __Datendatei;
            set {
                __Datendatei = value;
                DatendateiFormatted = GlobalData.ToString(value, 0, emptyIfDefaultValueOrNull: false);
                DatendateiIsSet = true;
            }
        }
        public string DatendateiFormatted { get; private set; }

        public IList<FilmObjekt> Filmobjekts { get; private set; }

        public static string FilmnamePath => "Filmname";
        public static string AuftragskennungPath => "Auftragskennung";
        public static string FilmpfadPath => "Filmpfad";
        public static string FilmpfadIstAbsolutPath => "FilmpfadIstAbsolut";
        public static string VideoablagereferenzPath => "Videoablagereferenz";
        /// <summary>
        /// Unlike the other paths, this one spans two levels: the Datendateien wrapper and a
        /// Datendatei element inside it.
        /// </summary>
        public static string DatendateiPath => "Datendateien/ns:Datendatei";

        /// <summary>
        /// Example: a collective path P becomes P + "/ns:Filme/ns:Film".
        /// </summary>
        public static string AbsolutePath => $"{Zustandsdatenkollektiv.AbsolutePath}/ns:Filme/ns:{RelativePath}";
        public static new string RelativePath => $"Film";
    }
}
