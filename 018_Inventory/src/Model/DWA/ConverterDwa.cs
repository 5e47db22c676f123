/*
 * Builds an Identifikation from a loaded DWA XmlDocument. It creates default admin data, one
 * master-data collective "STA01" and one status-data collective "ZUS01", and checks that the root
 * is DATA with an HG child. It then passes every HG element to PipeDwaLoader and every KG element
 * to ShaftDwaLoader, with a shared LoaderData and FilmManager. After loading,
 * ZustandDuplicateManager runs, films are generated, and InsertRequiredFiledsFor_IBE fills fixed
 * values last, over every object created before it.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using MyLog;


using Isybau2015;

namespace Inventory.Model.DWA
{
    public class ConverterDwa
    {
        /// <summary>
        /// This static field is shared by all calls, and FromDwa sets it to empty before using it
        /// as the prefix.
        /// </summary>
        private static string ns = "ns";
        public static Identifikation FromDwa(XmlDocument doc)
        {
            // RemoveAll clears every attribute of the root element, including namespace
            // declarations written as attributes. The element keeps the NamespaceURI it was parsed
            // with, and that URI is read below.
            doc.DocumentElement.Attributes?.RemoveAll();
            //kuriamas default failas IBE.
            MyTraceSource.Information("Dwa to isybau convert start.");
            // The two collectives created here reach the loaders only through LoaderData. They
            // already exist even if the format check below then throws.
            Identifikation destId = new Identifikation();
            destId.AddDefaultAdminData();
            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv stam =  destId.AddMainData("STA01");
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv zus  = destId.AddStatusData("ZUS01");
            FilmManager filmManager = new FilmManager();

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            ns = "";

            // The manager maps the empty prefix to the root's namespace URI and is passed to every
            // loader for its own selections.
            xmlns.AddNamespace(ns, doc.DocumentElement.NamespaceURI);

            if (doc.DocumentElement == null)
            {
                MyTraceSource.Error("Loaded file has invalid xml!");
                throw new XmlException("Loaded file is has invalid xml!");
            }
            //Patikrinimas ke failas yra tinkamas dwa.
            if (doc.DocumentElement.Name != "DATA" || doc.DocumentElement["HG"] == null)
            {
                MyTraceSource.Error("Selected DWA file is in invalid format!");
                throw new DwaFormatException("Invalid DWA file!", null);
            }

            LoaderData data = new LoaderData(stam, zus);
            //surenkami duomenys
            XmlNodeList nodeList = doc.DocumentElement.SelectNodes("HG", xmlns);


            // Pipes (HG) are loaded before shafts (KG). Only the pipe loader receives filmManager,
            // so only it can register film names.
            foreach (XmlNode node in nodeList)
            {
                 PipeDwaLoader.LoadPipe(node, xmlns, data, filmManager);
            }

            XmlNodeList list = doc.DocumentElement.SelectNodes("KG", xmlns);
            foreach (XmlNode node in list)
            {
                ShaftDwaLoader.LoadShaft(node, xmlns, data);
            }

            // Duplicate processing runs once over the whole tree, after both loops and before
            // films are grouped.
            ZustandDuplicateManager.Process(destId);

            // Films are generated before the default filling below. The Film flags set there on
            // Zustandsdaten entries are not touched by InsertRequiredFiledsFor_IBE.
            filmManager.GenerateFilms(destId);

            nodeList = doc.DocumentElement.SelectNodes("KG", xmlns);
            foreach (XmlNode node in nodeList)
            {
            }

            // Defaults are applied last, so they also reach objects added by the duplicate and
            // film steps.
            InsertRequiredFiledsFor_IBE(destId);

            return destId;
        }

        /// <summary>
        /// Replaces id.Admindaten with a new object, dropping whatever AddDefaultAdminData set, and
        /// fills fixed placeholder values. The rest only fills gaps or overwrites fields on the
        /// objects already in the tree.
        /// </summary>
        private static void InsertRequiredFiledsFor_IBE(Identifikation id)
        {
            id.Admindaten = new Isybau2015.Identifikations.Admindaten(id);
            id.Admindaten.Liegenschaft = new Isybau2015.Identifikations.Admindatens.Liegenschaft(id.Admindaten);
            Isybau2015.Identifikations.Admindatens.Liegenschaft liegenschaft = id.Admindaten.Liegenschaft;
            liegenschaft.Liegenschaftsnummer = "123";
            liegenschaft.Liegenschaftsbezeichnung = "123";
            liegenschaft.LiegenschaftsPLZ = "0";
            liegenschaft.Liegenschaftsort = " ";
            liegenschaft.Objektnummer = "123";
            // Liegenschaftsbezeichnung is assigned twice; this second value is the one kept.
            liegenschaft.Liegenschaftsbezeichnung = "TALNORIO";
            id.Admindaten.Verwaltung = new Isybau2015.Isybau2015.Id.Admi.Verwaltung(id.Admindaten);
            Isybau2015.Isybau2015.Id.Admi.Verwaltung verw = id.Admindaten.Verwaltung;
            
            verw.Zustaendigkeit = 4;

            id.Datenkollektive.Datenstatus = 1;
            // The creation date is the local time at conversion, not a value from the DWA file.
            id.Datenkollektive.Erstellungsdatum = DateTime.Now;
            id.Datenkollektive.Kommentar = "ISYBAU 2013";

            foreach (Isybau2015.Isybau2015.Id.Date.Kenn.Kollektiv kennung in id.Datenkollektive.Kennungen.Kollektiv)
            {
                //patikrinamas is kokio tipo yra masyvo kennungai - Stamm or Status
                Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Stammdaten stam = kennung.Auswahlelement as Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Stammdaten;
                // Both casts use as, so each Kennung entry yields at most one non-null target:
                // Stammdaten entries get their four flags cleared, and Zustandsdaten entries get
                // Dichtheit cleared.
                Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten zus = kennung.Auswahlelement as Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten;
                if (stam != null)
                {
                    stam.Bautechnik = false;
                    stam.Geometrie = false;
                    stam.Sanierung = false;
                    stam.Umfeld = false;
                }
                if (zus != null)
                {
                    zus.Dichtheit = false;

                }
            }
            foreach (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv stam in id.Datenkollektive.Stammdatenkollektiv)
            {
                // Every master-data collective gets the same description, whatever the input
                // contained.
                stam.Beschreibung = "Typ K";
                foreach (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen abn in stam.AbwassertechnischeAnlagen)
                {
                    abn.Status = 0;
                    // Blank or whitespace-only values become null so the next line defaults them.
                    // For example, "  " becomes "KM", while "KS" is kept.
                    if (string.IsNullOrEmpty(abn.Entwaesserungsart?.Trim()))
                        abn.Entwaesserungsart= null;
                    abn.Entwaesserungsart = abn.Entwaesserungsart ?? "KM";
                    // Objektart 1 handles Kante edges and 2 handles Knoten nodes. Other values
                    // only get the Lage and Umweltparameter defaults below.
                    switch (abn.Objektart)
                    {
                        case 1:
                            // For Objektart 1, Auswahlelement must be a Kante with a non-null
                            // Profil, because both are dereferenced without a check.
                            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante ktn =
                                abn.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
                            ktn.KantenTyp = 0;
                            ktn.KnotenZulaufTyp = 0;
                            ktn.KnotenAblaufTyp = 0;
                            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil profil = ktn.Profil;
                            profil.SonderprofilVorhanden = false;
                            profil.Profilart = 0;
                            // A Haltung is created only when the edge has no sub-element yet. Its
                            // Rohrlaenge is copied from the edge's Laenge, and an existing
                            // sub-element is left as it was.
                            if (ktn.Auswahlelement == null)
                            {
                                ktn.Auswahlelement = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltung(ktn);
                                Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltung haltung = ktn.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltung;
                                haltung.Rohrlaenge = ktn.Laenge;
                                haltung.Auskleidung = 6;
                            }
                            break;
                        case 2:
                            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten kntn =
                                abn.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
                            kntn.KnotenTyp = 0;
                            // A Schacht is created only when the node has no sub-element, so the
                            // cast below finds a Schacht unless the node already holds another
                            // type. In that case the Aufbau step is skipped.
                            if (kntn.Auswahlelement == null)
                            {
                                kntn.Auswahlelement = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht(kntn);
                                Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht syc = kntn.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht;
                            }
                            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht schcht =
                                kntn.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht;
                            if (schcht != null)
                            {
                                Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht schachtis = schcht;
                                Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau aufb = schcht.Aufbau;
                                // A missing Aufbau gets a default length of 1 and material "B". An
                                // existing Aufbau is kept unchanged.
                                if (aufb == null)
                                {
                                    aufb = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau(schcht);
                                    aufb.LaengeAufbau = 1;
                                    aufb.MaterialAufbau = "B";
                                }
                                // The assignment attaches a newly created Aufbau to the shaft. For
                                // an existing one it reassigns the same object.
                                schachtis.Aufbau = aufb;
                            }
                            break;
                        default:
                            break;
                    }

                    // Lage is created when missing, and Ortsteilname is then overwritten for every
                    // object.
                    if (abn.Lage == null)
                        abn.Lage = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage(abn);

                    abn.Lage.Ortsteilname = "ort";
                    abn.Lage.LageOberflaeche = abn.Lage.LageOberflaeche;

                    // Umweltparameter is created when missing, and Abwasserart is then set to the
                    // same code for every object.
                    if (abn.Umweltparameter == null)
                        abn.Umweltparameter = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Umweltparameter(abn);
                    abn.Umweltparameter.Abwasserart = 9;
                }
            }

            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv zus in id.Datenkollektive.Zustandsdatenkollektiv)
            {
                foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen inspanl in zus.InspizierteAbwassertechnischeAnlagens)
                {
                    if (inspanl.Lage == null)
                        inspanl.Lage = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.Lage(inspanl);

                    // Street and district names are overwritten on every inspected object, even
                    // when the loaders set them.
                    inspanl.Lage.Strassenname = "Strasse";
                    inspanl.Lage.Ortsteilname = "Ort";

                    //supildomi ID laukeliai
                    if (inspanl.OptischeInspektion != null)
                    {
                        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion opt = inspanl.OptischeInspektion;

                        opt.Auftragskennung = 0;
                        // Date and time are set to the current time only when the loader did not
                        // set them, so values from the file are kept.
                        if (!opt.InspektionsdatumIsSet)
                            opt.Inspektionsdatum = DateTime.Now;
                        opt.Inspektionsverfahren = 0;

                        opt.NameUntersucher = "Herr";
                        if (!opt.UhrzeitIsSet)
                            opt.Uhrzeit = DateTime.Now;
                        opt.Wetter = 2;
                        opt.Reinigung = true;
                        opt.Wasserhaltung = 1;
                        // OptischeInspektion.Auswahlelement is tested as either Rohrleitung or
                        // Knoten. Only pipes receive further defaults, and the Knoten branch
                        // changes nothing.
                        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rl =
                            opt.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung;
                        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten knt =
                            opt.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten;

                        if (rl != null)
                        {
                            rl.Rohrleitungstyp = 0;
                            rl.BezugspunktLage = 2;
                            rl.Inspektionsart = 2;
                            rl.ArtVideoreferenz = 2;
                            // RGrunddaten is dereferenced without a check, so every Rohrleitung
                            // must carry it.
                            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten rgrnd = rl.RGrunddaten;
                            rgrnd.KnotenZulaufTyp = 0;
                            rgrnd.KnotenAblaufTyp = 0;
                            rgrnd.HerkunftProfilmasse = 1;
                            rgrnd.Profilart = 0;
                            rgrnd.HerkunftMaterial = 1;
                            rgrnd.ArtAuskleidung = 6;
                            // Kanalart is always "KM" here, independent of the Entwaesserungsart
                            // defaulted on the master data.
                            rgrnd.Kanalart = "KM";
                        }
                        else if (knt != null)
                        {
                        }
                        if (rl != null)
                        {
                            // For each pipe condition, Charakterisierung1 becomes "XP" only when
                            // unset, while Verbindung is always cleared.
                            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand zust in rl.RZustands)
                            {
                                if (!zust.Charakterisierung1IsSet)
                                    zust.Charakterisierung1 = "XP";
                                zust.Verbindung = false;
                            }
                        }
                    }

                }
            }
        }
    }
}
