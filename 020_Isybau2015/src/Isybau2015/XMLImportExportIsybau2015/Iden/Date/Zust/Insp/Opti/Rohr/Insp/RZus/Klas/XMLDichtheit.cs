/*
 * Converts the Dichtheit block of a Klassifizierung between XML and its object form. It uses the
 * same five-field integer pattern as the Standsicherheit and Betriebssicherheit converters. Load
 * reads each field from a child element addressed with the ns prefix. Save writes only the fields
 * marked as set, inside one element named by Dichtheit.RelativePath.
 */
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
    public class XMLDichtheit
    {
        /// <summary>
        /// Requires nsmgr to define the ns prefix. Only the first child with a given name is used,
        /// so later duplicates are ignored.
        /// </summary>
        public static Dichtheit Load(XmlNode node, XmlNamespaceManager nsmgr, Klassifizierung parent)
        {
            Dichtheit d = new(parent);

            // An empty element is skipped rather than parsed, so it leaves the field as the
            // constructor set it. Non-numeric text throws.
            XmlNode? skdvAutoPathNode = node.SelectSingleNode($"ns:{Dichtheit.SKDvAutoPath}", nsmgr);
            if (skdvAutoPathNode != null && !string.IsNullOrEmpty(skdvAutoPathNode.InnerText))
                d.SKDvAuto = int.Parse(skdvAutoPathNode.InnerText);
            XmlNode? skdvManuPathNode = node.SelectSingleNode($"ns:{Dichtheit.SKDvManuPath}", nsmgr);
            if (skdvManuPathNode != null && !string.IsNullOrEmpty(skdvManuPathNode.InnerText))
                d.SKDvManu = int.Parse(skdvManuPathNode.InnerText);
            XmlNode? szdvAutoPathNode = node.SelectSingleNode($"ns:{Dichtheit.SZDvAutoPath}", nsmgr);
            if (szdvAutoPathNode != null && !string.IsNullOrEmpty(szdvAutoPathNode.InnerText))
                d.SZDvAuto = int.Parse(szdvAutoPathNode.InnerText);
            XmlNode? szdeAutoPathNode = node.SelectSingleNode($"ns:{Dichtheit.SZDeAutoPath}", nsmgr);
            if (szdeAutoPathNode != null && !string.IsNullOrEmpty(szdeAutoPathNode.InnerText))
                d.SZDeAuto = int.Parse(szdeAutoPathNode.InnerText);
            XmlNode? skdeAutoPathNode = node.SelectSingleNode($"ns:{Dichtheit.SKDeAutoPath}", nsmgr);
            if (skdeAutoPathNode != null && !string.IsNullOrEmpty(skdeAutoPathNode.InnerText))
                d.SKDeAuto = int.Parse(skdeAutoPathNode.InnerText);

            return d;
        }

        public static void Save(XmlTextWriter writer, Dichtheit d)
        {
            // Must be called while the Klassifizierung element is open, so that this element
            // becomes its child.
            writer.WriteStartElement(Dichtheit.RelativePath);

            if (d.SKDvAutoIsSet)
                writer.WriteElementString(Dichtheit.SKDvAutoPath, d.SKDvAuto.ToString());
            if (d.SKDvManuIsSet)
                writer.WriteElementString(Dichtheit.SKDvManuPath, d.SKDvManu.ToString());
            if (d.SZDvAutoIsSet)
                writer.WriteElementString(Dichtheit.SZDvAutoPath, d.SZDvAuto.ToString());
            if (d.SZDeAutoIsSet)
                writer.WriteElementString(Dichtheit.SZDeAutoPath, d.SZDeAuto.ToString());
            if (d.SKDeAutoIsSet)
                writer.WriteElementString(Dichtheit.SKDeAutoPath, d.SKDeAuto.ToString());
            writer.WriteEndElement();
        }
    }
}
