/*
 * Reads and writes the Dichtheit block of a classification, which holds five optional integers:
 * SKDvAuto, SKDvManu, SZDvAuto, SZDeAuto and SKDeAuto, each in a child element of the same name.
 * XMLKlassifizierung.Load hands Load the found element and the owning Klassifizierung as parent,
 * and each value is set only when its element exists and has non-empty text.
 * XMLKlassifizierung.Save calls Save first among the three sub-blocks, and Save writes a wrapper
 * containing only the values whose IsSet flag is true. A value that was never set therefore
 * disappears from the output rather than being written as an empty element.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands.Klassifizierungs
{
    /// <summary> Hierarchiestufe "Dichtheit" im Owl-Modell.</summary>
    public class XMLDichtheit
    {
        #region Load
        /// <summary>Lädt "Dichtheit" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung? parent)
        {
            // The object is built with its parent before parsing, so the link to the
            // Klassifizierung does not depend on which values are present.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit result = new(parent);
            //---SKDvAuto-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDvAutoPath, nsmgr);
            // InnerText joins all text below the element. Text with only whitespace passes the
            // empty check and then makes int.Parse throw FormatException.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKDvAuto = int.Parse(knot.InnerText);
            //---SKDvManu-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDvManuPath, nsmgr);
            // For example, " 3 " parses to 3 because leading and trailing whitespace is allowed,
            // while "3,0" or "III" throws.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKDvManu = int.Parse(knot.InnerText);
            //---SZDvAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SZDvAutoPath, nsmgr);
            // Elements are found by name relative to node, so the input order of these five
            // children has no effect on the result.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZDvAuto = int.Parse(knot.InnerText);
            //---SZDeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SZDeAutoPath, nsmgr);
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZDeAuto = int.Parse(knot.InnerText);
            //---SKDeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDeAutoPath, nsmgr);
            // Text beyond the int range, such as 3000000000, throws OverflowException and ends the
            // whole load.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKDeAuto = int.Parse(knot.InnerText);
            // Values whose elements were absent keep the state the constructor gave them; the
            // caller stores the result in its Dichtheit field.
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="d"/> als Xml.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="writer">Xml-Writer</param>
        /// <param name="d">     Owl-Objekt</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit d)
        {
            // The wrapper element carries no namespace argument, so it takes the default namespace
            // in effect on the writer at this point.
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.RelativePath);
            // Each value is written with WriteElementString only when its IsSet flag is true; the
            // order here is fixed and becomes the output order.
            if (d.SKDvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDvAutoPath, d.SKDvAuto.ToString());
            if (d.SKDvManuIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDvManuPath, d.SKDvManu.ToString());
            if (d.SZDvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SZDvAutoPath, d.SZDvAuto.ToString());
            if (d.SZDeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SZDeAutoPath, d.SZDeAuto.ToString());
            if (d.SKDeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDeAutoPath, d.SKDeAuto.ToString());
            // Ends the Dichtheit wrapper so the caller can continue with the next sub-block inside
            // the Klassifizierung element.
            writer.WriteEndElement();
        }
        #endregion
    }
}
