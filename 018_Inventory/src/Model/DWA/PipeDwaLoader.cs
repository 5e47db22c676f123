/*
 * Reads one HG XML element and turns it into an AbwassertechnischeAnlagen object with its edge,
 * location and profile, which goes into the master data. When the matching child elements are
 * present, it also builds an optical inspection with its damage entries in the condition data, and
 * a polyline geometry. LoadPipe drives the whole path and fills the edge first, because
 * LoadPipeDamages copies the edge's nodes, profile and material into the inspection's base data,
 * and LoadGeometry casts the asset's selection element back to that edge. Damage entries come from
 * LoadPipeSingleDamage, and points come from GetPointData, which reports bad points instead of
 * throwing. The only shared state is the namespace string used for every element lookup.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddatens;
using Isybau2015.ReferenceTables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using G = Isybau2015.ReferenceTables.G;
using Lage = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;

namespace Inventory.Model.DWA
{
    /// <summary>
    /// Stateless static loader: every method works only on the nodes and model objects passed in,
    /// so calls for different pipes do not affect each other.
    /// </summary>
    class PipeDwaLoader
    {
        /// <summary>
        /// Passed as the namespace to every XmlNode indexer lookup, so only child elements with no
        /// namespace URI match; the nsmgr arguments play no part in those lookups.
        /// </summary>
        private static string ns = "";

        /// <summary>
        /// Adds the asset to data.Stam before the inspection is read, so a parse exception from the
        /// HI or GO part leaves the asset registered but no inspection added to data.Zus.
        /// </summary>
        public static void LoadPipe(XmlNode hgElement, XmlNamespaceManager nsmgr, LoaderData data, FilmManager filmMgr)
        {
            var a = new AbwassertechnischeAnlagen(data.Stam);
            var iab = new InspizierteAbwassertechnischeAnlagen(data.Zus);

            var xml = hgElement["HG001", ns];
            if (xml != null)
                a.Objektbezeichnung = xml.InnerText;

            // Set together with a Kante as the selection element; LoadGeometry relies on that
            // element being a Kante when it casts it.
            a.Objektart = 1;

            var kante = new Kante(a);
            a.Auswahlelement = kante;

            // The two node references are required together: HG003 without HG004 aborts the load,
            // while HG004 alone is ignored and both nodes stay unset.
            xml = hgElement["HG003", ns];
            if (xml != null)
            {
                kante.KnotenZulauf = xml.InnerText;
                xml = hgElement["HG004", ns];
                if (xml == null)
                    throw new InvalidOperationException("Shaft from exists, but shaft to doesn't");
                kante.KnotenAblauf = xml.InnerText;

            }


            var l = new Lage(a);
            a.Lage = l;
            xml = hgElement["HG101", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                l.Strassenschluessel = Int32.Parse(xml.InnerText);

            xml = hgElement["HG102", ns];
            if (xml != null)
                l.Strassenname = xml.InnerText;

            xml = hgElement["HG103", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                l.Ortsteilschluessel = Int32.Parse(xml.InnerText);

            xml = hgElement["HG104", ns];
            if (xml != null)
                l.Ortsteilname = xml.InnerText;


            // Built from two parts. HG301 counts only when its trimmed text is exactly one
            // character, and HG302 is appended after it. For example, "K" and "S" give "KS". HG301
            // "XY" with HG302 "S" gives "S", because concatenating onto null acts like an empty
            // string. If both are missing, the value stays null.
            string ea = null;
            xml = hgElement["HG301", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
            {
                if (xml.InnerText.Trim().Length == 1) // from ISY2 files
                    ea = xml.InnerText.Trim();
            }

            xml = hgElement["HG302", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
            {
                ea += xml.InnerText.Trim();
            }

            a.Entwaesserungsart = ea;

            xml = hgElement["HG304", ns];
            if (xml != null)
                kante.Material = xml.InnerText;

            xml = hgElement["HG310", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                kante.Laenge = GlobalData.ParseDouble(xml.InnerText);

            // Width and height fall back to 200 each when their element is missing or empty, so
            // the profile always gets concrete dimensions that the inspection base data later
            // copies.
            int width = 200;
            xml = hgElement["HG306", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                width = Int32.Parse(xml.InnerText);
            int height = 200;
            xml = hgElement["HG307", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                height = Int32.Parse(xml.InnerText);
            var p = new Profil(kante);
            kante.Profil = p;
            p.Profilbreite = width;
            p.Profilhoehe = height;

            xml = hgElement["HG404", ns];
            if (xml != null)
            {
                // Matched by exact, case-sensitive comparison of the trimmed text against the
                // values of the G106 reference table. The key of the first match is parsed as the
                // surface position; if nothing matches, the position is left unset.
                string oberfl = xml.InnerText.Trim();
                if (!string.IsNullOrEmpty(oberfl))
                {
                    foreach (var item in G.G106.Instance.Values)
                    {
                        if (item.Value == oberfl)
                        {
                            a.Lage.LageOberflaeche = int.Parse(item.Key);
                            break;
                        }
                    }
                }
            }


            xml = hgElement["HG999", ns];
            if (xml != null)
                a.Kommentar = xml.InnerText;

            data.Stam.AbwassertechnischeAnlagen.Add(a);

            xml = hgElement["HI", ns];
            if (xml != null)
            {
                iab.Objektbezeichnung = a.Objektbezeichnung;
                // The inspection takes the asset's designation, so the condition record and the
                // master record share the same identifier.
                iab.Anlagentyp = 1;

                // The inspection is added to data.Zus only after all its damage entries have
                // loaded without an exception.
                if (LoadPipeDamages(xml, nsmgr, filmMgr, iab, kante))
                    data.Zus.InspizierteAbwassertechnischeAnlagens.Add(iab);
            }

            xml = hgElement["GO", ns];
            if (xml != null)
                LoadGeometry(xml, nsmgr, a);
        }

        /// <summary>
        /// Builds the optical inspection, its pipe record and base data for one HI element, then
        /// loads every HZ damage. The pipe record's inspection length is set to the largest damage
        /// station found.
        /// </summary>
        private static bool LoadPipeDamages(XmlNode hiElement, XmlNamespaceManager nsmgr,
            FilmManager filmMgr,
            InspizierteAbwassertechnischeAnlagen iab, Kante kante)
        {
            var o = new OptischeInspektion(iab);
            iab.OptischeInspektion = o;
            var xml = hiElement["HI104", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                o.Inspektionsdatum = GlobalData.ParseDateTime(xml.InnerText, IsybauDateTimeFormat.Date);

            xml = hiElement["HI105", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                o.Uhrzeit = GlobalData.ParseDateTime(xml.InnerText, IsybauDateTimeFormat.Time);

            string mediaUri = null;
            xml = hiElement["HI116", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
            {
                mediaUri = xml.InnerText;
                // The media reference is registered with the film manager against this inspection
                // object, not against the asset.
                filmMgr.AddStatus(mediaUri, iab);
            }

            var r = new Rohrleitung(o);
            o.SetAuswahlelement(r);

            // Defaults to "O". Text "I" also gives "O" and "G" gives "U", while any other code, or
            // text that is only whitespace, keeps the default.
            r.Inspektionsrichtung = "O";
            xml = hiElement["HI101", ns];
            if (!string.IsNullOrEmpty(xml?.InnerText))
            {
                string value = xml.InnerText.Trim();
                if (!string.IsNullOrEmpty(value))
                {
                    switch (value)
                    {
                        case "I": r.Inspektionsrichtung = "O"; break;
                        case "G": r.Inspektionsrichtung = "U"; break;
                    }
                }
            }

            var rg = new RGrunddaten(r);
            r.RGrunddaten = rg;
            // These copies need LoadPipe to have filled the edge first. Profil is always assigned
            // there, so reading its dimensions cannot hit a null profile.
            rg.KnotenZulauf = kante.KnotenZulauf;
            rg.KnotenAblauf = kante.KnotenAblauf;
            rg.Profilbreite = kante.Profil.Profilbreite;
            rg.Profilhoehe = kante.Profil.Profilhoehe;
            rg.Material = kante.Material;

            xml = hiElement["HI999", ns];
            if (xml != null)
            {
                rg.Anschlussdaten = new Anschlussdaten(rg);
                rg.Anschlussdaten.Kommentar = xml.InnerText;
            }

            // SelectNodes is called without the namespace manager, so it matches only unprefixed
            // HZ children that are not in a namespace.
            var nodes = hiElement.SelectNodes("HZ");
            // Starting at 0 means no HZ nodes give an inspection length of 0, and negative
            // stations never lower it. Stations 0.0, 12.5 and 7.3 give 12.5.
            double mx = 0.0;
            foreach (XmlNode single in nodes)
            {
                var d = LoadPipeSingleDamage(single, nsmgr, r);
                if (mx < d.Station)
                    mx = d.Station;
            }

            r.Inspektionslaenge = mx;

            return true;
        }

        private static RZustand LoadPipeSingleDamage(XmlNode hzNode, XmlNamespaceManager nsmgr, Rohrleitung rh)
        {
            // The entry is added to the pipe's list before any field is parsed, so if a later
            // parse throws, a partly filled entry stays in the list.
            var d = new RZustand(rh);
            rh.RZustands.Add(d);

            AuswahlElementQuantifizierung aq1 = AuswahlElementQuantifizierung.QuantifizierungText, aq2 = AuswahlElementQuantifizierung.QuantifizierungText;
            AuswahlElementTimeCode ati = 0;

            XmlElement xml = hzNode["HZ001", ns];
            if (xml != null)
                d.Station = GlobalData.ParseDouble(xml.InnerText);

            xml = hzNode["HZ002", ns];
            if (xml != null) d.InspektionsKode = xml.InnerText;

            xml = hzNode["HZ003", ns];
            // Text that parses as an invariant-culture number is stored as a double and marked
            // numeric; any other text is stored as-is and marked as text. For example, "25"
            // becomes 25.0 (numeric), while "1,5" fails NumberStyles.Float and stays the text
            // "1,5". The quantification is set only when the element has non-blank content.
            if (xml != null && xml.InnerText.Trim() != "")
            {
                double value;
                if (double.TryParse(xml.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    d.Auswahlelement1Numerisch = value;
                    aq1 = AuswahlElementQuantifizierung.QuantifizierungNumerisch;
                }
                else
                    d.Auswahlelement1Numerisch = xml.InnerText;
                d.SetAuswahlelement1(aq1);
            }

            xml = hzNode["HZ004", ns];
            if (xml != null && xml.InnerText.Trim() != "")
            {
                double value;
                if (double.TryParse(xml.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    d.Auswahlelement2Numerisch = value;
                    aq2 = AuswahlElementQuantifizierung.QuantifizierungNumerisch;
                }
                else
                    d.Auswahlelement2Numerisch = xml.InnerText;
                d.SetAuswahlelement2(aq2);
            }

            xml = hzNode["HZ005", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                d.Streckenschaden = xml.InnerText.Trim();

            xml = hzNode["HZ006", ns];
            // int.Parse throws on non-integer text, such as a decimal value, which aborts this
            // damage and the rest of the inspection.
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                d.PositionVon = int.Parse(xml.InnerText);

            xml = hzNode["HZ007", ns];
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
                d.PositionBis = int.Parse(xml.InnerText);

            xml = hzNode["HZ008", ns]; // Time code => set Auswahlelement = 0
            if (xml != null && !string.IsNullOrEmpty(xml.InnerText))
            {
                // Colons are removed and the remaining digits are read as one integer, so
                // "01:23:45" becomes "012345" and then 12345, losing the leading zero.
                string sText = xml.InnerText.Trim();
                sText = string.Concat(sText.Split(':'));
                d.AuswahlelementTimecode = int.Parse(sText);
                d.SetAuswahlelement(ati);
            }

            xml = hzNode["HZ009", ns];
            if (xml != null)
                d.Fotodatei = xml.InnerText;

            xml = hzNode["HZ014", ns];
            if (xml != null && !String.IsNullOrEmpty(xml.InnerText))
                d.Charakterisierung1 = xml.InnerText;

            xml = hzNode["HZ015", ns];
            if (xml != null && !String.IsNullOrEmpty(xml.InnerText))
                d.Charakterisierung2 = xml.InnerText;

            xml = hzNode["HZ999", ns];
            if (xml != null)
                d.Kommentar = xml.InnerText;

            return d;
        }

        /// <summary>
        /// Turns the GP points under a GO element into a chain of geometry edges, one for each pair
        /// of consecutive valid points. Any Geometrie and Geometriedaten already present are reused
        /// rather than replaced.
        /// </summary>
        private static void LoadGeometry(XmlNode goNode, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen ab)
        {
            var k = (Kante)ab.Auswahlelement;
            var gm = ab.Geometrie;
            if (gm == null)
            {
                gm = new Geometrie(ab);
                ab.Geometrie = gm;
            }
            var gd = gm.GeometrieDaten;
            if (gd == null)
            {
                gd = new Geometriedaten(gm);
                gm.GeometrieDaten = gd;
            }
            gm.GeoObjektart = 4;

            var nodes = goNode.SelectNodes("GP", nsmgr);

            var points = new List<dynamic>();

            // Get the point list of the geometric route of the damaged line
            foreach (XmlNode gpNode in nodes)
            {
                // Points whose coordinates are missing or cannot be parsed are skipped, so the
                // chain connects the remaining points directly.
                if (!GetPointData(gpNode, nsmgr, out double px, out double py, out double pz, out bool z_exists))
                    continue;

                points.Add(new { X = px, Y = py, Z = pz, ZExists = z_exists });
            }

            dynamic[] vpdm = points.Where(x => x.X != null).ToArray();

            // At least two valid points are needed to form an edge; otherwise no edges are added,
            // but the geometry objects created above remain attached to the asset.
            if (vpdm.Length <= 1)
                return;

            for (int i = 1; i < vpdm.Length; i++)
            {

                // Creates a new Punkt on every call, so two adjacent edges do not share a point
                // object: the end of one edge and the start of the next are separate Punkt
                // instances with equal coordinates.
                Func<dynamic, Punkt> g = (d) => {

                    var pt = new Punkt(gd)
                    {
                        Rechtswert = d.X,
                        Hochwert = d.Y,
                    };
                    if (d.ZExists)
                    {
                        pt.Punkthoehe = d.Z;
                    }
                    return pt;
                };

                dynamic p0 = vpdm[i - 1];
                dynamic p1 = vpdm[i];

                Punkt p = g(p0);
                p.PunktattributAbwasser = "RAP"; // Rohrachsenprofilpunkte
                Punkt p_ = g(p1);
                p_.PunktattributAbwasser = "RAP";
                // Only the very first and very last points of the chain keep "RAP"; every inner
                // point is "LHP". With three points, edge 1 runs RAP→LHP and edge 2 runs LHP→RAP;
                // with two points, the single edge is RAP→RAP.
                if (1 < i)
                    p.PunktattributAbwasser = "LHP"; // Sonstiger Punkt zur Linearisierung des Haltungsverlaufs

                if (i < vpdm.Length - 1)
                    p_.PunktattributAbwasser = "LHP";

                // Fully qualified because the Kante alias at the top refers to the asset's edge
                // type, not to this geometry edge type.
                var seg = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante(gd);
                gd.Kantes.Add(seg);
                seg.Start = p;
                seg.Ende = p_;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when GP003 or GP004 is missing (the null element
        /// throws inside the try) or cannot be parsed. GP007 is optional: when it is empty, zExists
        /// is false and z is 0, so the caller leaves the point's height unset.
        /// </summary>
        private static bool GetPointData(XmlNode gpNode, XmlNamespaceManager nsmgr, out double x, out double y, out double z, out bool zExists)
        {
            // The outputs are preset because they must be assigned even on the failure path; the
            // caller discards them whenever the result is false.
            x = y = z = 0.0;
            zExists = false;

            try
            {
                x = Double.Parse(gpNode["GP003", ns].InnerText, CultureInfo.InvariantCulture);
                y = Double.Parse(gpNode["GP004", ns].InnerText, CultureInfo.InvariantCulture);
                string sz = gpNode["GP007", ns]?.InnerText;
                if (string.IsNullOrEmpty(sz))
                {
                    zExists = false;
                    z = 0;
                }
                else
                {
                    zExists = true;
                    z = Double.Parse(sz, CultureInfo.InvariantCulture);
                }
            }
            catch { return false; }

            return true;
        }
    }
}
