/*
 * Reads and writes one Dokument entry of an AbwassertechnischeAnlagen as an XML element with four
 * plain string children. Load is called once per element matched under a Dokumente wrapper, and
 * Save is called inside that wrapper by the facility writer.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
    public class XMLDokument
    {
        public static Dokument Load(XmlNode node, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen parent)
        {
            var d = new Dokument(parent);
            // Each lookup needs nsmgr to define the prefix ns. A missing child leaves its property
            // as the constructor set it.
            XmlNode n = node.SelectSingleNode("ns:" + Dokument.DokumentnamePath, nsmgr);
            if (n != null) d.Dokumentname = n.InnerText;
            n = node.SelectSingleNode("ns:" + Dokument.DateinamePath, nsmgr);
            if (n != null) d.Dateiname = n.InnerText;
            n = node.SelectSingleNode("ns:" + Dokument.DokumentquellePath, nsmgr);
            if (n != null) d.Dokumentquelle = n.InnerText;
            n = node.SelectSingleNode("ns:" + Dokument.KommentarPath, nsmgr);
            if (n != null) d.Kommentar = n.InnerText;
            return d;
        }

        public static void Save(XmlTextWriter writer, Dokument l)
        {
            writer.WriteStartElement(Dokument.RelativePath);

            if (l.DokumentnameIsSet) writer.WriteElementString(Dokument.DokumentnamePath, l.Dokumentname);
            if (l.DateinameIsSet) writer.WriteElementString(Dokument.DateinamePath, l.Dateiname);
            // Dokumentquelle and Kommentar are compared with the empty string instead of checking
            // an IsSet flag, so an empty value produces no element.
            if (l.Dokumentquelle != "") writer.WriteElementString(Dokument.DokumentquellePath, l.Dokumentquelle);
            if (l.Kommentar != "") writer.WriteElementString(Dokument.KommentarPath, l.Kommentar);

            writer.WriteEndElement();
        }
    }
}
