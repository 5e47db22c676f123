/*
 * Reads and writes the basic data block of an inspected pipe, moving it between an XML node and an
 * RGrunddaten object. Load looks up each child element by its path constant under the "ns" prefix,
 * which the caller's namespace manager must map. It copies the element text into the object and
 * parses the numeric fields. The nested connection data is handed to XMLAnschlussdaten with the
 * new object as its parent. Save reverses this: it opens one element, writes each field only when
 * its IsSet flag is true, then writes the connection data and closes the element.
 */
using System.Xml;

using Isybau2015;
using MyUtilities;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens;
namespace XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr;
public class XMLRGrunddaten
{
    /// <summary>
    /// The object is created with parent before any child is read, so nested loaders can reach it.
    /// Every child element is optional, and a missing element leaves its property unassigned.
    /// </summary>
    public static RGrunddaten Load(XmlNode node, XmlNamespaceManager nsmgr, Rohrleitung parent)
    {
        RGrunddaten rg = new RGrunddaten(parent);
        // Text fields take InnerText as is, so an empty element assigns an empty string instead of
        // being skipped.
        XmlNode rnod = node.SelectSingleNode("ns:" + RGrunddaten.KnotenZulaufPath, nsmgr);
        if (rnod != null)
            rg.KnotenZulauf = rnod.InnerText;

        // Numeric fields skip empty text, but any other non-integer text, such as "12.5" or "abc",
        // makes int.Parse throw FormatException. Nothing in this method catches it, so the whole
        // load is aborted.
        rnod = node.SelectSingleNode("ns:" + RGrunddaten.KnotenZulaufTypPath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.KnotenZulaufTyp = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.KnotenAblaufPath, nsmgr);
        if (rnod != null)
            rg.KnotenAblauf = rnod.InnerText;

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.KnotenAblaufTypPath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.KnotenAblaufTyp = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.HerkunftProfilmassePath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.HerkunftProfilmasse = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.ProfilhoehePath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.Profilhoehe = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.ProfilbreitePath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.Profilbreite = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.ProfilartPath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.Profilart = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.HerkunftMaterialPath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.HerkunftMaterial =  int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.MaterialPath, nsmgr);
        if (rnod != null)
            rg.Material = rnod.InnerText;

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.InnenschutzPath, nsmgr);
        if (rnod != null)
            rg.Innenschutz = rnod.InnerText;
        // The length is the only field here parsed as floating point, through
        // GlobalData.ParseDouble rather than int.Parse.
        rnod = node.SelectSingleNode("ns:" + RGrunddaten.RegeleinzelrohrlaengePath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.Regeleinzelrohrlaenge = GlobalData.ParseDouble(rnod.InnerText);
        rnod = node.SelectSingleNode("ns:" + RGrunddaten.ArtAuskleidungPath, nsmgr);
        if (rnod != null && !string.IsNullOrEmpty(rnod.InnerText))
            rg.ArtAuskleidung = int.Parse(rnod.InnerText);

        rnod = node.SelectSingleNode("ns:" + RGrunddaten.KanalartPath, nsmgr);
        if (rnod != null)
            rg.Kanalart = rnod.InnerText;


        // Connection data is a nested element. Its loader receives rg as parent, and the property
        // is assigned only when the element exists.
        rnod = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddatens.Anschlussdaten.RelativePath, nsmgr);
        if (rnod != null)
            rg.Anschlussdaten = XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens.XMLAnschlussdaten.Load(rnod, nsmgr,rg);

        return rg;
    }
    /// <summary>
    /// Fields are written in the same order Load reads them. An unset field produces no element at
    /// all, not an empty one.
    /// </summary>
    public static void Save(XmlTextWriter writer, RGrunddaten r)
    {
        writer.WriteStartElement(RGrunddaten.RelativePath);
        if (r.KnotenZulaufIsSet)
        {
            writer.WriteStartElement(RGrunddaten.KnotenZulaufPath);
            writer.WriteString(r.KnotenZulauf);
            writer.WriteEndElement();
        }
        if (r.KnotenZulaufTypIsSet)
        {
            // WriteElementString gives the same single text element as the WriteStartElement,
            // WriteString and WriteEndElement sequence used for the other fields.
            writer.WriteElementString(RGrunddaten.KnotenZulaufTypPath, r.KnotenZulaufTyp.ToString());
        }
        if (r.KnotenAblaufIsSet)
        {
            writer.WriteElementString(RGrunddaten.KnotenAblaufPath, r.KnotenAblauf);
        }
        if (r.KnotenAblaufTypIsSet)
        {
            writer.WriteStartElement(RGrunddaten.KnotenAblaufTypPath);
            writer.WriteString(r.KnotenAblaufTyp.ToString());
            writer.WriteEndElement();
        }
        if (r.HerkunftProfilmasseIsSet)
        {
            writer.WriteStartElement(RGrunddaten.HerkunftProfilmassePath);
            writer.WriteString(r.HerkunftProfilmasse.ToString());
            writer.WriteEndElement();
        }

        if (r.ProfilhoeheIsSet)
        {
            writer.WriteStartElement(RGrunddaten.ProfilhoehePath);
            writer.WriteString(r.Profilhoehe.ToString());
            writer.WriteEndElement();
        }

        if (r.ProfilbreiteIsSet)
        {
            writer.WriteStartElement(RGrunddaten.ProfilbreitePath);
            writer.WriteString(r.Profilbreite.ToString());
            writer.WriteEndElement();
        }

        if (r.ProfilartIsSet)
        {
            writer.WriteStartElement(RGrunddaten.ProfilartPath);
            writer.WriteString(r.Profilart.ToString());
            writer.WriteEndElement();
        }
        if (r.HerkunftMaterialIsSet)
        {
            writer.WriteStartElement(RGrunddaten.HerkunftMaterialPath);
            writer.WriteString(r.HerkunftMaterial.ToString());
            writer.WriteEndElement();
        }
        if (r.MaterialIsSet)
        {
            writer.WriteStartElement(RGrunddaten.MaterialPath);
            writer.WriteString(r.Material);
            writer.WriteEndElement();
        }
        if (r.InnenschutzIsSet)
        {
            writer.WriteStartElement(RGrunddaten.InnenschutzPath);
            writer.WriteString(r.Innenschutz);
            writer.WriteEndElement();
        }

        if (r.RegeleinzelrohrlaengeIsSet)
        {
            writer.WriteStartElement(RGrunddaten.RegeleinzelrohrlaengePath);
            // Any leading or trailing whitespace in the formatted length is stripped before it is
            // written.
            writer.WriteString(r.RegeleinzelrohrlaengeFormatted.Trim());
            writer.WriteEndElement();
        }
        if (r.ArtAuskleidungIsSet)
        {
            writer.WriteStartElement(RGrunddaten.ArtAuskleidungPath);
            writer.WriteString(r.ArtAuskleidung.ToString());
            writer.WriteEndElement();
        }

        if (r.KanalartIsSet)
        {
            writer.WriteStartElement(RGrunddaten.KanalartPath);
            writer.WriteString(r.Kanalart);
            writer.WriteEndElement();
        }
        // Connection data is written as a child inside this element, after all scalar fields, and
        // is left out entirely when null.
        if(r.Anschlussdaten!=null)
            XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens.XMLAnschlussdaten.Save(writer,r.Anschlussdaten);

        writer.WriteEndElement();
    }
}
