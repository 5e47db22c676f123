/*
 * Moves the Auftrag section of a Stammdatenkollektiv between XML and an Auftrag object: several
 * text fields, two integer fields and one date. Load reads each child by name, parses
 * Auftragskennung and Auftragsart as integers, and parses Auftragsdatum through GlobalData with
 * the date-only format. Save writes back only fields whose IsSet flag is true. It formats the date
 * through GlobalData with that same format value.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs
{
    public class XMLAuftrag
    {
        /// <summary>
        /// This loader has no catch, unlike the facility loader. An exception from any parse goes
        /// straight to the caller without a log entry.
        /// </summary>
        public static Auftrag Load(XmlNode node, XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv parent)
        {
            var a = new Auftrag(parent);
            XmlNode n = node.SelectSingleNode("ns:" + Auftrag.AuftragsbezeichnungPath, nsmgr);
            if (n != null) a.Auftragsbezeichnung = n.InnerText;
            n = node.SelectSingleNode("ns:" + Auftrag.AuftragsnummerPath, nsmgr);
            if (n != null) a.Auftragsnummer = n.InnerText;
            n = node.SelectSingleNode("ns:" + Auftrag.AuftragskennungPath, nsmgr);
            // Empty integer or date elements are skipped, so the field stays unset. Non-empty text
            // that is not a number makes int.Parse throw.
            if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) a.Auftragskennung = int.Parse(n.InnerText);
            n = node.SelectSingleNode("ns:" + Auftrag.AuftragsdatumPath, nsmgr);
            if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) a.Auftragsdatum = GlobalData.ParseDateTime(n.InnerText, IsybauDateTimeFormat.Date);
            n = node.SelectSingleNode("ns:" + Auftrag.AuftragsartPath, nsmgr);
            if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) a.Auftragsart = int.Parse(n.InnerText);
            n = node.SelectSingleNode("ns:" + Auftrag.AuftragnehmerPath, nsmgr);
            if (n != null) a.Auftragnehmer = n.InnerText;
            n = node.SelectSingleNode("ns:" + Auftrag.BauueberwachungPath, nsmgr);
            if (n != null) a.Bauueberwachung = n.InnerText;
            n = node.SelectSingleNode("ns:" + Auftrag.QualitaetsueberwachungPath, nsmgr);
            if (n != null) a.Qualitaetsueberwachung = n.InnerText;
            n = node.SelectSingleNode("ns:" + Auftrag.ObjektbetreuungPath, nsmgr);
            if (n != null) a.Objektbetreuung = n.InnerText;
            return a;
        }

        public static void Save(XmlTextWriter writer, Auftrag b)
        {
            writer.WriteStartElement(Auftrag.RelativePath);
            if (b.AuftragsbezeichnungIsSet) writer.WriteElementString(Auftrag.AuftragsbezeichnungPath, b.Auftragsbezeichnung);
            if (b.AuftragsnummerIsSet) writer.WriteElementString(Auftrag.AuftragsnummerPath, b.Auftragsnummer);
            if (b.AuftragskennungIsSet) writer.WriteElementString(Auftrag.AuftragskennungPath, b.Auftragskennung.ToString());
            // Writing with IsybauDateTimeFormat.Date matches the format value that Load passes to
            // GlobalData.ParseDateTime.
            if (b.AuftragsdatumIsSet) writer.WriteElementString(Auftrag.AuftragsdatumPath, GlobalData.ToString(b.Auftragsdatum, IsybauDateTimeFormat.Date));
            if (b.AuftragsartIsSet) writer.WriteElementString(Auftrag.AuftragsartPath, b.Auftragsart.ToString());
            if (b.AuftragnehmerIsSet) writer.WriteElementString(Auftrag.AuftragnehmerPath, b.Auftragnehmer);
            if (b.BauueberwachungIsSet) writer.WriteElementString(Auftrag.BauueberwachungPath, b.Bauueberwachung);
            if (b.QualitaetsueberwachungIsSet) writer.WriteElementString(Auftrag.QualitaetsueberwachungPath, b.Qualitaetsueberwachung);
            if (b.ObjektbetreuungIsSet) writer.WriteElementString(Auftrag.ObjektbetreuungPath, b.Objektbetreuung);
            writer.WriteEndElement();
        }
    }
}
