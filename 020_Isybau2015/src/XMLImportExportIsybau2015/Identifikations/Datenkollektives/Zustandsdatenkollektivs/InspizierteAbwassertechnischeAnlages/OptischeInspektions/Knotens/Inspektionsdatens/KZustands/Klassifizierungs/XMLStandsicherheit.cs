/*
 * Reads and writes the Standsicherheit block of a classification, which holds five optional
 * integers: SKSvAuto, SKSvManu, SZSvAuto, SZSeAuto and SKSeAuto, each in its own child element.
 * XMLKlassifizierung.Load passes Load the found element and the owning Klassifizierung, and Load
 * parses each present, non-empty child with int.Parse. XMLKlassifizierung.Save calls Save between
 * the Dichtheit and Betriebssicherheit blocks, and Save writes one child for each value flagged as
 * set. Because Load tests element presence and Save tests the IsSet flag, an empty input element
 * is dropped on the way back out.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands.Klassifizierungs
{
    /// <summary> Hierarchiestufe "Standsicherheit" im Owl-Modell.</summary>
    public class XMLStandsicherheit
    {
        #region Load
        /// <summary>Lädt "Standsicherheit" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung? parent)
        {
            // The parent is given to the new object up front, so it is linked to its
            // Klassifizierung even if no value follows.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit result = new(parent);
            //---SKSvAuto-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSvAutoPath, nsmgr);
            // The ns prefix must be registered in nsmgr for this lookup, and only the first child
            // of each name is read; later duplicates are ignored.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKSvAuto = int.Parse(knot.InnerText);
            //---SKSvManu-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSvManuPath, nsmgr);
            // For example, <SKSvManu>2</SKSvManu> sets SKSvManu to 2, and an absent SKSvManu
            // element leaves that value unset.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKSvManu = int.Parse(knot.InnerText);
            //---SZSvAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SZSvAutoPath, nsmgr);
            // Non-numeric text such as "2a" makes int.Parse throw FormatException, which
            // propagates out of Load and leaves the caller without this object.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZSvAuto = int.Parse(knot.InnerText);
            //---SZSeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SZSeAutoPath, nsmgr);
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZSeAuto = int.Parse(knot.InnerText);
            //---SKSeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSeAutoPath, nsmgr);
            // All five values use the same rule: a missing element and an empty element are
            // treated alike, and neither one sets the value.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKSeAuto = int.Parse(knot.InnerText);
            // The result goes back to XMLKlassifizierung.Load, which stores it in the
            // Standsicherheit field of the object it passed as parent.
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="d"/> als Xml.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="writer">Xml-Writer</param>
        /// <param name="d">     Owl-Objekt</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit d)
        {
            // Opens the wrapper with a local name only, so it inherits the default namespace that
            // the writer has in scope.
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.RelativePath);
            // WriteElementString emits a complete child element per call; unset values produce no
            // element at all, not an empty one.
            if (d.SKSvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSvAutoPath, d.SKSvAuto.ToString());
            if (d.SKSvManuIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSvManuPath, d.SKSvManu.ToString());
            if (d.SZSvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SZSvAutoPath, d.SZSvAuto.ToString());
            if (d.SZSeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SZSeAutoPath, d.SZSeAuto.ToString());
            // The fixed sequence of these five calls sets the element order in the output,
            // regardless of the order the values had when loaded.
            if (d.SKSeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSeAutoPath, d.SKSeAuto.ToString());
            // Closes the wrapper, so XMLKlassifizierung.Save can go on writing the
            // Betriebssicherheit block at the same level.
            writer.WriteEndElement();
        }
        #endregion
    }
}
