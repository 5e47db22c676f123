/*
 * Converts a gutter record between XML and a Rinne object that holds a single optional integer,
 * RinnenFunktion.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
    public class XMLRinne
    {
        public static Rinne Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante parent)
        {
            Rinne res = new Rinne(parent);

            System.Xml.XmlNode tempNode;
            tempNode = node.SelectSingleNode("ns:" + Rinne.RinnenFunktionPath, nsmgr);
            // A missing or empty element leaves RinnenFunktion unset; non-numeric text makes
            // int.Parse throw.
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.RinnenFunktion = int.Parse(tempNode.InnerText);

            return res;

        }

        public static void Save(System.Xml.XmlTextWriter writer, Rinne b)
        {
            writer.WriteStartElement(Rinne.RelativePath);
            // Only a set RinnenFunktion is written, so an unset one yields an empty Rinne element,
            // which Load reads back without a value.
            if (b.RinnenFunktionIsSet)
                writer.WriteElementString(Rinne.RinnenFunktionPath, b.RinnenFunktion.ToString());

            writer.WriteEndElement();
        }

    }
}
