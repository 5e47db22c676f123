/*
 * Holds the Datenkollektive level of an Identifikation: three scalar values and the lists of
 * Stammdatenkollektiv and Zustandsdatenkollektiv children, which point back to this object as
 * Parent. Each scalar is kept in a backing field, and its setter also caches a formatted string
 * and raises an IsSet flag. The static path members add one step to Identifikation.AbsolutePath,
 * and the child classes build their own AbsolutePath from this one.
 */
using Isybau2015.Formatterz;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Isybau2015;
using Isybau2015.Isybau2015.Id.Date;
using MyLog;
using System;
using System.Collections.Generic;

namespace Isybau2015.Identifikations
{
    public partial class Datenkollektive
    {
        /// <summary>
        /// Backing fields are written only through the matching property setters, which keeps each
        /// one in step with its Formatted string and IsSet flag.
        /// </summary>
        private int __Datenstatus;
        private DateTime __Erstellungsdatum;
        private string __Kommentar;

        /// <summary>
        /// Each flag starts false and is raised by every setter call, even one that assigns 0,
        /// default DateTime or null. No shown code lowers a flag again, so the flags tell "never
        /// assigned" apart from "assigned a default".
        /// </summary>
        public bool DatenstatusIsSet { get; private set; } = false;
        public bool ErstellungsdatumIsSet { get; private set; } = false;
        public bool KommentarIsSet { get; private set; } = false;

        //&lt;Datenstatus&gt;
        //&lt;Erstellungsdatum&gt;
        //&lt;Kommentar&gt;
        //&lt;Kennungen&gt;
        public Kennungen Kennungen { get; set; }

        /// <summary>
        /// Zeitlich nicht veränderbare Daten einer oder mehreren abwassertechnischer Anlagen. (ID-Admin 01)
        /// &lt;Stammdatenkollektiv minOccurs=1&gt;
        /// </summary>
        public IList<Stammdatenkollektiv> Stammdatenkollektiv { get; private set; } //1..n

        /// <summary>
        /// Zeitlich veränderbare Daten inspizierter abwassertechnischer Anlagen
        /// &lt;Zustandsdatenkollektiv minOccurs=0&gt;
        /// </summary>
        public IList<Zustandsdatenkollektiv> Zustandsdatenkollektiv { get; private set; }

        public Datenkollektive(Identifikation parent)
        {
            Parent = parent;

            this.InitializeAll();

            // Assigned after InitializeAll, so whatever that call leaves in these two properties
            // is replaced by fresh empty lists; callers add children afterwards.
            Stammdatenkollektiv = new List<Stammdatenkollektiv>();
            Zustandsdatenkollektiv = new List<Zustandsdatenkollektiv>();
        }

        public Identifikation Parent { get; private set; }
        public int Datenstatus 
        {
            get => __Datenstatus;
            set {
                __Datenstatus = value;
                // The int is passed with 2 and emptyIfDefaultValueOrNull: true, so an assigned 0
                // goes through GlobalData.ToString's default-value rule, yet DatenstatusIsSet
                // still becomes true.
                this.DatenstatusFormatted = GlobalData.ToString(value, 2, emptyIfDefaultValueOrNull: true);
                DatenstatusIsSet = true;
            }
        }
        public string DatenstatusFormatted { get; private set; }
        public DateTime Erstellungsdatum 
        {
            get => __Erstellungsdatum; 
            set {
                __Erstellungsdatum = value;
                // Uses IsybauDateTimeFormat.Date, the same format Auftrag uses for its two
                // DateTime fields.
                ErstellungsdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                ErstellungsdatumIsSet = true;
            }
        }
        public string ErstellungsdatumFormatted { get; private set; }
        public string Kommentar 
        {
            get => __Kommentar;
            set {
                __Kommentar = value;
                // Unlike the other string fields in these classes, no length argument is passed
                // here.
                KommentarFormatted = GlobalData.ToString(value, emptyIfDefaultValueOrNull: false);
                KommentarIsSet = true;
            }
        }
        public string KommentarFormatted { get; private set; }

        public static string DatenstatusPath => "Datenstatus";
        public static string ErstellungsdatumPath => "Erstellungsdatum";
        public static string KommentarPath => "Kommentar";

        /// <summary>
        /// Example: RelativePath is "Datenkollektive", so the result is Identifikation.AbsolutePath
        /// followed by "/ns:Datenkollektive".
        /// </summary>
        public static string AbsolutePath => $"{Identifikation.AbsolutePath}/ns:{RelativePath}";
        public static new string RelativePath => $"Datenkollektive";
    }
}
