/*
 * Reads and writes the cover part of a manhole between an XmlNode and an Abdeckung object. Load
 * looks up each known child element by its path constant under the prefix ns, converts its text to
 * a string, int, double or bool and assigns it. Elements may therefore appear in any order, and
 * missing ones leave their property untouched. Save does the reverse for properties whose IsSet
 * flag is true, inside one wrapper element named by Abdeckung.RelativePath, and XMLSchacht calls
 * both methods.
 */
using System;
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
    public class XMLAbdeckung
    {
        /// <summary>
        /// node must be non-null despite its nullable type, because the first lookup dereferences
        /// it and would throw NullReferenceException. nsmgr must bind the prefix ns. A new
        /// Abdeckung is returned on every path, so the nullable result is never null unless an
        /// exception escapes.
        /// </summary>
        public static Abdeckung? Load(XmlNode? node, XmlNamespaceManager nsmgr, Schacht? parent)
        {
            var a = new Abdeckung(parent);
            // SelectSingleNode returns only the first matching child, so a repeated element
            // contributes just its first occurrence.
            XmlNode? n = node!.SelectSingleNode($"ns:{Abdeckung.DeckelformPath}", nsmgr);
            if (n != null) a.Deckelform = n.InnerText.Trim();

            n = node.SelectSingleNode($"ns:{Abdeckung.DeckeltypPath}", nsmgr);
            // An empty element is skipped, but text such as " 4 " still parses to 4 because
            // int.Parse allows surrounding white space. Non-numeric text throws FormatException
            // and aborts the whole load.
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.Deckeltyp = int.Parse(n.InnerText);

            n = node.SelectSingleNode($"ns:{Abdeckung.LaengeDeckelPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.LaengeDeckel = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode($"ns:{Abdeckung.BreiteDeckelPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.BreiteDeckel = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode($"ns:{Abdeckung.AbdeckungsklassePath}", nsmgr);
            // String fields are assigned whenever the element exists, so an empty element yields
            // an empty string rather than leaving the property as it was.
            if (n != null) a.Abdeckungsklasse = n.InnerText.Trim();

            n = node.SelectSingleNode($"ns:{Abdeckung.MaterialAbdeckungPath}", nsmgr);
            if (n != null) a.MaterialAbdeckung = n.InnerText.Trim();

            n = node.SelectSingleNode($"ns:{Abdeckung.AnzahlAuflageringePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.AnzahlAuflageringe = int.Parse(n.InnerText);

            n = node.SelectSingleNode($"ns:{Abdeckung.HoeheAuflageringePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.HoeheAuflageringe = int.Parse(n.InnerText);

            n = node.SelectSingleNode($"ns:{Abdeckung.SchmutzfaengerPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.Schmutzfaenger = GlobalData.ParseBool(n.InnerText);

            return a;
        }
        public static void Save(XmlTextWriter writer, Abdeckung a)
        {
            // The wrapper element is written even if no property is set, which gives an empty
            // Abdeckung element. The order of the blocks below is the output order of the
            // children.
            writer.WriteStartElement(Abdeckung.RelativePath);
            if (a.DeckelformIsSet)
            {
                writer.WriteStartElement(Abdeckung.DeckelformPath);
                writer.WriteString(a.Deckelform);
                writer.WriteEndElement();
            }
            if (a.DeckeltypIsSet)
            {
                writer.WriteStartElement(Abdeckung.DeckeltypPath);
                writer.WriteString(a.Deckeltyp.ToString());
                writer.WriteEndElement();
            }
            if (a.LaengeDeckelIsSet)
            {
                writer.WriteStartElement(Abdeckung.LaengeDeckelPath);
                // The null-forgiving operator relies on the formatted text being non-null whenever
                // LaengeDeckelIsSet is true; a null would throw NullReferenceException at Trim.
                writer.WriteString(a.LaengeDeckelFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (a.BreiteDeckelIsSet)
            {
                writer.WriteStartElement(Abdeckung.BreiteDeckelPath);
                writer.WriteString(a.BreiteDeckelFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (a.AbdeckungsklasseIsSet)
            {
                writer.WriteStartElement(Abdeckung.AbdeckungsklassePath);
                writer.WriteString(a.Abdeckungsklasse);
                writer.WriteEndElement();
            }
            if (a.MaterialAbdeckungIsSet)
            {
                writer.WriteStartElement(Abdeckung.MaterialAbdeckungPath);
                writer.WriteString(a.MaterialAbdeckung);
                writer.WriteEndElement();
            }
            if (a.AnzahlAuflageringeIsSet)
            {
                writer.WriteStartElement(Abdeckung.AnzahlAuflageringePath);
                writer.WriteString(a.AnzahlAuflageringe.ToString()!);
                writer.WriteEndElement();
            }
            if (a.HoeheAuflageringeIsSet)
            {
                writer.WriteStartElement(Abdeckung.HoeheAuflageringePath);
                writer.WriteString(a.HoeheAuflageringe.ToString()!);
                writer.WriteEndElement();
            }
            if (a.SchmutzfaengerIsSet)
            {
                writer.WriteStartElement(Abdeckung.SchmutzfaengerPath);
                writer.WriteString(a.Schmutzfaenger.ToIsybauString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
