/*
 * Builds and writes a whole classification. Load creates the Klassifizierung, hands each present
 * Dichtheit, Standsicherheit and Betriebssicherheit element to its own loader with the new object
 * as parent, and then parses the integers MaxSZeAuto and MaxSKeAuto. Save mirrors this: it opens
 * the Klassifizierung element, calls the three sub-savers for non-null children, and then writes
 * the two integers, so the XML and model nesting stay in step. Sub-objects missing from the input
 * remain as constructed on load and are skipped on save when null.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands.Klassifizierungs;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands
{
    /// <summary> Hierarchiestufe "Klassifizierung" im Owl-Modell.</summary>
    public class XMLKlassifizierung
    {
        #region Load
        /// <summary>Lädt "Klassifizierung" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand? parent)
        {
            // result must exist before the sub-loaders run, because each of them receives it as
            // its parent.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung result = new(parent);
            //---Dichtheit-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.RelativePath, nsmgr);
            // A missing Dichtheit element leaves the field as the constructor set it; Save below
            // writes the block only when the field is not null.
            if (knot != null)
                result.Dichtheit = XMLDichtheit.Load(knot, nsmgr, result);
            //---Standsicherheit-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.RelativePath, nsmgr);
            if (knot != null)
                result.Standsicherheit = XMLStandsicherheit.Load(knot, nsmgr, result);
            //---Betriebssicherheit-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.RelativePath, nsmgr);
            // Lookup is by element name, so the three sub-elements may appear in any order in the
            // input, and only the first of each name is read.
            if (knot != null)
                result.Betriebssicherheit = XMLBetriebssicherheit.Load(knot, nsmgr, result);
            //---MaxSZeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSZeAutoPath, nsmgr);
            // The Max values are read after the sub-objects, so they are not yet filled on result
            // while the sub-loaders run.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.MaxSZeAuto = int.Parse(knot.InnerText);
            //---MaxSKeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSKeAutoPath, nsmgr);
            // For example, <MaxSKeAuto>4</MaxSKeAuto> gives 4, an empty element leaves the value
            // unset, and text like "4.5" throws FormatException out of the whole load.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.MaxSKeAuto = int.Parse(knot.InnerText);
            // The returned classification carries the KZustand given as parent, and each loaded
            // sub-object already points back to it.
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="r"/> als Xml.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="writer">Xml-Writer.</param>
        /// <param name="r">     Owl-Objekt.</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung r)
        {
            // Everything below is written inside this element; each sub-saver opens and closes its
            // own wrapper, so those calls must stay between this start and the end below. The
            // output order is fixed: Dichtheit, Standsicherheit, Betriebssicherheit, MaxSZeAuto,
            // MaxSKeAuto. For the two Max values, MaxSZeAutoFormatted and MaxSKeAutoFormatted only
            // decide whether the element appears; the text written is the plain integer from
            // ToString.
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.RelativePath);
            //---Dichtheit
            if (r.Dichtheit != null) XMLDichtheit.Save(writer, r.Dichtheit);
            //---Standsicherheit
            if (r.Standsicherheit != null) XMLStandsicherheit.Save(writer, r.Standsicherheit);
            //---Betriebssicherheit
            if (r.Betriebssicherheit != null) XMLBetriebssicherheit.Save(writer, r.Betriebssicherheit);
            //---MaxSZeAuto
            if (r.MaxSZeAutoFormatted != null) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSZeAutoPath, r.MaxSZeAuto.ToString());
            //---MaxSKeAuto
            if (r.MaxSKeAutoFormatted != null) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSKeAutoPath, r.MaxSKeAuto.ToString());
            // Ends the Klassifizierung element, so the writer continues at the level of whichever
            // caller opened the enclosing element.
            writer.WriteEndElement();
        }
        #endregion
    }
}
