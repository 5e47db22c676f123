/*
 * Maps the Bewertung element of a pipe inspection to and from a Bewertung object. Load reads each
 * child element independently, so absent fields keep the object's defaults. Save writes only the
 * fields whose IsSet flag is true, in the same order Load reads them, so an assessment that is
 * loaded and saved keeps its element order.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs
{
    public class XMLBewertung
    {
        public static Bewertung Load(XmlNode node, XmlNamespaceManager nsmgr, Rohrleitung parent)
        {
            var ret = new Bewertung(parent);

            XmlNode n;

            // Every numeric field follows this pattern: a missing or empty element is skipped. For
            // example, <ZahlVorlaeufig/> leaves ZahlVorlaeufig unset, while
            // <ZahlVorlaeufig>12</ZahlVorlaeufig> sets it to 12. Text that is not an integer makes
            // int.Parse throw FormatException, which propagates out of Load.
            n = node.SelectSingleNode("ns:" + Bewertung.BewertungsverfahrenPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Bewertungsverfahren = int.Parse(n.InnerText);

            // Dates go through GlobalData.ParseDateTime with the date-only format.
            n = node.SelectSingleNode("ns:" + Bewertung.BewertungsdatumPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Bewertungsdatum = GlobalData.ParseDateTime(n.InnerText, IsybauDateTimeFormat.Date);

            n = node.SelectSingleNode("ns:" + Bewertung.MassgebenderSchadenPath, nsmgr);
            // Unlike the numeric fields, an empty element is accepted here and stores an empty
            // string.
            if (n != null)
                ret.MassgebenderSchaden = n.InnerText;

            // This decimal value goes through GlobalData.ParseDouble instead of int.Parse.
            n = node.SelectSingleNode("ns:" + Bewertung.MassgebendeQuantifizierungPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.MassgebendeQuantifizierung = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode("ns:" + Bewertung.ZahlVorlaeufigPath, nsmgr);
            if (n != null   && !string.IsNullOrEmpty(n.InnerText))
                ret.ZahlVorlaeufig = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Bewertung.ZusatzpunktePath, nsmgr);
            if (n != null  && !string.IsNullOrEmpty(n.InnerText))
                ret.Zusatzpunkte = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Bewertung.ZahlEndgueltigPath, nsmgr);
            if (n != null  && !string.IsNullOrEmpty(n.InnerText))
                ret.ZahlEndgueltig = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Bewertung.KlasseAutomatischPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.KlasseAutomatisch = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Bewertung.KlasseManuellPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.KlasseManuell= int.Parse(n.InnerText);

            return ret;
        }

        /// <summary>
        /// Opens the Bewertung element and closes it after the optional children, so an assessment
        /// with no field set is still written as an empty element.
        /// </summary>
        public static void Save(XmlTextWriter writer, Bewertung b)
        {
            writer.WriteStartElement(Bewertung.RelativePath);

            if (b.BewertungsverfahrenIsSet)
                writer.WriteElementString(Bewertung.BewertungsverfahrenPath, b.Bewertungsverfahren.ToString());

            // The date and the quantification are written from their Formatted properties, while
            // the integer fields use plain ToString.
            if (b.BewertungsdatumIsSet)
                writer.WriteElementString(Bewertung.BewertungsdatumPath, b.BewertungsdatumFormatted);

            if (b.MassgebenderSchadenIsSet)
                writer.WriteElementString(Bewertung.MassgebenderSchadenPath, b.MassgebenderSchaden);

            if (b.MassgebendeQuantizifierungIsSet)
                writer.WriteElementString(Bewertung.MassgebendeQuantifizierungPath, b.MassgebendeQuantifizierungFormatted);

            if (b.ZahlVorlaeufigIsSet)
                writer.WriteElementString(Bewertung.ZahlVorlaeufigPath, b.ZahlVorlaeufig.ToString());

            if (b.ZusatzpunkteIsSet)
                writer.WriteElementString(Bewertung.ZusatzpunktePath, b.Zusatzpunkte.ToString());

            if (b.ZahlEndgueltigIsSet)
                writer.WriteElementString(Bewertung.ZahlEndgueltigPath, b.ZahlEndgueltig.ToString());

            if (b.KlasseAutomatischIsSet)
                writer.WriteElementString(Bewertung.KlasseAutomatischPath, b.KlasseAutomatisch.ToString());

            if (b.KlasseManuellIsSet)
                writer.WriteElementString(Bewertung.KlasseManuellPath, b.KlasseManuell.ToString());

            writer.WriteEndElement();
        }
    }
}
