/*
 * Entry point for one identification document. Load reads the version, administrative data and
 * data collections from the root node. Save writes them back under a root element in a fixed
 * namespace.
 */
using Isybau2015;
using Isybau2015.Identifikations;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations;

public class XMLIdentifikation
{
    public static Identifikation Load(XmlNode node, XmlNamespaceManager nsmgr)
    {
        Identifikation id = new();
        // The version is parsed with the year-month format. Missing or empty text leaves it unset.
        XmlNode nod = node.SelectSingleNode("ns:" + Identifikation.VersionPath, nsmgr);
        if (nod != null)
            if (!string.IsNullOrEmpty(nod.InnerText))
                id.Version = GlobalData.ParseDateTime(nod.InnerText, IsybauDateTimeFormat.YearMonth); 

        nod = node.SelectSingleNode("ns:" + Admindaten.RelativePath, nsmgr);
        if (nod != null)
            id.Admindaten = XMLAdmindaten.Load(nod, nsmgr,id);

        nod = node.SelectSingleNode("ns:" + Datenkollektive.RelativePath, nsmgr);
        if (nod != null)
            id.Datenkollektive = XMLDatenkollektive.Load(nod, nsmgr,id);
        return id;
    }

    public static void Save(XmlTextWriter writer, Identifikation id)
    {
        string url = "http://www.ofd-hannover.la/Identifikation";
        // The namespace is passed to WriteStartElement and also written as an explicit xmlns
        // attribute. This makes it the default namespace for the unprefixed child elements written
        // below.
        writer.WriteStartElement(Identifikation.RelativePath, url);
        writer.WriteAttributeString("xmlns", url);

        // A version element is always written. When no version is set, a fixed default string is
        // used.
        string vers = id.VersionIsSet ? id.VersionFormatted : "2006-10";
        writer.WriteElementString(Identifikation.VersionPath,vers);

        if (id.Admindaten != null)
            XMLAdmindaten.Save(writer, id.Admindaten);
        if (id.Datenkollektive != null)
            XMLDatenkollektive.Save(writer, id.Datenkollektive);
        writer.WriteEndElement();
    }
    
}
