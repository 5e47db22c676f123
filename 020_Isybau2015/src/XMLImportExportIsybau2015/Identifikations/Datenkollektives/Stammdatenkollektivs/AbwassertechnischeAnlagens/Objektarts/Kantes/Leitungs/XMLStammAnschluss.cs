/*
 * Maps the connection record of a Leitung between XML and a StammAnschluss object with six
 * optional fields. Each field element is found on its own by its Path constant under the "ns"
 * prefix, with KantenTyp parsed as an integer and Entfernung through GlobalData.ParseDouble. Save
 * emits, in a fixed order, only the fields flagged as set.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs;
using Isybau2015;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs
{
    public class XMLStammAnschluss
    {
        public static StammAnschluss Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitung parent)
        {
            StammAnschluss res = new StammAnschluss(parent);

            System.Xml.XmlNode tempNode;
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.ObjektbezeichnungPath, nsmgr);
            // Presence alone triggers assignment for text fields, so an empty element sets an
            // empty string instead of leaving the field unset.
            if (tempNode != null)
                res.Objektbezeichnung = (tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.KantenTypPath, nsmgr);
            // An empty numeric element is ignored, while non-numeric KantenTyp text makes
            // int.Parse throw and stops the load.
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.KantenTyp = int.Parse(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.EntfernungPath, nsmgr);
            if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                res.Entfernung = GlobalData.ParseDouble(tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.AnschlussartPath, nsmgr);
            if (tempNode != null)
                res.Anschlussart = (tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.FixierungPath, nsmgr);
            if (tempNode != null)
                res.Fixierung = (tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.KommentarPath, nsmgr);
            if (tempNode != null)
                res.Kommentar = (tempNode.InnerText);

            return res;

        }

        public static void Save(System.Xml.XmlTextWriter writer, StammAnschluss b)
        {
            // The StammAnschluss element is opened unconditionally, so a record with no set fields
            // is saved as an empty element.
            writer.WriteStartElement(StammAnschluss.RelativePath);
            if (b.ObjektbezeichnungIsSet)
                writer.WriteElementString(StammAnschluss.ObjektbezeichnungPath, b.Objektbezeichnung);
            if (b.KantenTypIsSet)
                writer.WriteElementString(StammAnschluss.KantenTypPath, b.KantenTyp.ToString());
            if (b.EntfernungIsSet)
                writer.WriteElementString(StammAnschluss.EntfernungPath, b.EntfernungFormatted);
            if (b.AnschlussartIsSet)
                writer.WriteElementString(StammAnschluss.AnschlussartPath, b.Anschlussart);
            if (b.FixierungIsSet)
                writer.WriteElementString(StammAnschluss.FixierungPath, b.Fixierung);
            if (b.KommentarIsSet)
                writer.WriteElementString(StammAnschluss.KommentarPath, b.Kommentar);
            // Ends the element opened at the start of Save, which the caller's surrounding
            // elements rely on.
            writer.WriteEndElement();
        }
    }
}
