/*
 * Identifikation is the root of the data model. It holds Version together with its year-month
 * text, optional Admindaten and Datenkollektive, and the Owners and OrdersPositions managers
 * created in the constructor. AddMainData and AddStatusData create Datenkollektive and its
 * Kennungen on first use. Each registers a Kollektiv entry under the given name and then appends a
 * Stammdatenkollektiv or Zustandsdatenkollektiv carrying the same Kennung. The two
 * Is...NameAvailable methods search those appended lists.
 */
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Admindatens;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll;
using Isybau2015.Ownerships;
using Isybau2015.Orders.Positions;

namespace Isybau2015
{
    public class Identifikation
    {
        /// <summary>
        /// Becomes true only through the Version setter, so it tells an assigned version from the
        /// default DateTime.
        /// </summary>
        public bool VersionIsSet { get; private set; } = false;
        private DateTime __Version;
        public Admindaten? Admindaten;
        public Datenkollektive? Datenkollektive;

        #region Constructor

        public Identifikation()
        {
            Owners = new Owners();
            OrdersPositions = new OrdersPositionsManager();

            // Starts empty so that an unset version produces empty text.
            VersionFormatted = "";
            Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        #endregion

        /// <summary>
        /// Replaces any existing Admindaten with a new one that holds an empty Liegenschaft. It
        /// returns this so calls can be chained.
        /// </summary>
        public Identifikation AddDefaultAdminData()
        {
            Admindaten? ad = new Admindaten(this);
            Admindaten = ad;
            Liegenschaft? lg = new Liegenschaft(ad);
            ad.Liegenschaft = lg;

            return this;
        }

        public bool IsStammNameAvailable(string name)
        {
            // Datenkollektive must already exist, because it is dereferenced without a check. Only
            // the Stammdatenkollektiv list is searched, while AddMainData rejects any name found
            // in Kennungen.Kollektiv.
            Stammdatenkollektiv? stamm = Datenkollektive.Stammdatenkollektiv.FirstOrDefault(x => x.Kennung == name);
            if (stamm == null)
                return true;
            else
                return false;
        }

        public bool IsZustandsNameAvailable(string name)
        {
            Zustandsdatenkollektiv? stamm = Datenkollektive.Zustandsdatenkollektiv.FirstOrDefault(x => x.Kennung == name);
            if (stamm == null)
                return true;
            else
                return false;
        }

        public Stammdatenkollektiv AddMainData(string name)
        {
            if (Datenkollektive == null)
                Datenkollektive = new Datenkollektive(this);

            if (Datenkollektive.Kennungen == null)
                Datenkollektive.Kennungen = new Isybau2015.Id.Date.Kennungen(Datenkollektive);

            // The search covers Kollektiv entries of every Kollektivart. A name already used for
            // status data therefore also hits the duplicate branch.
            Isybau2015.Id.Date.Kenn.Kollektiv? kollektiv = Datenkollektive.Kennungen.Kollektiv.FirstOrDefault(x => x.Kennung == name);
            if (kollektiv == null)
            {
                kollektiv = new Isybau2015.Id.Date.Kenn.Kollektiv(Datenkollektive.Kennungen);
                Datenkollektive.Kennungen.Kollektiv.Add(kollektiv);
                kollektiv.Kennung = name;
                // Kollektivart 1 goes together with a Stammdaten choice element of Stammdatentyp
                // 1.
                kollektiv.Kollektivart = 1; //Stammdaten
                Stammdaten? s = new Stammdaten(kollektiv);
                kollektiv.Auswahlelement = s;
                s.Stammdatentyp = 1;
            }
            else
                throw new IsybauDuplicatedObjectException("Stamm " + name + " already exists!", null);

            // This is reached only for a new name, after the Kollektiv entry is registered. The
            // collective shares that entry's Kennung.
            Stammdatenkollektiv pipe = new Stammdatenkollektiv(Datenkollektive);
            Datenkollektive.Stammdatenkollektiv.Add(pipe);
            pipe.Kennung = name;
            
            return pipe;
        }
      
        public Zustandsdatenkollektiv AddStatusData(string name)
        {
            if (Datenkollektive == null)
                Datenkollektive = new Datenkollektive(this);

            if (Datenkollektive.Kennungen == null)
                Datenkollektive.Kennungen = new Isybau2015.Id.Date.Kennungen(Datenkollektive);

            // Unlike AddMainData, an existing Kollektiv with this name is kept as it is, and below
            // a further Zustandsdatenkollektiv with the same Kennung is still appended.
            Isybau2015.Id.Date.Kenn.Kollektiv kollektiv = Datenkollektive.Kennungen.Kollektiv.FirstOrDefault(x => x.Kennung == name);
            if (kollektiv == null)
            {
                kollektiv = new Isybau2015.Id.Date.Kenn.Kollektiv(Datenkollektive.Kennungen);
                Datenkollektive.Kennungen.Kollektiv.Add(kollektiv);
                kollektiv.Kennung = name;
                // Kollektivart 2 goes together with a Zustandsdaten choice element that has
                // Inspektion set.
                kollektiv.Kollektivart = 2; //Zustandsdaten
                Zustandsdaten s = new Zustandsdaten(kollektiv);
                kollektiv.Auswahlelement = s;
                s.Inspektion = true;
            }

            Zustandsdatenkollektiv insp = new Zustandsdatenkollektiv(Datenkollektive);
            Datenkollektive.Zustandsdatenkollektiv.Add(insp);
            insp.Kennung = name;

            return insp;
        }

        #region IsybauElements

        public DateTime Version
        {
            get
            {
                return __Version;
            }
            set
            {
                // The value, its year-month text (four-digit year, hyphen, two-digit month) and
                // the IsSet flag are always updated together.
                __Version = value;
                VersionFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.YearMonth);
                VersionIsSet = true;
            }
        }
        public string VersionFormatted { get; private set; }
        public Owners Owners { get; private set; }
        public OrdersPositionsManager OrdersPositions { get; private set; }

        #endregion

        #region XML

        /// <summary>
        /// These are element names for XML access; AbsolutePath expands to "/ns:Identifikation"
        /// using GlobalData's namespace prefix.
        /// </summary>
        public static string VersionPath { get { return "Version"; } }
        //----------------------------------------
        public static string AbsolutePath { get { return "/" + GlobalData.XMLNamespace + ":Identifikation"; } }
        public static string RelativePath { get { return "Identifikation"; } }

        #endregion
    }
}
