/*
 * Maps a single renovation measure between XML and the Massnahme model. Load reads the scalar
 * fields, then hands the first Lagedaten and the first Materialkennwerte child node to their own
 * loaders, with the new Massnahme as parent. Save writes the scalar fields in a fixed order and
 * then calls the matching savers for the two sub-objects. XMLSanierung invokes both methods once
 * per measure, so this class never handles the list of measures itself.
 */
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;

using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;

public class XMLMassnahme
{
    /// <summary>
    /// The new Massnahme must exist before the nested loaders run, because they receive it as their
    /// parent. Every field is optional: a missing element is skipped, and if several elements share
    /// a name, only the first is read.
    /// </summary>
    public static Massnahme Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierung parent) 
    {
        Massnahme obj = new Massnahme(parent);

        var node1 = node.SelectSingleNode("ns:" + Massnahme.BezeichnungMassnahmePath, nsmgr);
        // Text fields take InnerText even when it is empty, so an empty element yields an empty
        // string, while the typed fields below skip empty text.
        if (node1 != null) { obj.BezeichnungMassnahme = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Massnahme.AuftragskennungPath, nsmgr);
        // int.Parse rejects decimals and values outside Int32 with an exception that is not caught
        // here, so one bad number ends this load and propagates to the caller.
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Auftragskennung = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.AusfuehrungsbeginnPath, nsmgr);
        // All four dates are parsed with IsybauDateTimeFormat.Date, and Save formats them with the
        // same setting.
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Ausfuehrungsbeginn = Isybau2015.GlobalData.ParseDateTime(node1.InnerText, Isybau2015.IsybauDateTimeFormat.Date); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.AusfuehrungsendePath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Ausfuehrungsende = Isybau2015.GlobalData.ParseDateTime(node1.InnerText, Isybau2015.IsybauDateTimeFormat.Date); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.AbnahmedatumPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Abnahmedatum = Isybau2015.GlobalData.ParseDateTime(node1.InnerText, Isybau2015.IsybauDateTimeFormat.Date); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.GewaehrleistungsendePath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Gewaehrleistungsende = Isybau2015.GlobalData.ParseDateTime(node1.InnerText, Isybau2015.IsybauDateTimeFormat.Date); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.VerfahrensbezeichnungPath, nsmgr);
        if (node1 != null) { obj.Verfahrensbezeichnung = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Massnahme.SanierungsumfangPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Sanierungsumfang = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.BauwerksteilPath, nsmgr);
        if (node1 != null) { obj.Bauwerksteil = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Massnahme.LichteWeite1Path, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.LichteWeite1 = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.LichteWeite2Path, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.LichteWeite2 = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.Profilkennziffer_BauteilformPath, nsmgr);
        if (node1 != null) { obj.Profilkennziffer_Bauteilform = node1.InnerText; }

        node1 = node.SelectSingleNode("ns:" + Massnahme.DichtheitspruefungPath, nsmgr);
        // The flag is parsed with GlobalData.ParseBool but written back through
        // DichtheitspruefungFormatted, so the two text forms have to agree for a saved file to
        // load again.
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Dichtheitspruefung = Isybau2015.GlobalData.ParseBool(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.AbschreibungszeitraumPath, nsmgr);
        if (node1 != null && !string.IsNullOrEmpty(node1.InnerText)) { obj.Abschreibungszeitraum = int.Parse(node1.InnerText); }

        node1 = node.SelectSingleNode("ns:" + Massnahme.KommentarPath, nsmgr);
        if (node1 != null) { obj.Kommentar = node1.InnerText; }

        // The nested element name comes from Lagedaten.RelativePath, the same name that
        // XMLLagedaten.Save opens, so reading and writing use one element name.
        node1 = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens.Lagedaten.RelativePath, nsmgr);
        if (node1 != null) { obj.Lagedaten = Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmes.XMLLagedaten.Load(node1, nsmgr, obj); }

        node1 = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens.Materialkennwerte.RelativePath, nsmgr);
        if (node1 != null) { obj.Materialkennwerte = Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmes.XMLMaterialkennwerte.Load(node1, nsmgr, obj); }

        return obj;
    }

    public static void Save(XmlTextWriter writer, Massnahme b)
    {
        // Scalar children are emitted in the order of the statements below, each only when its
        // IsSet flag is true, so reordering these lines changes the element order in the output.
        writer.WriteStartElement(Massnahme.RelativePath);

        if (b.BezeichnungMassnahmeIsSet) { writer.WriteElementString(Massnahme.BezeichnungMassnahmePath, b.BezeichnungMassnahme); }
        if (b.AuftragskennungIsSet) { writer.WriteElementString(Massnahme.AuftragskennungPath, b.Auftragskennung.ToString()); }
        if (b.AusfuehrungsbeginnIsSet) { writer.WriteElementString(Massnahme.AusfuehrungsbeginnPath, Isybau2015.GlobalData.ToString(b.Ausfuehrungsbeginn, Isybau2015.IsybauDateTimeFormat.Date)); }
        if (b.AusfuehrungsendeIsSet) { writer.WriteElementString(Massnahme.AusfuehrungsendePath, Isybau2015.GlobalData.ToString(b.Ausfuehrungsende, Isybau2015.IsybauDateTimeFormat.Date)); }
        if (b.AbnahmedatumIsSet) { writer.WriteElementString(Massnahme.AbnahmedatumPath, Isybau2015.GlobalData.ToString(b.Abnahmedatum, Isybau2015.IsybauDateTimeFormat.Date)); }
        if (b.GewaehrleistungsendeIsSet) { writer.WriteElementString(Massnahme.GewaehrleistungsendePath, Isybau2015.GlobalData.ToString(b.Gewaehrleistungsende, Isybau2015.IsybauDateTimeFormat.Date)); }
        if (b.VerfahrensbezeichnungIsSet) { writer.WriteElementString(Massnahme.VerfahrensbezeichnungPath, b.Verfahrensbezeichnung); }
        if (b.SanierungsumfangIsSet) { writer.WriteElementString(Massnahme.SanierungsumfangPath, b.Sanierungsumfang.ToString()); }
        if (b.BauwerksteilIsSet) { writer.WriteElementString(Massnahme.BauwerksteilPath, b.Bauwerksteil); }
        if (b.LichteWeite1IsSet) { writer.WriteElementString(Massnahme.LichteWeite1Path, b.LichteWeite1.ToString()); }
        if (b.LichteWeite2IsSet) { writer.WriteElementString(Massnahme.LichteWeite2Path, b.LichteWeite2.ToString()); }
        if (b.Profilkennziffer_BauteilformIsSet) { writer.WriteElementString(Massnahme.Profilkennziffer_BauteilformPath, b.Profilkennziffer_Bauteilform); }
        if (b.DichtheitspruefungIsSet) { writer.WriteElementString(Massnahme.DichtheitspruefungPath, b.DichtheitspruefungFormatted); }
        if (b.AbschreibungszeitraumIsSet) { writer.WriteElementString(Massnahme.AbschreibungszeitraumPath, b.Abschreibungszeitraum.ToString()); }
        if (b.KommentarIsSet) { writer.WriteElementString(Massnahme.KommentarPath, b.Kommentar); }
        // Nested objects are tested for null rather than for an IsSet flag. Each saver opens and
        // closes its own element inside this one, so these calls must come before the
        // WriteEndElement below.
        if (b.Lagedaten != null) { Massnahmes.XMLLagedaten.Save(writer, b.Lagedaten); }
        if (b.Materialkennwerte != null) { Massnahmes.XMLMaterialkennwerte.Save(writer, b.Materialkennwerte); }


        writer.WriteEndElement();
    }
}
