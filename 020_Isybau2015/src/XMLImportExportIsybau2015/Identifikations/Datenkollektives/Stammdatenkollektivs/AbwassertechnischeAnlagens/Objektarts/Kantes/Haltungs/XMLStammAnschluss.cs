/*
 * Maps the connection record of a Haltung between XML and a StammAnschluss object with six
 * optional fields. Load looks up each field element on its own by its Path constant under the "ns"
 * prefix, parsing KantenTyp as an integer and Entfernung through GlobalData.ParseDouble. Save
 * writes, in a fixed order, only the fields whose IsSet flag is true.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs;
using Isybau2015;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs
{
    public class XMLStammAnschluss
    {
        public static StammAnschluss Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltung parent)
        {
            StammAnschluss res = new StammAnschluss(parent);

            System.Xml.XmlNode tempNode;
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.ObjektbezeichnungPath, nsmgr);
            // Text fields are assigned whenever the element exists, so an empty element yields an
            // empty string rather than an unset field.
            if (tempNode != null)
                res.Objektbezeichnung = (tempNode.InnerText);
            tempNode = node.SelectSingleNode("ns:" + StammAnschluss.KantenTypPath, nsmgr);
            // Numeric fields instead skip empty text; non-numeric KantenTyp text makes int.Parse
            // throw.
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
            // The element is written even when no field is set, giving an empty StammAnschluss
            // element.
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
            // Closes the element opened above, which keeps the writer balanced for the caller's
            // enclosing elements.
            writer.WriteEndElement();
        }
    }
}
