/*
 * Maps one film object between its XML element and the model. Load creates the object for the
 * given film and reads the optional child elements Objektbezeichnung, Typ and Inspektionsrichtung
 * by name under the ns prefix. Save writes them back inside a wrapper element, each one only when
 * its IsSet flag is true. Load decides presence by whether the element exists, but Save decides it
 * by the model's flag, so a Typ element with empty text is read as absent and is not written
 * again. Typ is parsed as an integer, and the two text values are taken as they stand.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films
{
    /// <summary> Hierarchiestufe "Objekt des Films" im Owl-Modell.</summary>
    public class XMLFilmObjekt
    {
        #region Load
        /// <summary>Lädt "Objekt des Films" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Film: Metadaten zum Bilddatenmedium in kodierter Form.</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film? parent)
        {
            // The parent is handed to the new object before any field is read, so the film link
            // exists even when every child element is missing.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt result = new(parent);
            //---Objektbezeichnung-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.ObjektbezeichnungPath, nsmgr);
            // There is no empty-text check here, so an empty element assigns an empty string,
            // unlike the integer field below.
            if (knot != null) result.Objektbezeichnung = knot.InnerText;
            //---Typ-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.TypPath, nsmgr);
            // int.Parse uses the current culture and accepts surrounding whitespace, so " 2 "
            // gives 2. Whitespace-only text, "2.5" or a value above 2147483647 throws and aborts
            // the whole load.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.Typ = int.Parse(knot.InnerText);
            //---Inspektionsrichtung-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.InspektionsrichtungPath, nsmgr);
            if (knot != null) result.Inspektionsrichtung = knot.InnerText;
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="f"/> als Xml.<para>
        /// Film: Metadaten zum Bilddatenmedium in kodierter Form.</para></summary>
        /// <param name="writer">Xml-Writer.</param>
        /// <param name="f">     Owl-Objekt.</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt f)
        {
            //---FilmObjekt
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.RelativePath);
            //---Objektbezeichnung
            if (f.ObjektbezeichnungIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.ObjektbezeichnungPath);
                // WriteString escapes markup characters, so "A&B" is written as A&amp;B and
                // InnerText returns "A&B" on the next load.
                writer.WriteString(f.Objektbezeichnung);
                writer.WriteEndElement();
            }
            //---Typ
            if (f.TypIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.TypPath);
                writer.WriteString(f.Typ.ToString());
                writer.WriteEndElement();
            }
            //---Inspektionsrichtung
            if (f.InspektionsrichtungIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt.InspektionsrichtungPath);
                writer.WriteString(f.Inspektionsrichtung);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
