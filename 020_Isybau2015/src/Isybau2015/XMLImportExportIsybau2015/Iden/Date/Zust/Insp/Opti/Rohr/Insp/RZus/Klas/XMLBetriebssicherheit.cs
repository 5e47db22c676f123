/*
 * Converts the Betriebssicherheit block of a Klassifizierung between XML and its object form. It
 * is one of three sibling blocks that XMLKlassifizierung loads and saves. The block holds five
 * integer fields, each in its own child element. Load sets only the fields whose element is
 * present and non-empty. Save emits only the fields marked as set, inside one element named by
 * Betriebssicherheit.RelativePath.
 */
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
    public class XMLBetriebssicherheit
    {
        /// <summary>
        /// The parent passed in is the Klassifizierung that will own the result. XMLKlassifizierung
        /// passes the object it is still building.
        /// </summary>
        public static Betriebssicherheit Load(XmlNode node, XmlNamespaceManager nsmgr, Klassifizierung parent)
        {
            Betriebssicherheit b = new(parent);

            // For example, a child with text 2 sets SKBvAuto to 2. Text that is not an integer, or
            // that is too large for int, throws from int.Parse and stops the load.
            XmlNode? skbvAutoPathNode = node.SelectSingleNode($"ns:{Betriebssicherheit.SKBvAutoPath}", nsmgr);
            if (skbvAutoPathNode != null && !string.IsNullOrEmpty(skbvAutoPathNode.InnerText))
                b.SKBvAuto = int.Parse(skbvAutoPathNode.InnerText);
            XmlNode? skbvManuPathNode = node.SelectSingleNode($"ns:{Betriebssicherheit.SKBvManuPath}", nsmgr);
            if (skbvManuPathNode != null && !string.IsNullOrEmpty(skbvManuPathNode.InnerText))
                b.SKBvManu = int.Parse(skbvManuPathNode.InnerText);
            XmlNode? szbvAutoPathNode = node.SelectSingleNode($"ns:{Betriebssicherheit.SZBvAutoPath}", nsmgr);
            if (szbvAutoPathNode != null && !string.IsNullOrEmpty(szbvAutoPathNode.InnerText))
                b.SZBvAuto = int.Parse(szbvAutoPathNode.InnerText);
            XmlNode? szbeAutoPathNode = node.SelectSingleNode($"ns:{Betriebssicherheit.SZBeAutoPath}", nsmgr);
            if (szbeAutoPathNode != null && !string.IsNullOrEmpty(szbeAutoPathNode.InnerText))
                b.SZBeAuto = int.Parse(szbeAutoPathNode.InnerText);
            XmlNode? skbeAutoPathNode = node.SelectSingleNode($"ns:{Betriebssicherheit.SKBeAutoPath}", nsmgr);
            if (skbeAutoPathNode != null && !string.IsNullOrEmpty(skbeAutoPathNode.InnerText))
                b.SKBeAuto = int.Parse(skbeAutoPathNode.InnerText);

            return b;
        }

        public static void Save(XmlTextWriter writer, Betriebssicherheit d)
        {
            // The five fields are always written in this order, which can differ from the input
            // order because Load matches elements by name.
            writer.WriteStartElement(Betriebssicherheit.RelativePath);

            if (d.SKBvAutoIsSet)
                writer.WriteElementString(Betriebssicherheit.SKBvAutoPath, d.SKBvAuto.ToString());
            if (d.SKBvManuIsSet)
                writer.WriteElementString(Betriebssicherheit.SKBvManuPath, d.SKBvManu.ToString());
            if (d.SZBvAutoIsSet)
                writer.WriteElementString(Betriebssicherheit.SZBvAutoPath, d.SZBvAuto.ToString());
            if (d.SZBeAutoIsSet)
                writer.WriteElementString(Betriebssicherheit.SZBeAutoPath, d.SZBeAuto.ToString());
            if (d.SKBeAutoIsSet)
                writer.WriteElementString(Betriebssicherheit.SKBeAutoPath, d.SKBeAuto.ToString());
            writer.WriteEndElement();
        }
    }
}
