/*
 * Reads and writes the XML element of one Knoten. Load creates the Knoten first and passes it as
 * parent to the KGrunddaten, KZustand and Bewertung readers, so the children are linked to it
 * before Load returns it. Save writes the same values back in a fixed order and hands each child
 * to its own XML class. Load looks up children under the prefix "ns", while Save writes bare local
 * names.
 */
using Isybau2015;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens;
using System;
using System.Xml;

using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions
{
    public class XMLKnoten
    {
        public static Knoten Load(XmlNode node, XmlNamespaceManager nsmgr, OptischeInspektion parent)
        {
            Knoten o = new Knoten(parent);
            // Every lookup uses the prefix "ns", so nsmgr must bind it or the XPath call throws. A
            // missing or empty element leaves the property unset. Non-numeric text makes
            // Int32.Parse throw a FormatException, which aborts the whole load.
            XmlNode subNode = node.SelectSingleNode("ns:" + Knoten.BezugspunktVertikalPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.BezugspunktVertikal = Int32.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + Knoten.BezugspunktHorizontalPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.BezugspunktHorizontal = Int32.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + Knoten.ArtVideoreferenzPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.ArtVideoreferenz = Int32.Parse(subNode.InnerText);


            subNode = node.SelectSingleNode("ns:" + KGrunddaten.RelativePath, nsmgr);
            if (subNode != null)
                o.KGrunddaten = XMLKGrunddaten.Load(subNode, nsmgr, o);

            // The path reaches through every Inspektionsdaten wrapper, so states from several
            // wrappers are merged into one list in document order. Save later writes them all
            // under a single wrapper.
            System.Xml.XmlNodeList nodes = node.SelectNodes("ns:Inspektionsdaten/ns:" + KZustand.RelativePath, nsmgr);
            foreach (System.Xml.XmlNode n in nodes)
                o.KZustands.Add(XMLKZustand.Load(n, nsmgr, o));
            
            subNode = node.SelectSingleNode("ns:" + Bewertung.RelativePath, nsmgr);
            if (subNode != null)
                o.Bewertung = XMLBewertung.Load(subNode, nsmgr, o);

            return o;
        }

        public static void Save(XmlTextWriter writer, Knoten o)
        {
            // Load finds children by name, not by position, so the order written here only shapes
            // the output. Each scalar is written only when its IsSet flag is true.
            writer.WriteStartElement(Knoten.RelativePath);
            if (o.BezugspunktVertikalIsSet)
                writer.WriteElementString(Knoten.BezugspunktVertikalPath, o.BezugspunktVertikal.ToString());

            if (o.BezugspunktHorizontalIsSet)
                writer.WriteElementString(Knoten.BezugspunktHorizontalPath, o.BezugspunktHorizontal.ToString());

            if (o.ArtVideoreferenzIsSet)
                writer.WriteElementString(Knoten.ArtVideoreferenzPath, o.ArtVideoreferenz.ToString());

            if (o.KGrunddaten != null)
                XMLKGrunddaten.Save(writer, o.KGrunddaten);

            // The Inspektionsdaten wrapper is written even when KZustands is empty. Loading that
            // empty wrapper gives back an empty list.
            writer.WriteStartElement("Inspektionsdaten");
            foreach (KZustand d in o.KZustands)
                XMLKZustand.Save(writer, d);
            writer.WriteEndElement();


            if (o.Bewertung != null)
                XMLBewertung.Save(writer, o.Bewertung);
            // Closes the Knoten element opened at the start; each child writer is expected to
            // close its own elements so this end tag matches.
            writer.WriteEndElement();
        }
    }
}
