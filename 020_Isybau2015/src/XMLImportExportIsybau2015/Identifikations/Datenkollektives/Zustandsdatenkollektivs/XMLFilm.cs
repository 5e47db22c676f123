/*
 * Reads and writes a Film element together with its nested frame, offsets, data file and film
 * objects. Load creates the Film first and passes it as parent to XMLFrame, XMLOffset and
 * XMLFilmObjekt, so nested parts are attached to a film whose scalar fields are already filled.
 * Save emits the scalar fields that are set and then delegates nested parts to the same helper
 * classes. It wraps offsets and film objects in Offsets and FilmObjekte elements, the wrapper
 * paths Load queries.
 */
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films;
using System;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    public class XMLFilm
    {
        public static Film Load(XmlNode node,XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv parent)
        {
            Film film = new Film(parent);
            {
                var tmpNode = node.SelectSingleNode("ns:" + Film.FilmnamePath, nsmgr);
                if (tmpNode != null)
                    film.Filmname = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Film.AuftragskennungPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    film.Auftragskennung = Int32.Parse(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Film.FilmpfadPath, nsmgr);
                if (tmpNode != null)
                    film.Filmpfad = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Film.FilmpfadIstAbsolutPath, nsmgr);
                if (tmpNode != null && !string.IsNullOrEmpty(tmpNode.InnerText))
                    film.FilmpfadIstAbsolut = GlobalData.ParseBool(tmpNode.InnerText);
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Film.VideoablagereferenzPath, nsmgr);
                if (tmpNode != null)
                    film.Videoablagereferenz = tmpNode.InnerText;
            }
            {
                var tmpNode = node.SelectSingleNode("ns:" + Frame.RelativePath, nsmgr);
                if (tmpNode != null)
                    film.Frame = Filmes.Films.XMLFrame.Load(tmpNode, nsmgr, film);
            }
            // Offsets are found only inside an Offsets wrapper, so an offset element placed
            // directly under the film is not read. Matches are loaded in document order and
            // appended. A missing or empty wrapper leaves Offsets as the new film holds it.
            var offNodes = node.SelectNodes("ns:Offsets/ns:" + Offset.RelativePath, nsmgr);
            foreach (XmlNode n in offNodes)
                film.Offsets.Add(Filmes.Films.XMLOffset.Load(n, nsmgr, film));
            var datenNodes = node.SelectNodes("ns:" + Film.DatendateiPath, nsmgr);
            // Only the first match is kept. With two entries such as a.dat and b.dat, Datendatei
            // becomes a.dat and b.dat is dropped. The message appears in debug builds only,
            // because Debug.WriteLineIf is compiled out otherwise.
            System.Diagnostics.Debug.WriteLineIf((datenNodes != null) && (datenNodes.Count > 1), "Only first Datendatei is loaded for film <" + film.Filmname + ">");
            if ((datenNodes != null) && (datenNodes.Count > 0))
                film.Datendatei = datenNodes[0].InnerText;

            // Film objects are likewise read only under a FilmObjekte wrapper, in document order.
            var filmObjekten = node.SelectNodes("ns:FilmObjekte/ns:" + FilmObjekt.RelativePath, nsmgr);
            foreach (XmlNode n in filmObjekten)
                film.Filmobjekts.Add(Filmes.Films.XMLFilmObjekt.Load(n, nsmgr, film));

            return film;
        }
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film f)
        {
            writer.WriteStartElement(Film.RelativePath);
            if (f.FilmnameIsSet)
            {
                writer.WriteStartElement(Film.FilmnamePath);
                writer.WriteString(f.Filmname);
                writer.WriteEndElement();
            }
            if (f.AuftragskennungIsSet)
            {
                writer.WriteStartElement(Film.AuftragskennungPath);
                writer.WriteString(f.Auftragskennung.ToString());
                writer.WriteEndElement();
            }
            if(f.FilmpfadIsSet)
            {
                writer.WriteStartElement(Film.FilmpfadPath);
                writer.WriteString(f.Filmpfad);
                writer.WriteEndElement();
            }
            if (f.FilmpfadIstAbsolutIsSet)
            {
                writer.WriteStartElement(Film.FilmpfadIstAbsolutPath);
                // Load reads this element back through GlobalData.ParseBool.
                writer.WriteString(f.FilmpfadIstAbsolut.ToIsybauString());
                writer.WriteEndElement();
            }
            if (f.VideoablagereferenzIsSet)
            {
                writer.WriteStartElement(Film.VideoablagereferenzPath);
                writer.WriteString(f.Videoablagereferenz);
                writer.WriteEndElement();
            }
            // Frame is written only when present, just as Load sets it only when a Frame element
            // exists.
            if (f.Frame != null)
                Filmes.Films.XMLFrame.Save(writer, f.Frame);
            // The Offsets and FilmObjekte wrappers are written even for empty lists, which yields
            // empty elements. Datendateien appears only when the data file is set.
            writer.WriteStartElement("Offsets");
            foreach (Offset offset in f.Offsets)
                Filmes.Films.XMLOffset.Save(writer, offset);
            writer.WriteEndElement();
            // Datendatei is written inside its Datendateien wrapper, the path Load reads.
            if (f.DatendateiIsSet)
            {
                writer.WriteStartElement("Datendateien");
                writer.WriteStartElement("Datendatei");
                writer.WriteString(f.Datendatei);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteStartElement("FilmObjekte");
            foreach (FilmObjekt fo in f.Filmobjekts)
                Filmes.Films.XMLFilmObjekt.Save(writer, fo);
            writer.WriteEndElement();

            // Closes the Film element opened at the start, so the output of the nested helpers
            // above stays inside it.
            writer.WriteEndElement();
  }
    }
}
