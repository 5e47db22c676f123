/*
 * Converts a frame record between XML and the model. Load reads fps, Start and Ende as optional
 * integer child elements and attaches the result to the given film. Save emits the same three
 * elements inside a wrapper, in that fixed order, skipping any whose IsSet flag is false. Because
 * Load looks children up by name, their order in the input does not matter, while the output order
 * is always fps, Start, Ende.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films;
namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films
{
    /// <summary> Hierarchiestufe "Frame" im Owl-Modell.</summary>
    public class XMLFrame
    {
        #region Load
        /// <summary>Lädt "Frame" aus einem Xml-Element in ein Owl-Objekt.<para>
        /// Film: Metadaten zum Bilddatenmedium in kodierter Form.</para></summary>
        /// <param name="node">  Akt. Xml-Element.</param>
        /// <param name="nsmgr"> Namespace-Manager.</param>
        /// <param name="parent">Übergeordnetes Objekt.</param>
        /// <returns>Instanziiertes Owl-Objekt.</returns>
        public static Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame Load(XmlNode node, XmlNamespaceManager nsmgr, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film? parent)
        {
            // The result is created with its parent first; fields whose elements are not found
            // below keep whatever the constructor gave them.
            Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame result = new(parent);
            //---fps-Init
            XmlNode? knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.fpsPath, nsmgr);
            // A missing or empty element leaves fps untouched; only non-empty text reaches
            // int.Parse, which throws FormatException for "25.0" or for whitespace-only text.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.fps = int.Parse(knot.InnerText);
            //---Start-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.StartPath, nsmgr);
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.Start = int.Parse(knot.InnerText);
            //---Ende-Init
            knot = node.SelectSingleNode("ns:" + Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.EndePath, nsmgr);
            // The three values are stored exactly as parsed, for example Start 100 and Ende 250,
            // and are not compared with each other.
            if (knot != null && !string.IsNullOrEmpty(knot.InnerText)) result.Ende = int.Parse(knot.InnerText);
            return result;
        }
        #endregion
        #region Save
        /// <summary>Speichert rekursiv das Owl-Objekt <paramref name="f"/> als Xml.<para>
        /// Film: Metadaten zum Bilddatenmedium in kodierter Form.</para></summary>
        /// <param name="writer">Xml-Writer.</param>
        /// <param name="f">     Owl-Objekt.</param>
        public static void Save(XmlTextWriter writer, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame f)
        {
            //---Frame
            writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.RelativePath);
            //---fps
            if (f.fpsIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.fpsPath);
                // int.ToString uses the current culture, like the int.Parse in Load, so a value
                // written here reads back as the same number under that culture.
                writer.WriteString(f.fps.ToString());
                writer.WriteEndElement();
            }
            //---Start
            if (f.StartIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.StartPath);
                writer.WriteString(f.Start.ToString());
                writer.WriteEndElement();
            }
            //---Ende
            if (f.EndeIsSet)
            {
                writer.WriteStartElement(Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.Frame.EndePath);
                writer.WriteString(f.Ende.ToString());
                writer.WriteEndElement();
            }
            // Closes the wrapper opened at the start; each inner element is already closed, so the
            // nesting stays balanced.
            writer.WriteEndElement();
        }
        #endregion
    }
}
