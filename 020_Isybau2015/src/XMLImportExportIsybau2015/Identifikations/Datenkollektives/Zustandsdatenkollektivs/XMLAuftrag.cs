/*
 * Converts an Auftrag element of a Zustandsdatenkollektiv between XML and the Auftrag model. Load
 * creates a new Auftrag bound to the given parent and copies each child element it finds into the
 * matching property, parsing integers and dates. Save writes the element back with one child for
 * each property whose IsSet flag is true. Both directions take element names from the same Auftrag
 * path constants, so Save writes a property under the name Load reads it from.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using System;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    public class XMLAuftrag
    {

        #region Static Methods
        /// <summary>
        /// Every lookup is a separate SelectSingleNode relative to node, so the order of children
        /// in the input does not matter. A missing element leaves the property as the new Auftrag
        /// has it. nsmgr must bind the prefix "ns", since each query is "ns:" plus a path.
        /// </summary>
        public static Auftrag Load(XmlNode node,XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv parent)
        {
            Auftrag auftrag = new Auftrag(parent);
            {
                // Text properties take InnerText as it is, so an empty element assigns an empty
                // string instead of being skipped.
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragsbezeichnungPath, nsmgr);
                if (tmpNode != null)
                    auftrag.Auftragsbezeichnung = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragsnummerPath, nsmgr);
                if (tmpNode != null)
                    auftrag.Auftragsnummer = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragskennungPath, nsmgr);
                // Integer and date fields also skip empty text, which Int32.Parse would reject.
                // Text such as "A1", or a number above Int32.MaxValue, still throws
                // FormatException or OverflowException and aborts the whole load.
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.Auftragskennung = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragsdatumPath, nsmgr);
                // Both dates use the Date format, the same one Save passes to GlobalData.ToString,
                // so a date read here is written back in that form.
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.Auftragsdatum = GlobalData.ParseDateTime(tmpNode.InnerText, IsybauDateTimeFormat.Date);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragsartPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.Auftragsart = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.InspektionsortPath, nsmgr);
                if (tmpNode != null)
                    auftrag.Inspektionsort = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.InspektionszweckPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.Inspektionszweck = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.KodiersystemPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.Kodiersystem = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.AuftragnehmerPath, nsmgr);
                if (tmpNode != null)
                    auftrag.Auftragnehmer = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.SystemnamePath, nsmgr);
                if (tmpNode != null)
                    auftrag.Systemname = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.VersionPath, nsmgr);
                if (tmpNode != null)
                    auftrag.Version = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Auftrag.InspektionsdatumEndePath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    auftrag.InspektionsdatumEnde = GlobalData.ParseDateTime(tmpNode.InnerText, IsybauDateTimeFormat.Date);
            }
            return auftrag;
        }
        /// <summary>
        /// The order of the IsSet checks below fixes the order of children in the output, whatever
        /// order Load found them in.
        /// </summary>
        public static void Save(XmlTextWriter writer, Auftrag b)
        {
            writer.WriteStartElement(Auftrag.RelativePath);


            if (b.AuftragsbezeichnungIsSet)
                writer.WriteElementString(Auftrag.AuftragsbezeichnungPath, GlobalData.ToString(b.Auftragsbezeichnung));
            if (b.AuftragsnummerIsSet)
                writer.WriteElementString(Auftrag.AuftragsnummerPath, GlobalData.ToString(b.Auftragsnummer));
            // Integer fields use the GlobalData.ToString overload with two extra arguments, and
            // the first of them differs per field: 6 here, 1 for Auftragsart and Inspektionszweck,
            // 2 for Kodiersystem. Text fields use the one-argument overload.
            if (b.AuftragskennungIsSet)
                writer.WriteElementString(Auftrag.AuftragskennungPath, GlobalData.ToString(b.Auftragskennung, 6, true));
            if (b.AuftragsdatumIsSet)
                writer.WriteElementString(Auftrag.AuftragsdatumPath, GlobalData.ToString(b.Auftragsdatum, IsybauDateTimeFormat.Date));
            if (b.AuftragsartIsSet)
                writer.WriteElementString(Auftrag.AuftragsartPath, GlobalData.ToString(b.Auftragsart, 1, true));
            if (b.InspektionsortIsSet)
                writer.WriteElementString(Auftrag.InspektionsortPath, GlobalData.ToString(b.Inspektionsort));
            if (b.InspektionszweckIsSet)
                writer.WriteElementString(Auftrag.InspektionszweckPath, GlobalData.ToString(b.Inspektionszweck, 1, true));
            if (b.KodiersystemIsSet)
                writer.WriteElementString(Auftrag.KodiersystemPath, GlobalData.ToString(b.Kodiersystem, 2, true));
            if (b.AuftragnehmerIsSet)
                writer.WriteElementString(Auftrag.AuftragnehmerPath, GlobalData.ToString(b.Auftragnehmer));
            if (b.SystemnameIsSet)
                writer.WriteElementString(Auftrag.SystemnamePath, GlobalData.ToString(b.Systemname));
            if (b.VersionIsSet)
                writer.WriteElementString(Auftrag.VersionPath, GlobalData.ToString(b.Version));
            if (b.InspektionsdatumEndeIsSet)
                writer.WriteElementString(Auftrag.InspektionsdatumEndePath, GlobalData.ToString(b.InspektionsdatumEnde, IsybauDateTimeFormat.Date));
  
            // Closes the Auftrag element opened at the start, so every child written above stays
            // inside it.
            writer.WriteEndElement();
        }
        #endregion Static Methods
    }
}
