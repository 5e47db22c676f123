/*
 * Converts one edge between an XML element and a Kante object. Load looks up the optional Start,
 * Ende and Mitte child elements under the "ns" prefix, which nsmgr must map, and builds each point
 * through XMLPunkt. Save writes the edge element and emits only the points that are not null,
 * under those same three element names.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens
{
    public class XMLKante
    {
        public static Kante Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedaten parent)
        {
            // The Kante is tied to the Geometriedaten passed in as parent, and the points below
            // also receive that Geometriedaten rather than the new Kante.
            Kante res = new Kante(parent);

            System.Xml.XmlNode tempNode;
            // Each child is optional: a missing Start, Ende or Mitte element leaves that point
            // unset instead of failing the load.
            tempNode = node.SelectSingleNode("ns:Start", nsmgr);
            if (tempNode != null)
                res.Start = (global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Load(tempNode, nsmgr, parent));
            tempNode = node.SelectSingleNode("ns:Ende", nsmgr);
            if (tempNode != null)
                res.Ende = (global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Load(tempNode, nsmgr, parent));
            tempNode = node.SelectSingleNode("ns:Mitte", nsmgr);
            if (tempNode != null)
                res.Mitte = (global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Load(tempNode, nsmgr, parent));

            return res;

        }

        public static void Save(System.Xml.XmlTextWriter writer, Kante p)
        {
            // The outer element name comes from Kante.RelativePath, while the point names are
            // fixed strings that match what Load searches for.
            writer.WriteStartElement(Kante.RelativePath);
            if (p.Start != null)
                global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Save(writer, p.Start, "Start");
            if (p.Ende != null)
                global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Save(writer, p.Ende, "Ende");
            if (p.Mitte != null)
                global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Save(writer, p.Mitte, "Mitte");
            writer.WriteEndElement();
        }
    }
}
