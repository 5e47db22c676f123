/*
 * Converts the Standsicherheit block of a Klassifizierung between XML and its object form. Its
 * layout matches the Dichtheit and Betriebssicherheit converters: five integer fields, each stored
 * as a child element. Load is called by XMLKlassifizierung with the Klassifizierung being built as
 * parent. Save writes the fields back in a fixed order.
 */
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using System.Xml;


namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
    public class XMLStandsicherheit
    {
        /// <summary>
        /// Missing or empty children leave their property unchanged. Present children must hold
        /// integer text, or int.Parse throws.
        /// </summary>
        public static Standsicherheit Load(XmlNode node, XmlNamespaceManager nsmgr, Klassifizierung parent)
        {
            Standsicherheit s = new(parent);

            XmlNode? sksvAutoPathNode = node.SelectSingleNode($"ns:{Standsicherheit.SKSvAutoPath}", nsmgr);
            if (sksvAutoPathNode != null && !string.IsNullOrEmpty(sksvAutoPathNode.InnerText))
                s.SKSvAuto = int.Parse(sksvAutoPathNode.InnerText);
            XmlNode? sksvManuPathNode = node.SelectSingleNode($"ns:{Standsicherheit.SKSvManuPath}", nsmgr);
            if (sksvManuPathNode != null && !string.IsNullOrEmpty(sksvManuPathNode.InnerText))
                s.SKSvManu = int.Parse(sksvManuPathNode.InnerText);
            XmlNode? szsvAutoPathNode = node.SelectSingleNode($"ns:{Standsicherheit.SZSvAutoPath}", nsmgr);
            if (szsvAutoPathNode != null && !string.IsNullOrEmpty(szsvAutoPathNode.InnerText))
                s.SZSvAuto = int.Parse(szsvAutoPathNode.InnerText);
            XmlNode? szseAutoPathNode = node.SelectSingleNode($"ns:{Standsicherheit.SZSeAutoPath}", nsmgr);
            if (szseAutoPathNode != null && !string.IsNullOrEmpty(szseAutoPathNode.InnerText))
                s.SZSeAuto = int.Parse(szseAutoPathNode.InnerText);
            // This node is looked up with SKSeAutoPath, so it supplies SKSeAuto.
            XmlNode? sksvAutuPathNode = node.SelectSingleNode($"ns:{Standsicherheit.SKSeAutoPath}", nsmgr);
            if (sksvAutuPathNode != null && !string.IsNullOrEmpty(sksvAutuPathNode.InnerText))
                s.SKSeAuto = int.Parse(sksvAutuPathNode.InnerText);

            return s;
        }

        public static void Save(XmlTextWriter writer, Standsicherheit d)
        {
            // A field appears in the output only when its IsSet flag is true, so an unset field is
            // not written as an empty element.
            writer.WriteStartElement(Standsicherheit.RelativePath);

            if (d.SKSvAutoIsSet)
                writer.WriteElementString(Standsicherheit.SKSvAutoPath, d.SKSvAuto.ToString());
            if (d.SKSvManuIsSet)
                writer.WriteElementString(Standsicherheit.SKSvManuPath, d.SKSvManu.ToString());
            if (d.SZSvAutoIsSet)
                writer.WriteElementString(Standsicherheit.SZSvAutoPath, d.SZSvAuto.ToString());
            if (d.SZSeAutoIsSet)
                writer.WriteElementString(Standsicherheit.SZSeAutoPath, d.SZSeAuto.ToString());
            if (d.SKSeAutoIsSet)
                writer.WriteElementString(Standsicherheit.SKSeAutoPath, d.SKSeAuto.ToString());
            writer.WriteEndElement();
        }
    }
}
