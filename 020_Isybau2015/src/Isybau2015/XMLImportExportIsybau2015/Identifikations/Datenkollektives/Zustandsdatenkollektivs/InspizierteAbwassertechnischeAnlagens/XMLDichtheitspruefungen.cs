/*
 * Maps the Dichtheitspruefungen element of an inspected object to and from a Dichtheitspruefungen
 * object. Load treats every child element as optional and converts each by type. Integers use
 * int.Parse, the date uses GlobalData.ParseDateTime, the result uses GlobalData.ParseBool and the
 * length uses GlobalData.ParseDouble. Save writes the fields back in the same order, usually only
 * those whose IsSet flag is true.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp;
using System.Xml;


namespace Isybau2015.XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens
{
    public class XMLDichtheitspruefungen
    {
        public static Dichtheitspruefungen Load(XmlNode node,XmlNamespaceManager nsmgr, InspizierteAbwassertechnischeAnlagen parent)
        {
            var ret = new Dichtheitspruefungen(parent);

            XmlNode n;

            // A missing or empty element leaves the field untouched, and non-integer text makes
            // int.Parse throw FormatException out of Load.
            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.AuftragskennungPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Auftragskennung = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefgrundPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefgrund = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefvorschriftPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefvorschrift = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefdatumPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefdatum = GlobalData.ParseDateTime(n.InnerText, IsybauDateTimeFormat.Date);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.GeraetefuehrerPath, nsmgr);
            // There is no emptiness check here, so an empty element sets Geraetefuehrer to an
            // empty string.
            if (n != null)
                ret.Geraetefuehrer = n.InnerText;

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefverfahrenPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefverfahren = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefumfangPath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefumfang = int.Parse(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PruefergebnisPath, nsmgr);
            // The text is converted by GlobalData.ParseBool, so the accepted spellings are decided
            // by that helper.
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Pruefergebnis = GlobalData.ParseBool(n.InnerText);

            n = node.SelectSingleNode("ns:" + Dichtheitspruefungen.PrueflaengePath, nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText))
                ret.Prueflaenge = GlobalData.ParseDouble(n.InnerText);

            return ret;
        }

        public static void Save(XmlTextWriter writer, Dichtheitspruefungen d)
        { 
            // The element is opened before any field, so a test with nothing set is still written
            // as an empty Dichtheitspruefungen element.
            writer.WriteStartElement(Dichtheitspruefungen.RelativePath);             

            if (d.AuftragskennungIsSet)
                writer.WriteElementString(Dichtheitspruefungen.AuftragskennungPath, d.Auftragskennung.ToString());

            if (d.PruefgrundIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PruefgrundPath, d.Pruefgrund.ToString());

            if (d.PruefvorschriftIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PruefvorschriftPath, d.Pruefvorschrift.ToString());

            // The date is guarded by PruefdatumFormatted being non-null rather than by an IsSet
            // flag. The value is then formatted again from Pruefdatum with the date-only format.
            if (d.PruefdatumFormatted != null)
                writer.WriteElementString(Dichtheitspruefungen.PruefdatumPath, GlobalData.ToString(d.Pruefdatum,IsybauDateTimeFormat.Date));

            if (d.GeraetefuehrerIsSet)
                writer.WriteElementString(Dichtheitspruefungen.GeraetefuehrerPath, d.Geraetefuehrer);

            if (d.PruefverfahrenIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PruefverfahrenPath, d.Pruefverfahren.ToString());

            if (d.PruefumfangIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PruefumfangPath, d.Pruefumfang.ToString());

            if (d.PruefergebnisIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PruefergebnisPath, d.PruefergebnisFormatted);

            // The length is formatted through GlobalData.ToString with the fixed arguments shown,
            // so the written text depends on that helper rather than on the double's own ToString.
            if (d.PrueflaengeIsSet)
                writer.WriteElementString(Dichtheitspruefungen.PrueflaengePath, GlobalData.ToString(d.Prueflaenge, 6, 2, true));

            writer.WriteEndElement();
        }
    }
}
