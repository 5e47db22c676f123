/*
 * Reads and writes the Rohrleitung element of an optical inspection. Load creates the Rohrleitung,
 * fills six scalar fields from child elements, then passes the new object as parent to the
 * RGrunddaten, RZustand and Bewertung readers. Save writes the same fields and children in a fixed
 * order, each scalar only when its IsSet flag is true. The flow matches the Knoten counterpart.
 * Here the Bewertung element name comes from the type in the Rohr namespace, which is written out
 * in full.
 */
using Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015;
using Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr;
using XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens;
using System;
using System.Xml;

using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions
{
    public class XMLRohrleitung
    {
        public static Rohrleitung Load(XmlNode node, XmlNamespaceManager nsmgr, OptischeInspektion parent)
        {
            Rohrleitung o = new Rohrleitung(parent);

            // The integer fields follow one rule: a missing or empty element leaves the property
            // unset, and non-numeric text throws a FormatException from Int32.Parse.
            XmlNode subNode = node.SelectSingleNode("ns:" + Rohrleitung.RohrleitungstypPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Rohrleitungstyp = Int32.Parse(subNode.InnerText);

            // Inspektionsrichtung is text and is taken without an empty check. An empty element
            // therefore assigns an empty string instead of leaving the property untouched as the
            // numeric fields do.
            subNode = node.SelectSingleNode("ns:" + Rohrleitung.InspektionsrichtungPath, nsmgr); 
            if (subNode != null)
                o.Inspektionsrichtung = subNode.InnerText;

            subNode = node.SelectSingleNode("ns:" + Rohrleitung.BezugspunktLagePath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.BezugspunktLage = Int32.Parse(subNode.InnerText);

            // The length goes through GlobalData.ParseDouble, and Save writes it back through
            // InspektionslaengeFormatted. A change to the number format has to be made on both
            // sides to keep a round trip intact.
            subNode = node.SelectSingleNode("ns:" + Rohrleitung.InspektionslaengePath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Inspektionslaenge = GlobalData.ParseDouble(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + Rohrleitung.InspektionsartPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Inspektionsart = Int32.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + Rohrleitung.ArtVideoreferenzPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.ArtVideoreferenz = int.Parse(subNode.InnerText);


            subNode = node.SelectSingleNode("ns:" + RGrunddaten.RelativePath, nsmgr);
            if (subNode != null)
                o.RGrunddaten = XMLRGrunddaten.Load(subNode, nsmgr, o);

            // As with Knoten, states from every Inspektionsdaten wrapper are collected into one
            // list. Each state gets this Rohrleitung as its parent.
            System.Xml.XmlNodeList nodes = node.SelectNodes("ns:Inspektionsdaten/ns:" + RZustand.RelativePath, nsmgr);
            foreach (System.Xml.XmlNode n in nodes)
                o.RZustands.Add(XMLRZustand.Load(n, nsmgr, o));
            
            // The RelativePath used here belongs to the Bewertung type named in full from the Rohr
            // namespace, and the result is stored in o.Bewertung.
            subNode = node.SelectSingleNode("ns:" + Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.RelativePath, nsmgr);
            if (subNode != null)
                o.Bewertung = XMLBewertung.Load(subNode, nsmgr, o);

            return o;
        }

        public static void Save(XmlTextWriter writer, Rohrleitung o)
        {
            // Each scalar is written as start element, text and end element. This gives the same
            // output as the WriteElementString calls in the Knoten writer, and WriteString escapes
            // characters such as "<" and "&".
            writer.WriteStartElement(Rohrleitung.RelativePath);
            if (o.RohrleitungstypIsSet)
            {
                writer.WriteStartElement(Rohrleitung.RohrleitungstypPath);
                writer.WriteString(o.Rohrleitungstyp.ToString());
                writer.WriteEndElement();
            }

            if (o.InspektionsrichtungIsSet)
            {
                writer.WriteStartElement(Rohrleitung.InspektionsrichtungPath);
                writer.WriteString(o.Inspektionsrichtung);
                writer.WriteEndElement();
            }

            if (o.BezugspunktLageIsSet)
            {
                writer.WriteStartElement(Rohrleitung.BezugspunktLagePath);
                writer.WriteString(o.BezugspunktLage.ToString());
                writer.WriteEndElement();
            }


            if (o.InspektionslaengeIsSet)
            {
                writer.WriteStartElement(Rohrleitung.InspektionslaengePath);
                // Trim strips any leading or trailing spaces from the formatted length, so the
                // element text holds only the number.
                writer.WriteString(o.InspektionslaengeFormatted.Trim());
                writer.WriteEndElement();
            }

            if (o.InspektionsartIsSet)
            {
                writer.WriteStartElement(Rohrleitung.InspektionsartPath);
                writer.WriteString(o.Inspektionsart.ToString());
                writer.WriteEndElement();
            }


            if (o.ArtVideoreferenzIsSet)
            {
                writer.WriteStartElement(Rohrleitung.ArtVideoreferenzPath);
                writer.WriteString(o.ArtVideoreferenz.ToString());
                writer.WriteEndElement();
            }

            if (o.RGrunddaten != null)
                XMLRGrunddaten.Save(writer, o.RGrunddaten);

            // The wrapper is always written, so a pipe without states still produces an empty
            // Inspektionsdaten element.
            writer.WriteStartElement("Inspektionsdaten");
            foreach (RZustand d in o.RZustands)
                XMLRZustand.Save(writer, d);
            writer.WriteEndElement();


            // Bewertung is written after the states; a null Bewertung writes nothing.
            if (o.Bewertung != null)
                XMLBewertung.Save(writer, o.Bewertung);
            writer.WriteEndElement();
        }
    }
}
