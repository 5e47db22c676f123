/*
 * Reads and writes the Offset of a Film as two optional integer frame numbers, TcFrameNr and
 * MPEGFrameNr.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using System.Xml;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films
{
    public class XMLOffset
    {
        public static Offset Load(XmlNode node, XmlNamespaceManager nsmgr, Film parent)
        {
            Offset o = new Offset(parent);
            XmlNode n = node.SelectSingleNode("ns:" + Offset.TcFrameNrPath, nsmgr);
            // An absent or empty element leaves the frame number unset. Non-numeric text makes
            // int.Parse throw to the caller, since there is no catch here.
            if (n != null)
                if (!string.IsNullOrEmpty(n.InnerText))
                    o.TcFrameNr = int.Parse(n.InnerText);
            n = node.SelectSingleNode("ns:" + Offset.MPEGFrameNrPath, nsmgr);
            if (n != null)
                if (!string.IsNullOrEmpty(n.InnerText))
                    o.MPEGFrameNr = int.Parse(n.InnerText);
            return o;
        }

        public static void Save(XmlTextWriter writer, Offset o)
        {
            // The Offset element is always written, even when neither frame number is set; in that
            // case it has no children.
            writer.WriteStartElement(Offset.RelativePath);
            if (o.TcFrameNrIsSet)
            {
                writer.WriteStartElement(Offset.TcFrameNrPath);
                writer.WriteString(o.TcFrameNr.ToString());
                writer.WriteEndElement();
            }
            if (o.MPEGFrameNrIsSet)
            {
                writer.WriteStartElement(Offset.MPEGFrameNrPath);
                writer.WriteString(o.MPEGFrameNr.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
