/*
 * Converts a manhole and its nested parts between XML and a Schacht object. Load first reads the
 * scalar fields from named child elements. It then looks for the cover, superstructure, lower zone
 * and base elements and hands each node it finds to that part's converter, with the new Schacht as
 * parent. Save mirrors this: scalar elements whose IsSet flag is true come first, then each
 * non-null part is written by its converter, all inside one Schacht.RelativePath element. Both
 * methods need nsmgr to bind the prefix ns used in every query.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using System;
using System.Xml;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
    public class XMLSchacht
    {
        /// <summary>
        /// node must not be null, since it is dereferenced at once. The result is never null
        /// because a new Schacht is returned on every path. No check is made across fields, so for
        /// example ArtEinstieghilfe is read even when Einstieghilfe is false or absent.
        /// </summary>
        public static Schacht? Load(XmlNode? node, XmlNamespaceManager nsmgr, Knoten? parent)
        {
            var s = new Schacht(parent);
            XmlNode? n = node!.SelectSingleNode($"ns:{Schacht.SchachtFunktionPath}", nsmgr);
            // Integer fields are parsed with int.Parse. An empty element is skipped and " 2 "
            // gives 2, while text such as "2.0" throws FormatException, ending the load of this
            // Schacht and its parts.
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.SchachtFunktion = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.SchachttiefePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.Schachttiefe = GlobalData.ParseDouble(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.EinstieghilfePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.Einstieghilfe = GlobalData.ParseBool(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.ArtEinstieghilfePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.ArtEinstieghilfe = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.MaterialSteighilfenPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.MaterialSteighilfen = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.InnenschutzPath}", nsmgr);
            // Innenschutz is assigned as trimmed text whenever its element exists, so an empty
            // element gives an empty string.
            if (n != null) s.Innenschutz = n.InnerText.Trim();

            n = node!.SelectSingleNode($"ns:{Schacht.AnzahlAnschluessePath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.AnzahlAnschluesse = int.Parse(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.UebergabeschachtPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.Uebergabeschacht = GlobalData.ParseBool(n.InnerText);

            n = node!.SelectSingleNode($"ns:{Schacht.AnzahlDeckelPath}", nsmgr);
            if (n != null && !string.IsNullOrEmpty(n.InnerText)) s.AnzahlDeckel = int.Parse(n.InnerText);

            // Part lookups use each part class's RelativePath, the same name that part's Save
            // writes as its wrapper, so a saved Schacht reloads its parts. A part whose element is
            // missing stays as the new Schacht left it.
            n = node!.SelectSingleNode($"ns:{Abdeckung.RelativePath}", nsmgr);
            // s is passed as parent only after all scalar fields are filled, so each part's loader
            // receives a Schacht whose own values are already set.
            if (n != null) s.Abdeckung = XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLAbdeckung.Load(n, nsmgr, s);
            n = node!.SelectSingleNode($"ns:{Aufbau.RelativePath}", nsmgr);
            if (n != null) s.Aufbau = XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLAufbau.Load(n, nsmgr, s);
            n = node!.SelectSingleNode($"ns:{UntereSchachtzone.RelativePath}", nsmgr);
            if (n != null) s.UntereSchachtzone = XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLUntereSchachtzone.Load(n, nsmgr, s);
            n = node!.SelectSingleNode($"ns:{Unterteil.RelativePath}", nsmgr);
            if (n != null) s.Unterteil = XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLUnterteil.Load(n, nsmgr, s);

            return s;
        }
        public static void Save(XmlTextWriter writer, Schacht s)
        {
            writer.WriteStartElement(Schacht.RelativePath);
            if (s.SchachtFunktionIsSet)
            {
                writer.WriteStartElement(Schacht.SchachtFunktionPath);
                writer.WriteString(s.SchachtFunktion.ToString()!);
                writer.WriteEndElement();
            }
            if (s.SchachttiefeIsSet)
            {
                writer.WriteStartElement(Schacht.SchachttiefePath);
                // Depth comes from SchachttiefeFormatted, which must be non-null when
                // SchachttiefeIsSet is true, or Trim throws.
                writer.WriteString(s.SchachttiefeFormatted!.Trim());
                writer.WriteEndElement();
            }
            if (s.EinstieghilfeIsSet)
            {
                writer.WriteStartElement(Schacht.EinstieghilfePath);
                writer.WriteString(s.Einstieghilfe.ToIsybauString());
                writer.WriteEndElement();
            }
            if (s.ArtEinstieghilfeIsSet)
            {
                writer.WriteStartElement(Schacht.ArtEinstieghilfePath);
                writer.WriteString(s.ArtEinstieghilfe.ToString()!);
                writer.WriteEndElement();
            }
            if (s.MaterialSteighilfenIsSet)
            {
                writer.WriteStartElement(Schacht.MaterialSteighilfenPath);
                writer.WriteString(s.MaterialSteighilfen.ToString()!);
                writer.WriteEndElement();
            }
            if (s.InnenschutzIsSet)
            {
                writer.WriteStartElement(Schacht.InnenschutzPath);
                writer.WriteString(s.Innenschutz);
                writer.WriteEndElement();
            }
            if (s.AnzahlAnschluesseIsSet)
            {
                writer.WriteStartElement(Schacht.AnzahlAnschluessePath);
                writer.WriteString(s.AnzahlAnschluesse.ToString()!);
                writer.WriteEndElement();
            }
            if (s.UebergabeschachtIsSet)
            {
                writer.WriteStartElement(Schacht.UebergabeschachtPath);
                writer.WriteString(s.Uebergabeschacht.ToIsybauString());
                writer.WriteEndElement();
            }
            if (s.AnzahlDeckelIsSet)
            {
                writer.WriteStartElement(Schacht.AnzahlDeckelPath);
                writer.WriteString(s.AnzahlDeckel.ToString()!);
                writer.WriteEndElement();
            }
            // Parts are written only when non-null and always after all scalar elements. They
            // follow the order cover, superstructure, lower zone, base, the same order in which
            // Load reads them.
            if (s.Abdeckung != null)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLAbdeckung.Save(writer,
                    s.Abdeckung);
            if (s.Aufbau != null)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLAufbau.Save(writer,
                    s.Aufbau);
            if (s.UntereSchachtzone != null)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.
                    XMLUntereSchachtzone.Save(writer, s.UntereSchachtzone);
            if (s.Unterteil != null)
                XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.XMLUnterteil.Save(writer,
                    s.Unterteil);
            // Closes the Schacht wrapper after the parts, so each part's own wrapper ends up
            // nested inside it.
            writer.WriteEndElement();
        }
    }
}
