/*
 * Reads and writes the Betriebssicherheit block of a classification, which holds five optional
 * integers: SKBvAuto, SKBvManu, SZBvAuto, SZBeAuto and SKBeAuto, each in its own child element.
 * XMLKlassifizierung.Load calls Load with the found element and the owning Klassifizierung, and
 * Load looks up each child by name under the ns prefix and parses non-empty text with int.Parse.
 * XMLKlassifizierung.Save calls Save while its own element is open, and Save writes a wrapper with
 * one child for each value whose IsSet flag is true. An element that exists but is empty on load
 * stays unset and is therefore left out on the next save.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens.Inspektionsdatens.KZustands.Klassifizierungs
{
    /// <summary> Hierarchiestufe "Betriebssicherheit" im Owl-Modell.</summary>
    public class XMLBetriebssicherheit
    {
        #region Load
        /// <summary>Lädt "Betriebssicherheit" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung? parent)
        {
            // The owning Klassifizierung is passed in, so the new object is tied to it before any
            // value is read.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit result = new(parent);
            //---SKBvAuto-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBvAutoPath, nsmgr);
            // nsmgr must map the ns prefix, or SelectSingleNode throws. Only the first matching
            // child is used, so a second SKBvAuto element is ignored.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKBvAuto = int.Parse(knot.InnerText);
            //---SKBvManu-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBvManuPath, nsmgr);
            // For example, <SKBvManu>4</SKBvManu> sets SKBvManu to 4, while <SKBvManu/> leaves it
            // unset because its empty text never reaches int.Parse.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKBvManu = int.Parse(knot.InnerText);
            //---SZBvAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SZBvAutoPath, nsmgr);
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZBvAuto = int.Parse(knot.InnerText);
            //---SZBeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SZBeAutoPath, nsmgr);
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SZBeAuto = int.Parse(knot.InnerText);
            //---SKBeAuto-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBeAutoPath, nsmgr);
            // A bad number in any of these five elements throws out of Load, so none of the values
            // read so far are returned to the caller.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.SKBeAuto = int.Parse(knot.InnerText);
            // The returned object keeps the parent given by the caller; XMLKlassifizierung.Load
            // stores it in its Betriebssicherheit field.
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="d"/> als XML.<para>
        /// Klassifizierung: Abwasserbelastende Befunde</para></summary>
        /// <param name="writer">Xml-Writer</param>
        /// <param name="d">     Owl-Objekt</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit d)
        {
            // Opens the wrapper by local name only; with no namespace argument, the element takes
            // the default namespace already in scope on the writer.
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.RelativePath);
            // WriteElementString writes start tag, text and end tag in one call. The five values
            // always come out in this fixed order, whatever order they had in the loaded input.
            if (d.SKBvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBvAutoPath, d.SKBvAuto.ToString());
            if (d.SKBvManuIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBvManuPath, d.SKBvManu.ToString());
            if (d.SZBvAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SZBvAutoPath, d.SZBvAuto.ToString());
            if (d.SZBeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SZBeAutoPath, d.SZBeAuto.ToString());
            if (d.SKBeAutoIsSet) writer.WriteElementString(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBeAutoPath, d.SKBeAuto.ToString());
            // Closes the wrapper, leaving the writer inside the caller's Klassifizierung element
            // for the next sibling.
            writer.WriteEndElement();
        }
        #endregion
    }
}
