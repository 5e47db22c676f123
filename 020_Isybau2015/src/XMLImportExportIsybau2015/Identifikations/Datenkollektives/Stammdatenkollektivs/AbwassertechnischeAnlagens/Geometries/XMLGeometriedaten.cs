/*
 * Reads and writes the geometry block of a structure: points under Knoten, edges under Kanten, and
 * polygons under Polygone, where each polygon holds an optional PolygonArt number and its own
 * edges. Load fills the three lists in that order, passing points to XMLPunkt and edges to
 * XMLKante, and adds a derived SMP point once the points are read. Save follows the same layout
 * and skips any wrapper whose list is empty.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;
using System.Linq;


namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries
{
    public class XMLGeometriedaten
    {
        public static Geometriedaten Load(System.Xml.XmlNode node, System.Xml.XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie parent)
        {
            Geometriedaten res = new Geometriedaten(parent);

            System.Xml.XmlNode tempNode;
            System.Xml.XmlNodeList nodes;

            // The Knoten wrapper is part of the path, so point elements outside it are not read;
            // SelectNodes yields an empty list when nothing matches.
            nodes = node.SelectNodes("ns:Knoten/ns:" + Punkt.RelativePath, nsmgr);
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode localChild in nodes)
                    res.Punkts.Add(global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Load(localChild, nsmgr, res));
            }
            //hier noch einen SMP erstellen, falls keiner vorhanden ist
            if (res.Punkts.Any(x => x.PunktattributAbwasser == "HP") && res.Punkts.Any(x => x.PunktattributAbwasser == "DMP") && res.Punkts.All(x => x.PunktattributAbwasser != "SMP"))
            {
                // Runs only when an HP and a DMP exist and no SMP does.
                // Example: DMP at (3500010, 5800020) and HP with height
                // 112.4 produce an SMP at (3500010, 5800020, 112.4).
                Punkt dmp = res.Punkts.First(x => x.PunktattributAbwasser == "DMP");
                // First picks the earliest entry when several DMP or HP points exist; the
                // condition above guarantees that both lookups find a match.
                Punkt hp = res.Punkts.First(x => x.PunktattributAbwasser == "HP");
                Punkt smp = new Punkt(res);
                // The SMP is added to Punkts before the edges are read, and Save writes it like
                // any other point, so loading and saving a file that lacked an SMP adds one to the
                // output.
                res.Punkts.Add(smp);
                smp.PunktattributAbwasser = "SMP";
                if (dmp.RechtswertIsSet)
                    smp.Rechtswert = dmp.Rechtswert;
                if (dmp.HochwertIsSet)
                    smp.Hochwert = dmp.Hochwert;
                // Punkthoehe is copied only when set, like the coordinates.
                if (hp.PunkthoeheIsSet)
                    smp.Punkthoehe = hp.Punkthoehe;
            }

            // Top-level edges and polygon edges all receive this Geometriedaten as their parent.
            nodes = node.SelectNodes("ns:Kanten/ns:" + Kante.RelativePath, nsmgr);
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode localChild in nodes)
                    res.Kantes.Add(global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLKante.Load(localChild, nsmgr, res));
            }

            nodes = node.SelectNodes("ns:Polygone/ns:Polygon", nsmgr);
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode localChild in nodes)
                {
                    // A new polygon is built for each element and added even when it has no
                    // PolygonArt and no edges.
                    Geometriedaten.Polygon el = new Geometriedaten.Polygon();
                    tempNode = localChild.SelectSingleNode("ns:" + Geometriedaten.PolygonArtPath, nsmgr);
                    // Empty text leaves PolygonArt unset; non-numeric text makes int.Parse throw,
                    // which aborts the whole load.
                    if (tempNode != null && !string.IsNullOrEmpty(tempNode.InnerText))
                        el.PolygonArt = int.Parse(tempNode.InnerText);

                    // Polygon edges sit directly under Polygon, without a Kanten wrapper.
                    System.Xml.XmlNodeList znodes = localChild.SelectNodes("ns:" + Kante.RelativePath, nsmgr);
                    if (znodes != null)
                    {
                        foreach (System.Xml.XmlNode localzChild in znodes)
                            el.Kantes.Add(global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLKante.Load(localzChild, nsmgr, res));
                    }
                    res.Polygone.Add(el);
                }
            }

            return res;
        }

        public static void Save(System.Xml.XmlTextWriter writer, Geometriedaten k)
        {
            writer.WriteStartElement(Geometriedaten.RelativePath);
            if (k.Punkts.Count > 0)
            {
                writer.WriteStartElement("Knoten");
                foreach (Punkt localPunkt in k.Punkts)
                    global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLPunkt.Save(writer, localPunkt, null);
                writer.WriteEndElement();
            }
            if (k.Kantes.Count > 0)
            {
                writer.WriteStartElement("Kanten");
                foreach (Kante localKante in k.Kantes)
                    global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLKante.Save(writer, localKante);
                writer.WriteEndElement();
            }
            if (k.Polygone.Count > 0)
            {
                writer.WriteStartElement("Polygone");
                foreach (Geometriedaten.Polygon localPolygon in k.Polygone)
                {
                    writer.WriteStartElement("Polygon");
                    // PolygonArt is written only when PolygonArtSet is true; otherwise the Polygon
                    // element holds just its edges.
                    if (localPolygon.PolygonArtSet)
                        writer.WriteElementString(Geometriedaten.PolygonArtPath, localPolygon.PolygonArt.ToString());
                    if (localPolygon.Kantes.Count > 0)
                    {
                        foreach (Kante localKante in localPolygon.Kantes)
                            global::XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.XMLKante.Save(writer, localKante);
                    }
                    // Each Polygon element is closed even when it has no PolygonArt and no edges,
                    // which gives an empty element.
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

    }
}
