/*
 * Converts KGrunddaten between XML and objects attached to a Knoten parent, in the same pattern as
 * the other mappers. Load reads "ns:"-prefixed children, and Save writes only the fields whose
 * IsSet flag is true.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens
{
    public class XMLKGrunddaten
    {
        public static KGrunddaten Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten parent)
        {
            KGrunddaten info = new KGrunddaten(parent);
            var child = node.SelectSingleNode("ns:" + KGrunddaten.InnenschutzPath, nsmgr);
            if (child != null)
                info.Innenschutz = child.InnerText;

            // The nested check keeps empty text away from int.Parse, which would throw on it;
            // non-numeric text such as "x" still throws FormatException.
            child = node.SelectSingleNode("ns:" + KGrunddaten.ArtAuskleidungPath, nsmgr);
            if (child != null)
                if (!string.IsNullOrEmpty(child.InnerText))
                    info.ArtAuskleidung = int.Parse(child.InnerText);

            return info;
        }

        public static void Save(XmlTextWriter writer, KGrunddaten grunddaten)
        {
            // When neither flag is set, this still yields an empty element.
            writer.WriteStartElement(KGrunddaten.RelativePath);
            if (grunddaten.InnenschutzIsSet)
                writer.WriteElementString(KGrunddaten.InnenschutzPath, grunddaten.Innenschutz);
            if (grunddaten.ArtAuskleidungIsSet)
                writer.WriteElementString(KGrunddaten.ArtAuskleidungPath, grunddaten.ArtAuskleidung.ToString());
            writer.WriteEndElement();
        }
    }
}
