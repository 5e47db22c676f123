/*
 * Converts the superstructure part of a manhole between XML and an Aufbau object, following the
 * same pattern as the cover converter. Load reads each optional child element by name and parses
 * it. Save writes only the properties whose IsSet flag is true, in a fixed order, inside one
 * Aufbau.RelativePath element. Both methods are driven by XMLSchacht, which passes the owning
 * Schacht as parent.
 */
using System;
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
    public class XMLAufbau
    {
        /// <summary>
        /// Unlike the other loaders here, node and parent are non-nullable parameters. A new Aufbau
        /// is returned on every path, and missing or empty numeric and boolean elements leave their
        /// properties untouched.
        /// </summary>
        public static Aufbau? Load(XmlNode node, XmlNamespaceManager nsmgr, Schacht parent)
        {
            var a = new Aufbau(parent);
            XmlNode? n = node.SelectSingleNode($"ns:{Aufbau.AufbauformPath}", nsmgr);
            if (n != null) a.Aufbauform = n.InnerText.Trim();

            n = node.SelectSingleNode($"ns:{Aufbau.AbdeckplattePath}", nsmgr);
            // Boolean text goes through GlobalData.ParseBool, while Save writes it back with
            // ToIsybauString, so the two must agree on the text form for a round trip.
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.Abdeckplatte = GlobalData.ParseBool(n.InnerText);

            n = node.SelectSingleNode($"ns:{Aufbau.KonusPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.Konus = GlobalData.ParseBool(n.InnerText);

            n = node.SelectSingleNode($"ns:{Aufbau.LaengeAufbauPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.LaengeAufbau = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode($"ns:{Aufbau.BreiteAufbauPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.BreiteAufbau = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode($"ns:{Aufbau.HoeheAufbauPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) a.HoeheAufbau = GlobalData.ParseDouble(n.InnerText);

            n = node.SelectSingleNode($"ns:{Aufbau.MaterialAufbauPath}", nsmgr);
            // MaterialAufbau is trimmed and assigned even when its element is empty, just like
            // Aufbauform.
            if (n != null) a.MaterialAufbau = n.InnerText.Trim();
            return a;
        }
        public static void Save(XmlTextWriter writer, Aufbau a)
        {
            writer.WriteStartElement(Aufbau.RelativePath);
            if (a.AufbauformIsSet)
            {
                writer.WriteStartElement(Aufbau.AufbauformPath);
                writer.WriteString(a.Aufbauform);
                writer.WriteEndElement();
            }
            if (a.AbdeckplatteIsSet)
            {
                writer.WriteStartElement(Aufbau.AbdeckplattePath);
                writer.WriteString(a.Abdeckplatte.ToIsybauString());
                writer.WriteEndElement();
            }
            if (a.KonusIsSet)
            {
                writer.WriteStartElement(Aufbau.KonusPath);
                writer.WriteString(a.Konus.ToIsybauString());
                writer.WriteEndElement();
            }
            if (a.LaengeAufbauIsSet)
            {
                writer.WriteStartElement(Aufbau.LaengeAufbauPath);
                // Length, width and height are emitted from their Formatted properties rather than
                // the raw doubles. Each must be non-null when its IsSet flag is true, or Trim
                // throws.
                writer.WriteString(a.LaengeAufbauFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (a.BreiteAufbauIsSet)
            {
                writer.WriteStartElement(Aufbau.BreiteAufbauPath);
                writer.WriteString(a.BreiteAufbauFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (a.HoeheAufbauIsSet)
            {
                writer.WriteStartElement(Aufbau.HoeheAufbauPath);
                writer.WriteString(a.HoeheAufbauFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (a.MaterialAufbauIsSet)
            {
                writer.WriteStartElement(Aufbau.MaterialAufbauPath);
                writer.WriteString(a.MaterialAufbau);
                writer.WriteEndElement();
            }
            // Closes the Aufbau wrapper opened at the start. Every child element above is already
            // closed, so the writer returns to the level of the enclosing Schacht.
            writer.WriteEndElement();


        }
    }
}
