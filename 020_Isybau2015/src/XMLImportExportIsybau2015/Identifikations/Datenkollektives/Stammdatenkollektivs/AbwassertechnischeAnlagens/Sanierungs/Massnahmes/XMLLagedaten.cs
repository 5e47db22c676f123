/*
 * Reads and writes the location part of a renovation measure. Load copies the known child elements
 * of one XML node into a new Lagedaten tied to its parent Massnahme, and Save writes the set
 * fields back as children of one element. XMLMassnahme calls both, so the node passed in and the
 * writer position come from there.
 */
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmes;

using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;

public class XMLLagedaten
{
    /// <summary>
    /// Each lookup is a child element with the "ns" prefix, so nsmgr must map that prefix to the
    /// document's namespace, or nothing matches and all fields stay unset. Numeric fields are only
    /// assigned when the element has text, so an empty or missing element leaves them as
    /// constructed.
    /// </summary>
    public static Lagedaten Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme parent) 
    {
        Lagedaten obj = new Lagedaten(parent);

        var node1 = node.SelectSingleNode("ns:" + Lagedaten.StationierungAnfangPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.StationierungAnfang = Isybau2015.GlobalData.ParseDouble(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lagedaten.StationierungEndePath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.StationierungEnde = Isybau2015.GlobalData.ParseDouble(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lagedaten.DokumentationsrichtungPath, nsmgr);
        // Text fields take InnerText even when it is empty, so an empty element yields an empty
        // string rather than being skipped.
        if (node1 != null) { obj.Dokumentationsrichtung = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Lagedaten.PositionVonPath, nsmgr);
        // int.Parse throws on text such as "2.5" or on a value beyond Int32, and the exception
        // propagates to the caller.
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.PositionVon = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lagedaten.PositionBisPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.PositionBis = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lagedaten.KommentarPath, nsmgr);
        if (node1 != null) { obj.Kommentar = node1.InnerText; }

        return obj;
    }

    public static void Save(XmlTextWriter writer, Lagedaten b)
    {
        // Child elements are written only when their IsSet flag is true, in the fixed order below,
        // inside the one element opened here and closed by WriteEndElement.
        writer.WriteStartElement(Lagedaten.RelativePath);

        if (b.StationierungAnfangIsSet) { writer.WriteElementString(Lagedaten.StationierungAnfangPath, Isybau2015.GlobalData.ToString(b.StationierungAnfang, 5, 2, true)); }
        if (b.StationierungEndeIsSet) { writer.WriteElementString(Lagedaten.StationierungEndePath, Isybau2015.GlobalData.ToString(b.StationierungEnde, 5, 2, true)); }
        if (b.DokumentationsrichtungIsSet) { writer.WriteElementString(Lagedaten.DokumentationsrichtungPath, b.Dokumentationsrichtung); }
        if (b.PositionVonIsSet) { writer.WriteElementString(Lagedaten.PositionVonPath, b.PositionVon.ToString()); }
        if (b.PositionBisIsSet) { writer.WriteElementString(Lagedaten.PositionBisPath, b.PositionBis.ToString()); }
        if (b.KommentarIsSet) { writer.WriteElementString(Lagedaten.KommentarPath, b.Kommentar); }

        writer.WriteEndElement();
    }
}
