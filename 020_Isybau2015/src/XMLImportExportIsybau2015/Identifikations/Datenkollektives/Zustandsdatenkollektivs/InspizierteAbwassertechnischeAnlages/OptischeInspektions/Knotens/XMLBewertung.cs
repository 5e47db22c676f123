/*
 * Maps a Bewertung to and from XML. Load fills a new Bewertung attached to the given Knoten parent
 * from the child elements of a node. Save writes one element holding only the fields whose IsSet
 * flag is true. Both methods take the child element names from the same Bewertung path constants,
 * so each field uses one name for reading and writing. Every query in Load is built as "ns:" plus
 * a path name, so nsmgr must define the prefix "ns"; otherwise SelectSingleNode throws an
 * XPathException.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;
using System.Xml;
using System.Xml.Schema;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Knotens
{
    public class XMLBewertung
    {
        /// <summary>
        /// A missing child element leaves that property as the Bewertung constructor set it, so
        /// absent data never fails the load. Numeric text that int.Parse rejects throws
        /// FormatException or OverflowException out of Load, and no partial Bewertung is returned.
        /// </summary>
        public static Bewertung Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten parent)
        {
            Bewertung info = new(parent);
            // Bewertungsverfahren takes InnerText exactly as found, so an empty element still
            // assigns an empty string. The date and number fields below skip empty text instead.
            var child = node.SelectSingleNode("ns:" + Bewertung.BewertungsverfahrenPath, nsmgr);
            if (child != null)
                info.Bewertungsverfahren = child.InnerText;

            child = node.SelectSingleNode("ns:" + Bewertung.BewertungsdatumPath, nsmgr);
            // The empty-text test keeps blank date elements away from the parser; the text is
            // parsed with the Date variant of IsybauDateTimeFormat.
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.Bewertungsdatum = Isybau2015.GlobalData.ParseDateTime(child.InnerText, IsybauDateTimeFormat.Date);

            child = node.SelectSingleNode("ns:" + Bewertung.MassgebenderSchadenPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.MassgebenderSchaden = child.InnerText;

            child = node.SelectSingleNode("ns:" + Bewertung.MassgebendeQuantifizierungPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.MassgebendeQuantifizierung = Isybau2015.GlobalData.ParseDouble(child.InnerText);

            // The four integer fields use int.Parse with its default number style, which allows
            // surrounding whitespace but no decimal point. For example, " 3 " gives 3, while "3.0"
            // throws FormatException.
            child = node.SelectSingleNode("ns:" + Bewertung.ZahlVorlaeufigPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.ZahlVorlaeufig = int.Parse(child.InnerText);

            child = node.SelectSingleNode("ns:" + Bewertung.ZusatzpunktePath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.Zusatzpunkte = int.Parse(child.InnerText);

            child = node.SelectSingleNode("ns:" + Bewertung.ZahlEndgueltigPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.ZahlEndgueltig = int.Parse(child.InnerText);

            child = node.SelectSingleNode("ns:" + Bewertung.KlasseAutomatischPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.KlasseAutomatisch = int.Parse(child.InnerText);

            child = node.SelectSingleNode("ns:" + Bewertung.KlasseManuellPath, nsmgr);
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
                info.KlasseManuell = int.Parse(child.InnerText);

            return info;
        }

        /// <summary>
        /// Children are written in the fixed order of these checks, which is the same order in
        /// which Load reads them. A Bewertung with no flag set still produces an empty element.
        /// </summary>
        public static void Save(XmlTextWriter writer, Bewertung bewertung)
        {
            writer.WriteStartElement(Bewertung.RelativePath);
            if (bewertung.BewertungsverfahrenIsSet)
                writer.WriteElementString(Bewertung.BewertungsverfahrenPath, bewertung.Bewertungsverfahren);
            if (bewertung.BewertungsdatumIsSet)
                writer.WriteElementString(Bewertung.BewertungsdatumPath, bewertung.BewertungsdatumFormatted);
            if (bewertung.MassgebenderSchadenIsSet)
                writer.WriteElementString(Bewertung.MassgebenderSchadenPath, bewertung.MassgebenderSchaden);
            if (bewertung.MassgebendeQuantifizierungIsSet)
                writer.WriteElementString(Bewertung.MassgebendeQuantifizierungPath, bewertung.MassgebendeQuantifizierungFormatted);
            if (bewertung.ZahlVorlaeufigIsSet)
                writer.WriteElementString(Bewertung.ZahlVorlaeufigPath, bewertung.ZahlVorlaeufig.ToString());
            if (bewertung.ZusatzpunkteIsSet)
                writer.WriteElementString(Bewertung.ZusatzpunktePath, bewertung.Zusatzpunkte.ToString());
            if (bewertung.ZahlEndgueltigIsSet)
                writer.WriteElementString(Bewertung.ZahlEndgueltigPath, bewertung.ZahlEndgueltig.ToString());
            if (bewertung.KlasseAutomatischIsSet)
                writer.WriteElementString(Bewertung.KlasseAutomatischPath, bewertung.KlasseAutomatisch.ToString());
            if (bewertung.KlasseManuellIsSet)
                writer.WriteElementString(Bewertung.KlasseManuellPath, bewertung.KlasseManuell.ToString());
            writer.WriteEndElement();
        }
    }
}
