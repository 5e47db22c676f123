/*
 * Converts the location block of a wastewater facility. Load fills a new Lage, owned by the given
 * AbwassertechnischeAnlagen, from the child elements of one XML node, and Save writes the set
 * fields back as children of a single element. Strassenschluessel, Ortsteilschluessel and
 * LageOberflaeche are integers, the names and KommentarLage are text, and Ueberschwemmungsgebiet
 * is a boolean.
 */
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;

public class XMLLage
{
    /// <summary>
    /// Lookups use the "ns" prefix resolved through nsmgr. A missing element leaves its field
    /// unset, and integer and boolean fields are also skipped when the element is empty, whereas
    /// text fields take an empty string.
    /// </summary>
    public static Lage Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen parent) 
    {
        Lage obj = new Lage(parent);

        var node1 = node.SelectSingleNode("ns:" + Lage.StrassenschluesselPath, nsmgr);
        // int.Parse throws for non-integer or out-of-range text, and nothing here catches it.
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Strassenschluessel = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lage.StrassennamePath, nsmgr);
        if (node1 != null) { obj.Strassenname = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Lage.OrtsteilschluesselPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Ortsteilschluessel = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lage.OrtsteilnamePath, nsmgr);
        if (node1 != null) { obj.Ortsteilname = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Lage.LageOberflaechePath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.LageOberflaeche = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Lage.KommentarLagePath, nsmgr);
        if (node1 != null) { obj.KommentarLage = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Lage.UeberschwemmungsgebietPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Ueberschwemmungsgebiet = Isybau2015.GlobalData.ParseBool(node1.InnerText); }

        return obj;
    }

    public static void Save(XmlTextWriter writer, Lage l)
    {
        writer.WriteStartElement(Lage.RelativePath);

        // Each field is written as start element, text and end element, giving the same shape as
        // WriteElementString in the other savers. Only fields whose IsSet flag is true appear.
        if (l.StrassenschluesselIsSet) { writer.WriteStartElement(Lage.StrassenschluesselPath); writer.WriteString(l.Strassenschluessel.ToString()); writer.WriteEndElement(); }
        if (l.StrassennameIsSet) { writer.WriteStartElement(Lage.StrassennamePath); writer.WriteString(l.Strassenname); writer.WriteEndElement(); }
        if (l.OrtsteilschluesselIsSet) { writer.WriteStartElement(Lage.OrtsteilschluesselPath); writer.WriteString(l.Ortsteilschluessel.ToString()); writer.WriteEndElement(); }
        if (l.OrtsteilnameIsSet) { writer.WriteStartElement(Lage.OrtsteilnamePath); writer.WriteString(l.Ortsteilname); writer.WriteEndElement(); }
        if (l.LageOberflaecheIsSet) { writer.WriteStartElement(Lage.LageOberflaechePath); writer.WriteString(l.LageOberflaeche.ToString()); writer.WriteEndElement(); }
        if (l.KommentarLageIsSet) { writer.WriteStartElement(Lage.KommentarLagePath); writer.WriteString(l.KommentarLage); writer.WriteEndElement(); }
        // The boolean is written with ToIsybauString, whereas Load reads it with
        // GlobalData.ParseBool, so the two text forms have to match for a saved file to load
        // again.
        if (l.UeberschwemmungsgebietIsSet) { writer.WriteStartElement(Lage.UeberschwemmungsgebietPath); writer.WriteString(Isybau2015.IsybauBoolStringExtension.ToIsybauString(l.Ueberschwemmungsgebiet)); writer.WriteEndElement(); }

        writer.WriteEndElement();
    }
}
