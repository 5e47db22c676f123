/*
 * Loads and saves a Klassifizierung, the container for the three classification blocks of an
 * RZustand. Load hands each block element it finds to its converter (XMLDichtheit,
 * XMLStandsicherheit or XMLBetriebssicherheit) with the new Klassifizierung as parent. It then
 * reads two integer maxima directly. Save opens the Klassifizierung element and lets each present
 * block write its own nested element. It then writes the maxima and closes the element.
 */
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus
{
    public class XMLKlassifizierung
    {
        /// <summary>
        /// A missing block element leaves the matching property unassigned. Save then skips that
        /// block because it checks for null.
        /// </summary>
        public static Klassifizierung Load(XmlNode node, XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand parent)
        {
            Klassifizierung r = new(parent);

            // Each block is found by its RelativePath as a direct ns-prefixed child, so blocks in
            // the input may appear in any order.
            XmlNode? dichtheitNode = node.SelectSingleNode($"ns:{Dichtheit.RelativePath}", nsmgr);
            if (dichtheitNode != null)
                r.Dichtheit = XMLDichtheit.Load(dichtheitNode, nsmgr, r);
            XmlNode? standsicherheitNode = node.SelectSingleNode($"ns:{Standsicherheit.RelativePath}", nsmgr);
            if (standsicherheitNode != null)
                r.Standsicherheit = XMLStandsicherheit.Load(standsicherheitNode, nsmgr, r);
            XmlNode? betriebssicherheitNode = node.SelectSingleNode($"ns:{Betriebssicherheit.RelativePath}", nsmgr);
            if (betriebssicherheitNode != null)
                r.Betriebssicherheit = XMLBetriebssicherheit.Load(betriebssicherheitNode, nsmgr, r);

            // Like the block fields, these are parsed only when their element is present and
            // non-empty. For example, text 4 gives MaxSZeAuto 4.
            XmlNode? maxSZeAutoNode = node.SelectSingleNode($"ns:{Klassifizierung.MaxSZeAutoPath}", nsmgr);
            if (maxSZeAutoNode != null && !string.IsNullOrEmpty(maxSZeAutoNode.InnerText))
                r.MaxSZeAuto = int.Parse(maxSZeAutoNode.InnerText);
            XmlNode? maxSkeAutoNode = node.SelectSingleNode($"ns:{Klassifizierung.MaxSKeAutoPath}", nsmgr);
            if (maxSkeAutoNode != null && !string.IsNullOrEmpty(maxSkeAutoNode.InnerText))
                r.MaxSKeAuto = int.Parse(maxSkeAutoNode.InnerText);

            return r;
        }

        public static void Save(XmlTextWriter writer, Klassifizierung r)
        {
            // The blocks are written first and the maxima after them, all before WriteEndElement,
            // so every one of them becomes a child of this element.
            writer.WriteStartElement(Klassifizierung.RelativePath);

            if (r.Dichtheit != null)
                XMLDichtheit.Save(writer, r.Dichtheit);
            if (r.Standsicherheit != null)
                XMLStandsicherheit.Save(writer, r.Standsicherheit);
            if (r.Betriebssicherheit != null)
                XMLBetriebssicherheit.Save(writer, r.Betriebssicherheit);

            // The condition tests the formatted value for null, but the element text comes from
            // the raw value's ToString.
            if (r.MaxSZeAutoFormatted != null)
                writer.WriteElementString(Klassifizierung.MaxSZeAutoPath, r.MaxSZeAuto.ToString());
            if (r.MaxSKeAutoFormatted != null)
                writer.WriteElementString(Klassifizierung.MaxSKeAutoPath, r.MaxSKeAuto.ToString());

            writer.WriteEndElement();
        }
    }
}
