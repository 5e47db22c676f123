/*
 * Reads and writes a Punkt as XML. Load queries each child element under the "ns" prefix and
 * parses numbers with the invariant culture. Absent or empty elements are skipped, so their
 * properties stay unset. Save writes only properties whose IsSet flag is true, using the formatted
 * text for coordinates and height, so a load followed by a save drops the skipped elements.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens
{
    public class XMLPunkt
    {
        /// <summary>
        /// nsmgr must define the "ns" prefix for the element queries below.
        /// </summary>
        public static Punkt Load(XmlNode node, XmlNamespaceManager nsmgr, Geometriedaten parent)
        {
            Punkt p = new Punkt(parent);

            XmlNode n = node.SelectSingleNode("ns:" + Punkt.RechtswertPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                p.Rechtswert = Isybau2015.GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode("ns:" + Punkt.HochwertPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                p.Hochwert = Isybau2015.GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode("ns:" + Punkt.PunkthoehePath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                p.Punkthoehe = Isybau2015.GlobalData.ParseDouble(n.InnerText);

            // Unlike the numeric fields, an empty element still assigns its text, giving "".
            n = node.SelectSingleNode("ns:" + Punkt.PunktattributAbwasserPath, nsmgr);
            if (n != null)
                p.PunktattributAbwasser = n.InnerText;

            n = node.SelectSingleNode("ns:" + Punkt.LagegenauigkeitsstufePath, nsmgr);
            // The text must be an integer, otherwise parsing throws.
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                p.Lagegenauigkeitsstufe = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Punkt.HoehengenauigkeitsstufePath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                p.Hoehengenauigkeitsstufe = int.Parse(n.InnerText);

            return p;
        }
        /// <summary>
        /// startElement lets a caller write the same content under another element name; null uses
        /// Punkt.RelativePath.
        /// </summary>
        public static void Save(XmlTextWriter writer, Punkt p, string? startElement = null)
        {
            if (startElement == null)
                writer.WriteStartElement(Punkt.RelativePath);
            else
                writer.WriteStartElement(startElement);

            if (p.RechtswertIsSet)
                writer.WriteElementString(Punkt.RechtswertPath, p.RechtswertFormatted);
            if (p.HochwertIsSet)
                writer.WriteElementString(Punkt.HochwertPath, p.HochwertFormatted);
            if (p.PunkthoeheIsSet)
                writer.WriteElementString(Punkt.PunkthoehePath, p.PunkthoeheFormatted);
            if (p.PunktattributAbwasserIsSet)
                writer.WriteElementString(Punkt.PunktattributAbwasserPath, p.PunktattributAbwasser);
            if (p.LagegenauigkeitsstufeIsSet)
                writer.WriteElementString(Punkt.LagegenauigkeitsstufePath, p.Lagegenauigkeitsstufe.ToString());
            if (p.HoehengenauigkeitsstufeIsSet)
                writer.WriteElementString(Punkt.HoehengenauigkeitsstufePath, p.Hoehengenauigkeitsstufe.ToString());

            // This closes the element opened at the top and keeps the writer's nesting balanced
            // for the caller.
            writer.WriteEndElement();
        }
    }
}
