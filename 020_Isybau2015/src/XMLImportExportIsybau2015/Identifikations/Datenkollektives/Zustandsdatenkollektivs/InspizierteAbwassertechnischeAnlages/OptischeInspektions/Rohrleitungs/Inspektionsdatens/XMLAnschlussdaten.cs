/*
 * Converts Anschlussdaten between XML and objects attached to an RGrunddaten parent. Load copies
 * each child that is present: Objektbezeichnung, AnschlussArt, Fixierung and Kommentar as raw text
 * even when empty, Kantentyp as an integer, and Entfernung through GlobalData.ParseDouble. The
 * last two are read only when their text is not empty. Save emits the element with the children
 * whose IsSet flag is true, in the order in which Load reads them.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddatens;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens
{
    public class XMLAnschlussdaten
    {
        /// <summary>
        /// Absent elements leave the constructor's defaults in place. A Kantentyp such as "2a"
        /// makes int.Parse throw FormatException, which aborts the whole load.
        /// </summary>
        public static Anschlussdaten Load(XmlNode node, XmlNamespaceManager nsmgr, RGrunddaten parent)
        {
            Anschlussdaten info = new(parent);
            var child = node.SelectSingleNode("ns:" + Anschlussdaten.ObjektbezeichnungPath, nsmgr);
            if (child != null)
                info.Objektbezeichnung = child.InnerText;

            child = node.SelectSingleNode("ns:" + Anschlussdaten.KantentypPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.Kantentyp = int.Parse(child.InnerText);

            child = node.SelectSingleNode("ns:" + Anschlussdaten.EntfernungPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.Entfernung = Isybau2015.GlobalData.ParseDouble(child.InnerText);

            child = node.SelectSingleNode("ns:" + Anschlussdaten.AnschlussArtPath, nsmgr);
            if (child != null)
                info.AnschlussArt = child.InnerText;

            child = node.SelectSingleNode("ns:" + Anschlussdaten.FixierungPath, nsmgr);
            if (child != null)
                info.Fixierung = child.InnerText;

            child = node.SelectSingleNode("ns:" + Anschlussdaten.KommentarPath, nsmgr);
            if (child != null)
                info.Kommentar = child.InnerText;

            return info;
        }

        public static void Save(XmlTextWriter writer, Anschlussdaten anschlussdaten)
        {
            writer.WriteStartElement(Anschlussdaten.RelativePath);
            // Objektbezeichnung is the only field passed through GlobalData.ToString before it is
            // written; the other text fields go out as stored.
            if(anschlussdaten.ObjektbezeichnungIsSet)
                writer.WriteElementString(Anschlussdaten.ObjektbezeichnungPath, Isybau2015.GlobalData.ToString(anschlussdaten.Objektbezeichnung));
            if (anschlussdaten.KantentypIsSet)
                writer.WriteElementString(Anschlussdaten.KantentypPath, anschlussdaten.Kantentyp.ToString());
            // Entfernung is written through EntfernungFormatted, so its text form is set by that
            // property and not by a ToString call here.
            if (anschlussdaten.EntfernungIsSet)
                writer.WriteElementString(Anschlussdaten.EntfernungPath, anschlussdaten.EntfernungFormatted);
            if (anschlussdaten.AnschlussArtIsSet)
                writer.WriteElementString(Anschlussdaten.AnschlussArtPath, anschlussdaten.AnschlussArt);
            if (anschlussdaten.FixierungIsSet)
                writer.WriteElementString(Anschlussdaten.FixierungPath, anschlussdaten.Fixierung);
            if (anschlussdaten.KommentarIsSet)
                writer.WriteElementString(Anschlussdaten.KommentarPath, anschlussdaten.Kommentar);
            writer.WriteEndElement();
        }
    }
}
