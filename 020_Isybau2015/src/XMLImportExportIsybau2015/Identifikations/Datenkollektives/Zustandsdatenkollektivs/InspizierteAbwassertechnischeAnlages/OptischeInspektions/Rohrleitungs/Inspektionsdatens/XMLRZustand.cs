/*
 * Reads and writes one inspection-condition record (RZustand) of a pipe inspection as XML. Load
 * looks up each child element of the given node by name with an "ns"-prefixed XPath query. It
 * copies the text of the elements it finds into a new RZustand tied to the parent Rohrleitung,
 * parsing numbers and booleans, and for each of the choice groups it takes the first alternative
 * element it finds. Save does the reverse: it wraps the record in one element and writes a child
 * only where the matching IsSet flag, or for Klassifizierung a non-null value, says a value
 * exists. Both methods hand the nested Klassifizierung to XMLKlassifizierung, and Save emits
 * children in the order Load queries them.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.XMLImportExportIsybau2015.Iden.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using MyLog;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions.Rohrleitungs.Inspektionsdatens
{
    /// <summary>
    /// Stateless helper: both methods are static and share nothing but the path constants on
    /// RZustand and Klassifizierung, so callers may use them independently and in any order.
    /// </summary>
    public class XMLRZustand
    {
        /// <summary>
        /// nsmgr must define the prefix "ns" for the namespace the input uses, because every query
        /// below is "ns:" plus a path constant and XPath throws for an undefined prefix.
        /// SelectSingleNode returns only the first match, so any repeated element after the first
        /// is ignored. A missing element leaves the property untouched, while an element that is
        /// present but empty still assigns an empty string to a text field.
        /// </summary>
        public static RZustand Load(XmlNode node, XmlNamespaceManager nsmgr, Rohrleitung parent)
        {
            // The record is created with its parent before any parsing, so the parent link exists
            // while fields are filled; if parsing fails, this half-filled object is dropped and
            // never returned.
            RZustand r = new(parent);
            try
            {
                // Numeric fields are skipped both when absent and when empty, so an empty Station
                // element and no Station element give the same result; the text format accepted is
                // decided by GlobalData.ParseDouble.
                XmlNode child = node.SelectSingleNode("ns:" + RZustand.StationPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.Station = GlobalData.ParseDouble(child.InnerText);
                // The four time-reference alternatives are tried in a fixed order: Timecode,
                // Frame, Videozaehler, Parameter. The first one present wins, so an input carrying
                // both a Timecode and a Frame element yields only the Timecode value. The
                // selection is recorded even when the element is empty, and in that case no value
                // is assigned.
                child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementTimecodePathTimeCode, nsmgr);
                if (child is not null)
                {
                    r.SetAuswahlelement(AuswahlElementTimeCode.Timecode);
                    // int.Parse throws for text such as "12.5" or "3000000000" (outside Int32),
                    // which reaches the catch below and aborts loading the whole record.
                    if (!string.IsNullOrEmpty(child.InnerText))
                        r.AuswahlelementTimecode = int.Parse(child.InnerText);
                }
                else
                {
                    child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementTimecodePathFrame, nsmgr);
                    if (child is not null)
                    {
                        r.SetAuswahlelement(AuswahlElementTimeCode.Frame);
                        if (!string.IsNullOrEmpty(child.InnerText))
                            r.AuswahlelementTimecode = int.Parse(child.InnerText);
                    }
                    else
                    {
                        child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementTimecodePathVideozaehler, nsmgr);
                        if (child is not null)
                        {
                            r.SetAuswahlelement(AuswahlElementTimeCode.Videozaehler);
                            if (!string.IsNullOrEmpty(child.InnerText))
                                r.AuswahlelementTimecode = int.Parse(child.InnerText);
                        }
                        else
                        {
                            // Parameter is the only time-reference alternative stored as text, and
                            // it is assigned even when empty; Save reads it back with a string
                            // cast, while the other three are read back with an int cast.
                            child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementTimecodePathParameter, nsmgr);
                            if (child is not null)
                            {
                                r.SetAuswahlelement(AuswahlElementTimeCode.Parameter);
                                r.AuswahlelementTimecode = child.InnerText;
                            }
                        }
                    }
                }
                // Plain text fields copy InnerText as is, without trimming, so any whitespace
                // inside the element is kept.
                child = node.SelectSingleNode("ns:" + RZustand.InspektionsKodePath, nsmgr);
                if (child is not null)
                    r.InspektionsKode = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.Charakterisierung1Path, nsmgr);
                if (child is not null)
                    r.Charakterisierung1 = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.Charakterisierung2Path, nsmgr);
                if (child is not null)
                    r.Charakterisierung2 = child.InnerText;
                // Verbindung is parsed by GlobalData.ParseBool and written by ToIsybauString, so
                // those two must agree on the textual form for a load and save to round-trip.
                child = node.SelectSingleNode("ns:" + RZustand.VerbindungPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.Verbindung = GlobalData.ParseBool(child.InnerText);
                // Quantification 1 prefers the numeric element; the text element is read only when
                // no numeric one exists. The text variant stores the raw string in the same
                // Auswahlelement1Numerisch property, and Save tells the two forms apart through
                // Auswahlelement1NumerischSelected.
                child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementQuantifizierungPath1Numerisch, nsmgr);
                if (child is not null)
                {
                    r.SetAuswahlelement1(AuswahlElementQuantifizierung.QuantifizierungNumerisch);
                    if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                        r.Auswahlelement1Numerisch = GlobalData.ParseDouble(child.InnerText);
                }
                else
                {
                    child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementQuantifizierungPath1Text, nsmgr);
                    if (child is not null)
                    {
                        r.SetAuswahlelement1(AuswahlElementQuantifizierung.QuantifizierungText);
                        if (!string.IsNullOrEmpty(child.InnerText))
                            r.Auswahlelement1Numerisch = child.InnerText;
                    }
                }
                // Quantification 2 follows the same numeric-first rule as quantification 1, on its
                // own paths, selection and property.
                child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementQuantifizierungPath2Numerisch, nsmgr);
                if (child is not null)
                {
                    r.SetAuswahlelement2(AuswahlElementQuantifizierung.QuantifizierungNumerisch);
                    if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                        r.Auswahlelement2Numerisch = GlobalData.ParseDouble(child.InnerText);
                }
                else
                {
                    child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementQuantifizierungPath2Text, nsmgr);
                    if (child is not null)
                    {
                        r.SetAuswahlelement2(AuswahlElementQuantifizierung.QuantifizierungText);
                        if (!string.IsNullOrEmpty(child.InnerText))
                            r.Auswahlelement2Numerisch = child.InnerText;
                    }
                }
                child = node.SelectSingleNode("ns:" + RZustand.StreckenschadenPath, nsmgr);
                if (child is not null)
                    r.Streckenschaden = child.InnerText;
                // StreckenschadenLfdNr, PositionVon, PositionBis, QZustandSanierung and Gruppe are
                // all parsed with int.Parse under the same skip-on-empty rule as Station.
                child = node.SelectSingleNode("ns:" + RZustand.StreckenschadenLfdNrPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.StreckenschadenLfdNr = int.Parse(child.InnerText);
                child = node.SelectSingleNode("ns:" + RZustand.PositionVonPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.PositionVon = int.Parse(child.InnerText);
                child = node.SelectSingleNode("ns:" + RZustand.PositionBisPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.PositionBis = int.Parse(child.InnerText);
                child = node.SelectSingleNode("ns:" + RZustand.GrundAbbruchPath, nsmgr);
                if (child is not null)
                    r.GrundAbbruch = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.BezeichnungSanierungPath, nsmgr);
                if (child is not null)
                    r.BezeichnungSanierung = child.InnerText;
                // Of the two renovation alternatives, BAK is checked first and BAL only when BAK
                // is absent; unlike the quantification text variants, the value is assigned even
                // when the element is empty.
                child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementSanierungPathBAK, nsmgr);
                if (child is not null)
                {
                    r.SetAuswahlelement(AuswahlElementSanierung.BAKZustandSanierung);
                    r.AuswahlelementSanierung = child.InnerText;
                }
                else
                {
                    child = node.SelectSingleNode("ns:" + RZustand.AuswahlelementSanierungPathBAL, nsmgr);
                    if (child is not null)
                    {
                        r.SetAuswahlelement(AuswahlElementSanierung.BALZustandSanierung);
                        r.AuswahlelementSanierung = child.InnerText;
                    }
                }
                child = node.SelectSingleNode("ns:" + RZustand.QZustandSanierungPath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.QZustandSanierung = int.Parse(child.InnerText);
                child = node.SelectSingleNode("ns:" + RZustand.RVerfahrenSanierungPath, nsmgr);
                if (child is not null)
                    r.RVerfahrenSanierung = child.InnerText;
                // The three photo fields are independent strings; each is copied only when its own
                // element exists, and none depends on the others.
                child = node.SelectSingleNode("ns:" + RZustand.FotodateiPath, nsmgr);
                if (child is not null)
                    r.Fotodatei = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.FotoSpeichermediumPath, nsmgr);
                if (child is not null)
                    r.FotoSpeichermedium = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.FotonummerPath, nsmgr);
                if (child is not null)
                    r.Fotonummer = child.InnerText;
                child = node.SelectSingleNode("ns:" + RZustand.KommentarPath, nsmgr);
                if (child is not null)
                    r.Kommentar = child.InnerText;
                // Klassifizierung is found through its own RelativePath constant and parsed by
                // XMLKlassifizierung.Load with this record as parent, so the rules for that
                // subtree are kept there.
                child = node.SelectSingleNode("ns:" + Klassifizierung.RelativePath, nsmgr);
                if (child is not null)
                    r.Klassifizierung = XMLKlassifizierung.Load(child, nsmgr, r);
                child = node.SelectSingleNode("ns:" + RZustand.GruppePath, nsmgr);
                if (child is not null && !string.IsNullOrEmpty(child.InnerText))
                    r.Gruppe = int.Parse(child.InnerText);
                return r;
            }
            catch
            {
                // Any failure, from a parse, an XPath query or XMLKlassifizierung, is logged with
                // this fixed message and rethrown with a bare throw, so the caller still receives
                // the original exception and stack trace.
                MyTraceSource.Error("Error while loading RZustand");
                throw;
            }
        }

        /// <summary>
        /// Writes the record as one element named by RZustand.RelativePath. Element names are
        /// written without a prefix or namespace argument, so they take whatever default namespace
        /// the writer has in scope. Children always come out in the order below, not in the order
        /// of the input Load read, since Load looks elements up by name.
        /// </summary>
        public static void Save(XmlTextWriter writer, RZustand r)
        {
            writer.WriteStartElement(RZustand.RelativePath);

            if (r.StationIsSet)
            {
                writer.WriteStartElement(RZustand.StationPath);
                // StationFormatted is trimmed before writing, which removes any padding the
                // formatting adds around the number.
                writer.WriteString(r.StationFormatted.Trim());
                writer.WriteEndElement();
            }
            if (r.AuswahlelementTimecodeIsSet)
            {
                // Only the selected alternative is written, and its element name comes from the
                // selection. The three numeric kinds are read back with an int cast and the
                // Parameter kind with a string cast, matching what Load stores. A selection
                // outside these four cases writes nothing.
                switch (r.AuswahlelementTimecodeSelected)
                {
                    case AuswahlElementTimeCode.Timecode:
                        writer.WriteStartElement(RZustand.AuswahlelementTimecodePathTimeCode);
                        writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementTimeCode.Frame:
                        writer.WriteStartElement(RZustand.AuswahlelementTimecodePathFrame);
                        writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementTimeCode.Videozaehler:
                        writer.WriteStartElement(RZustand.AuswahlelementTimecodePathVideozaehler);
                        writer.WriteString(((int)r.AuswahlelementTimecode).ToString());
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementTimeCode.Parameter:
                        writer.WriteStartElement(RZustand.AuswahlelementTimecodePathParameter);
                        writer.WriteString((string)r.AuswahlelementTimecode);
                        writer.WriteEndElement();
                        break;
                }
            }
            // Each text field has its own IsSet flag and is written as the stored string
            // unchanged; if the flag is set for an empty string, an empty element is produced.
            if (r.InspektionsKodeIsSet)
            {
                writer.WriteStartElement(RZustand.InspektionsKodePath);
                writer.WriteString(r.InspektionsKode);
                writer.WriteEndElement();
            }
            if (r.Charakterisierung1IsSet)
            {
                writer.WriteStartElement(RZustand.Charakterisierung1Path);
                writer.WriteString(r.Charakterisierung1);
                writer.WriteEndElement();
            }
            if (r.Charakterisierung2IsSet)
            {
                writer.WriteStartElement(RZustand.Charakterisierung2Path);
                writer.WriteString(r.Charakterisierung2);
                writer.WriteEndElement();
            }
            if (r.VerbindungIsSet)
            {
                writer.WriteStartElement(RZustand.VerbindungPath);
                writer.WriteString(r.Verbindung.ToIsybauString());
                writer.WriteEndElement();
            }
            if (r.Auswahlelement1NumerischIsSet)
            {
                // As with the time reference, the Selected value picks the element name. The
                // numeric form is written through Auswahlelement1NumerischFormatted and trimmed,
                // and the text form is written as the stored string.
                switch (r.Auswahlelement1NumerischSelected)
                {
                    case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                        writer.WriteStartElement(RZustand.AuswahlelementQuantifizierungPath1Numerisch);
                        writer.WriteString(r.Auswahlelement1NumerischFormatted.Trim());
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementQuantifizierung.QuantifizierungText:
                        writer.WriteStartElement(RZustand.AuswahlelementQuantifizierungPath1Text);
                        writer.WriteString((string)r.Auswahlelement1Numerisch);
                        writer.WriteEndElement();
                        break;
                }
            }
            if (r.Auswahlelement2NumerischIsSet)
            {
                // Quantification 2 is written by the same rule as quantification 1, using
                // Auswahlelement2NumerischSelected and its own paths.
                switch (r.Auswahlelement2NumerischSelected)
                {
                    case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                        writer.WriteStartElement(RZustand.AuswahlelementQuantifizierungPath2Numerisch);
                        writer.WriteString(r.Auswahlelement2NumerischFormatted.Trim());
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementQuantifizierung.QuantifizierungText:
                        writer.WriteStartElement(RZustand.AuswahlelementQuantifizierungPath2Text);
                        writer.WriteString((string)r.Auswahlelement2Numerisch);
                        writer.WriteEndElement();
                        break;
                }
            }
            if (r.StreckenschadenIsSet)
            {
                writer.WriteStartElement(RZustand.StreckenschadenPath);
                writer.WriteString(r.Streckenschaden);
                writer.WriteEndElement();
            }
            if (r.StreckenschadenLfdNrIsSet)
            {
                writer.WriteStartElement(RZustand.StreckenschadenLfdNrPath);
                // Integer fields are written with ToString, the counterpart of the int.Parse calls
                // in Load.
                writer.WriteString(r.StreckenschadenLfdNr.ToString());
                writer.WriteEndElement();
            }
            if (r.PositionVonIsSet)
            {
                writer.WriteStartElement(RZustand.PositionVonPath);
                writer.WriteString(r.PositionVon.ToString());
                writer.WriteEndElement();
            }
            if (r.PositionBisIsSet)
            {
                writer.WriteStartElement(RZustand.PositionBisPath);
                writer.WriteString(r.PositionBis.ToString());
                writer.WriteEndElement();
            }
            if (r.GrundAbbruchIsSet)
            {
                writer.WriteStartElement(RZustand.GrundAbbruchPath);
                writer.WriteString(r.GrundAbbruch);
                writer.WriteEndElement();
            }
            if (r.BezeichnungSanierungIsSet)
            {
                writer.WriteStartElement(RZustand.BezeichnungSanierungPath);
                writer.WriteString(r.BezeichnungSanierung);
                writer.WriteEndElement();
            }
            // BAK and BAL share the single AuswahlelementSanierung value; only the element name
            // depends on the selection, and any other selection writes nothing.
            if (r.AuswahlelementSanierungIsSet)
            {
                switch (r.AuswahlelementSanierungSelected)
                {
                    case AuswahlElementSanierung.BAKZustandSanierung:
                        writer.WriteStartElement(RZustand.AuswahlelementSanierungPathBAK);
                        writer.WriteString(r.AuswahlelementSanierung);
                        writer.WriteEndElement();
                        break;
                    case AuswahlElementSanierung.BALZustandSanierung:
                        writer.WriteStartElement(RZustand.AuswahlelementSanierungPathBAL);
                        writer.WriteString(r.AuswahlelementSanierung);
                        writer.WriteEndElement();
                        break;
                }
            }
            if (r.QZustandSanierungIsSet)
            {
                writer.WriteStartElement(RZustand.QZustandSanierungPath);
                writer.WriteString(r.QZustandSanierung.ToString());
                writer.WriteEndElement();
            }
            if (r.RVerfahrenSanierungIsSet)
            {
                writer.WriteStartElement(RZustand.RVerfahrenSanierungPath);
                writer.WriteString(r.RVerfahrenSanierung);
                writer.WriteEndElement();
            }
            if (r.FotodateiIsSet)
            {
                writer.WriteStartElement(RZustand.FotodateiPath);
                writer.WriteString(r.Fotodatei);
                writer.WriteEndElement();
            }
            if (r.FotoSpeichermediumIsSet)
            {
                writer.WriteStartElement(RZustand.FotoSpeichermediumPath);
                writer.WriteString(r.FotoSpeichermedium);
                writer.WriteEndElement();
            }
            if (r.FotonummerIsSet)
            {
                writer.WriteStartElement(RZustand.FotonummerPath);
                writer.WriteString(r.Fotonummer);
                writer.WriteEndElement();
            }
            if (r.KommentarIsSet)
            {
                writer.WriteStartElement(RZustand.KommentarPath);
                writer.WriteString(r.Kommentar);
                writer.WriteEndElement();
            }
            // Klassifizierung has no IsSet flag: it is written whenever the object exists, and its
            // element and contents come entirely from XMLKlassifizierung.Save.
            if (r.Klassifizierung is not null)
                XMLKlassifizierung.Save(writer, r.Klassifizierung);
            // Gruppe follows Klassifizierung, mirroring the order in which Load queries them.
            if (r.GruppeIsSet)
            {
                writer.WriteStartElement(RZustand.GruppePath);
                writer.WriteString(r.Gruppe.ToString());
                writer.WriteEndElement();
            }

            // Closes the RelativePath element opened at the start; each child above is closed
            // before this, so the writer's nesting stays balanced.
            writer.WriteEndElement();
        }
    }
}
