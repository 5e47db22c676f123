/*
 * Maps the administrative data block, with its optional property element and optional
 * administration element, to and from XML. Each part is delegated to its own loader or saver with
 * the new Admindaten as parent, and Save skips any part that is null.
 */
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Admindatens;
using Isybau2015.XMLImportIsybau2015.Identifikations.Admindatens;

namespace XMLImportExportIsybau2015.Identifikations;

public class XMLAdmindaten
{
    public static Admindaten Load(XmlNode node, XmlNamespaceManager nsmgr, Identifikation parent)
    {
        Admindaten ad = new(parent);
        XmlNode nod = node.SelectSingleNode("ns:" + Liegenschaft.RelativePath, nsmgr);
        if (nod != null)
            ad.Liegenschaft = XMLLiegenschaft.Load(nod, nsmgr, ad);

        nod = node.SelectSingleNode("ns:" + Isybau2015.Isybau2015.Id.Admi.Verwaltung.RelativePath, nsmgr);
        if (nod != null)
            ad.Verwaltung = Isybau2015.XMLImportExportIsybau2015.Iden.Admi.XMLVerwaltung.Load(nod, nsmgr,ad);
        return ad;
    }

    public static void Save(XmlTextWriter writer, Admindaten ad)
    {
        // The enclosing element is written even when both parts are null, and the parts appear in
        // the same order Load looks them up.
        writer.WriteStartElement(Admindaten.RelativePath);
        if (ad.Liegenschaft != null)
            Isybau2015.XMLImportIsybau2015.Identifikations.Admindatens.XMLLiegenschaft.Save(writer, ad.Liegenschaft);
        if (ad.Verwaltung != null)
            Isybau2015.XMLImportExportIsybau2015.Iden.Admi.XMLVerwaltung.Save(writer, ad.Verwaltung);
        writer.WriteEndElement();
    }
}
