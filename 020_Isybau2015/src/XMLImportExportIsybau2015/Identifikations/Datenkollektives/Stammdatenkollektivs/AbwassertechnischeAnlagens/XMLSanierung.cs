/*
 * Reads and writes a renovation block that holds one integer ArtMassnahme and any number of
 * measures, delegating each measure to XMLMassnahme.
 */
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

public class XMLSanierung
{
    public static Sanierung Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen parent) 
    {
        Sanierung obj = new Sanierung(parent);

        var node1 = node.SelectSingleNode("ns:" + Sanierung.ArtMassnahmePath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.ArtMassnahme = int.Parse(node1.InnerText); }

        // SelectNodes returns every matching child in document order. Each match is loaded with
        // the new Sanierung as its parent and appended to Massnahmes, and with no matches the loop
        // does nothing.
        XmlNodeList nodes = node.SelectNodes("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme.RelativePath, nsmgr);
        foreach (XmlNode node2 in nodes)
        {
            obj.Massnahmes.Add(XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.XMLMassnahme.Load(node2, nsmgr, obj));
        }

        return obj;
    }

    public static void Save(XmlTextWriter writer, Sanierung b)
    {
        writer.WriteStartElement(Sanierung.RelativePath);

        if (b.ArtMassnahmeIsSet) { writer.WriteElementString(Sanierung.ArtMassnahmePath, b.ArtMassnahme.ToString()); }

        // Measures are written in list order after ArtMassnahme, and an empty list yields the
        // element with no measure children.
        foreach (var item in b.Massnahmes)
        {
            XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.XMLMassnahme.Save(writer, item); 
        }

        writer.WriteEndElement();
    }
}
