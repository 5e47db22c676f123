/*
 * Converts one AbwassertechnischeAnlagen record between XML and its object form, including all
 * nested parts. Load reads the scalar fields first, then the Kante or Knoten sub-record, then
 * Lage, Umweltparameter, Geometrie, Sanierung and the Dokument list. It passes the new object as
 * parent to each sub-loader so the children link back to it. Save mirrors this order: scalar
 * fields appear only when their IsSet flag is true, then the Kante or Knoten element, then each
 * non-null sub-record, then a Dokumente wrapper. A load failure is logged with the Objektart label
 * and Objektbezeichnung before being rethrown.
 */
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using System;
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs
{
    public class XMLAbwassertechnischeAnlage
    {
        /// <summary>
        /// Every child is found by name via XPath relative to node, so the input may list children
        /// in any order. A missing child leaves that member untouched.
        /// </summary>
        public static AbwassertechnischeAnlagen Load(XmlNode node, XmlNamespaceManager nsmgr, Stammdatenkollektiv parent)
        {
            var ab = new AbwassertechnischeAnlagen(parent);

            try
            {
                XmlNode n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.ObjektbezeichnungPath, nsmgr);
                if (n != null) ab.Objektbezeichnung = n.InnerText;

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.ObjektartPath, nsmgr);
                // Objektart, ReihenfolgeID and Status are integers. Empty text is skipped, and
                // non-numeric text throws and lands in the catch.
                if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) ab.Objektart = int.Parse(n.InnerText);

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.AlteObjektbezeichnungPath, nsmgr);
                if (n != null) ab.AlteObjektbezeichnung = n.InnerText;

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.LISA_GUIDPath, nsmgr);
                if (n != null) ab.LISA_GUID = n.InnerText;

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.ReihenfolgeIDPath, nsmgr);
                if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) ab.ReihenfolgeID = int.Parse(n.InnerText);

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.StatusPath, nsmgr);
                if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) ab.Status = int.Parse(n.InnerText);

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.BaujahrPath, nsmgr);
                // Only a year is stored, so it becomes January 1 of that year; for example, 1985
                // yields 1985-01-01. A year outside 1 to 9999 makes the DateTime constructor
                // throw.
                if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) ab.Baujahr = new DateTime(int.Parse(n.InnerText), 1, 1);

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.EntwaesserungsartPath, nsmgr);
                // Entwaesserungsart is the only value trimmed here, so surrounding whitespace is
                // dropped for it while the other strings keep theirs.
                if (n != null) ab.Entwaesserungsart = n.InnerText.Trim();

                n = node.SelectSingleNode("ns:" + AbwassertechnischeAnlagen.KommentarPath, nsmgr);
                if (n != null) ab.Kommentar = n.InnerText;

                n = node.SelectSingleNode("ns:" + Kante.RelativePath, nsmgr);
                if (n != null) ab.Auswahlelement = XMLKante.Load(n, nsmgr, ab);

                // Kante and Knoten share Auswahlelement. The Knoten lookup runs second, so if both
                // elements are present the Knoten result replaces the Kante.
                n = node.SelectSingleNode("ns:" + Knoten.RelativePath, nsmgr);
                if (n != null) ab.Auswahlelement = XMLKnoten.Load(n, nsmgr, ab);

                n = node.SelectSingleNode("ns:" + Lage.RelativePath, nsmgr);
                if (n != null) ab.Lage = XMLLage.Load(n, nsmgr, ab);

                n = node.SelectSingleNode("ns:" + Umweltparameter.RelativePath, nsmgr);
                if (n != null) ab.Umweltparameter = XMLUmweltparameter.Load(n, nsmgr, ab);

                n = node.SelectSingleNode("ns:" + Geometrie.RelativePath, nsmgr);
                if (n != null) ab.Geometrie = XMLGeometrie.Load(n, nsmgr, ab);

                n = node.SelectSingleNode("ns:" + Sanierung.RelativePath, nsmgr);
                if (n != null) ab.Sanierung = XMLSanierung.Load(n, nsmgr, ab);

                // Dokument elements sit inside a Dokumente wrapper, and the loop keeps their input
                // order. Without a wrapper the selection is empty and the list stays as
                // constructed.
                XmlNodeList nl = node.SelectNodes("ns:Dokumente/ns:" + Dokument.RelativePath, nsmgr);
                if (nl != null)
                {
                    foreach (XmlNode dok in nl)
                        ab.Dokuments.Add(XMLDokument.Load(dok, nsmgr, ab));
                }
                return ab;
            }
            catch
            {
                // The Objektart code is turned into a label through the G100 reference table, so
                // the log shows which kind of record and which Objektbezeichnung failed. The bare
                // throw then keeps the original stack trace.
                var bez = Isybau2015.ReferenceTables.G.G100.Instance.GetValue(ab.Objektart.ToString());
                MyLog.MyTraceSource.Error("Exception occured with " + bez + " , id: " + ab.Objektbezeichnung);
                throw;
            }
        }

        public static void Save(XmlTextWriter writer, AbwassertechnischeAnlagen ab)
        {
            writer.WriteStartElement(AbwassertechnischeAnlagen.RelativePath);
            if (ab.ObjektbezeichnungIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.ObjektbezeichnungPath);
                writer.WriteString(ab.Objektbezeichnung);
                writer.WriteEndElement();
            }
            if (ab.ObjektartIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.ObjektartPath);
                writer.WriteString(ab.Objektart.ToString());
                writer.WriteEndElement();
            }
            if (ab.AlteObjektbezeichnungIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.AlteObjektbezeichnungPath);
                writer.WriteString(ab.AlteObjektbezeichnung);
                writer.WriteEndElement();
            }
            if (ab.LISA_GUIDIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.LISA_GUIDPath);
                writer.WriteString(ab.LISA_GUID);
                writer.WriteEndElement();
            }
            if (ab.ReihenfolgeIDIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.ReihenfolgeIDPath);
                writer.WriteString(ab.ReihenfolgeID.ToString());
                writer.WriteEndElement();
            }

            if (ab.StatusIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.StatusPath);
                writer.WriteString(ab.Status.ToString());
                writer.WriteEndElement();
            }
            if (ab.BaujahrIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.BaujahrPath);
                // The year is written through the BaujahrFormatted property rather than by
                // formatting the DateTime here.
                writer.WriteString(ab.BaujahrFormatted);
                writer.WriteEndElement();
            }
            if (ab.EntwaesserungsartIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.EntwaesserungsartPath);
                writer.WriteString(ab.Entwaesserungsart);
                writer.WriteEndElement();
            }
            if (ab.KommentarIsSet)
            {
                writer.WriteStartElement(AbwassertechnischeAnlagen.KommentarPath);
                writer.WriteString(ab.Kommentar);
                writer.WriteEndElement();
            }

            // Any Auswahlelement that is not a Kante is cast to Knoten and written by XMLKnoten.
            if (ab.Auswahlelement is Kante)
                XMLKante.Save(writer, (Kante)ab.Auswahlelement);
            else
                XMLKnoten.Save(writer, (Knoten)ab.Auswahlelement);

            if (ab.Lage != null)
                XMLLage.Save(writer, ab.Lage);

            if (ab.Umweltparameter != null)
                XMLUmweltparameter.Save(writer, ab.Umweltparameter);

            if (ab.Geometrie != null)
                XMLGeometrie.Save(writer, ab.Geometrie);

            if (ab.Sanierung != null)
                XMLSanierung.Save(writer, ab.Sanierung);

            // The Dokumente wrapper is written only when at least one Dokument exists, so an empty
            // list leaves no empty wrapper element.
            if (ab.Dokuments.Count > 0)
            {
                writer.WriteStartElement("Dokumente");
                foreach (Dokument d in ab.Dokuments)
                    XMLDokument.Save(writer, d);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
