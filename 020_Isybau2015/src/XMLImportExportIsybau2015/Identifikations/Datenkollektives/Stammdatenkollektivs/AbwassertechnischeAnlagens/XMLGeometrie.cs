/*
 * Maps a Geometrie block between XML and a Geometrie object: several string fields, one integer
 * field (GeoObjektart), a nested Geometriedaten block and CRSLage. Load finds each child by name
 * with XPath under the ns prefix. It hands the nested block to XMLGeometriedaten with the new
 * Geometrie as its parent. Save writes only fields whose IsSet flag is true and passes the nested
 * block back to XMLGeometriedaten. Any exception during loading is logged and rethrown unchanged.
 */
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens
{
    public class XMLGeometrie
    {
        public static Geometrie Load(XmlNode node, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen parent)
        {
            var g = new Geometrie(parent);

            try
            {
                XmlNode n = node.SelectSingleNode("ns:" + Geometrie.VorlaeufigeBezeichnungPath, nsmgr);
                if (n != null) g.VorlaeufigeBezeichnung = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometrie.GeoObjektartPath, nsmgr);
                // GeoObjektart is the only numeric field. An empty element leaves it unset, while
                // text such as 12a makes int.Parse throw a FormatException, which reaches the
                // catch below.
                if (n != null) if (!string.IsNullOrEmpty(n.InnerText)) g.GeoObjektart = int.Parse(n.InnerText);
                n = node.SelectSingleNode("ns:" + Geometrie.GeoObjekttypPath, nsmgr);
                if (n != null) g.GeoObjekttyp = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometrie.LagegenauigkeitsklassePath, nsmgr);
                if (n != null) g.Lagegenauigkeitsklasse = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometrie.HoehengenauigkeitsklassePath, nsmgr);
                if (n != null) g.Hoehengenauigkeitsklasse = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometrie.DatenherkunftPath, nsmgr);
                if (n != null) g.Datenherkunft = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometrie.KommentarPath, nsmgr);
                if (n != null) g.Kommentar = n.InnerText;
                n = node.SelectSingleNode("ns:" + Geometriedaten.RelativePath, nsmgr);
                // The nested loader receives g, not the facility, so the Geometriedaten object
                // points back to this Geometrie.
                if (n != null) g.GeometrieDaten = XMLGeometriedaten.Load(n, nsmgr, g);
                n = node.SelectSingleNode("ns:" + Geometrie.CRSLagePath, nsmgr);
                if (n != null) g.CRSLage = n.InnerText;
                return g;
            }
            catch
            {
                MyLog.MyTraceSource.Error("Loading Geometrie Error");
                // A bare throw keeps the original stack trace. The log line names only the block,
                // not the field that failed.
                throw;
            }
        }

        public static void Save(XmlTextWriter writer, Geometrie g)
        {
            writer.WriteStartElement(Geometrie.RelativePath);
            if (g.VorlaeufigeBezeichnungIsSet) writer.WriteElementString(Geometrie.VorlaeufigeBezeichnungPath, g.VorlaeufigeBezeichnung);
            if (g.GeoObjektartIsSet) writer.WriteElementString(Geometrie.GeoObjektartPath, g.GeoObjektart.ToString());
            if (g.GeoObjekttypIsSet) writer.WriteElementString(Geometrie.GeoObjekttypPath, g.GeoObjekttyp);
            if (g.LagegenauigkeitsklasseIsSet) writer.WriteElementString(Geometrie.LagegenauigkeitsklassePath, g.Lagegenauigkeitsklasse);
            if (g.HoehengenauigkeitsklasseIsSet) writer.WriteElementString(Geometrie.HoehengenauigkeitsklassePath, g.Hoehengenauigkeitsklasse);
            if (g.DatenherkunftIsSet) writer.WriteElementString(Geometrie.DatenherkunftPath, g.Datenherkunft);
            if (g.KommentarIsSet) writer.WriteElementString(Geometrie.KommentarPath, g.Kommentar);
            // The nested block is written between Kommentar and CRSLage. The writer uses this
            // fixed order no matter how the children were ordered in the input.
            if (g.GeometrieDaten != null) XMLGeometriedaten.Save(writer, g.GeometrieDaten);
            if (g.CRSLageIsSet) writer.WriteElementString(Geometrie.CRSLagePath, g.CRSLage);
            writer.WriteEndElement();
        }
    }
}
