/*
 * Reads and writes the Kennungen element of a Datenkollektive. Load creates the Kennungen under
 * its parent and adds one Kollektiv for each matching child element, loading each with the new
 * Kennungen as its parent. Save writes the Kennungen element and serializes every Kollektiv inside
 * it in list order.
 */
using Isybau2015.XMLImportExportIsybau2015.Iden.Date.Kenn;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives
{
    public class XMLKennungen
    {
        public static global::Isybau2015.Isybau2015.Id.Date.Kennungen Load(XmlNode node,XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektive parent)
        {
            var par = new global::Isybau2015.Isybau2015.Id.Date.Kennungen(parent);

            var nodeList = node.SelectNodes("ns:" + global::Isybau2015.Isybau2015.Id.Date.Kenn.Kollektiv.RelativePath, nsmgr);

            foreach (XmlNode n in nodeList)
                par.Kollektiv.Add(XMLKollektiv.Load(n,nsmgr,par));

            return par;
        }

        public static void Save(XmlTextWriter writer, global::Isybau2015.Isybau2015.Id.Date.Kennungen k)
        {
            writer.WriteStartElement(global::Isybau2015.Isybau2015.Id.Date.Kennungen.RelativePath);
            
            foreach(var item in k.Kollektiv)
                XMLKollektiv.Save(writer,item);

            writer.WriteEndElement();
        }
    }
}
