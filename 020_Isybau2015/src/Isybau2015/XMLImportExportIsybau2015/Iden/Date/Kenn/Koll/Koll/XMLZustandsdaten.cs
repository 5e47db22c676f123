/*
 * Loads and saves the Zustandsdaten group, the second kind of Kollektiv property. It follows the
 * same pattern as the Stammdaten pair: each of the three flag fields is read from its own
 * ns-prefixed child element. Save writes the fields out in one wrapping element.
 */
using Isybau2015.Isybau2015.Id.Date.Kenn;
using Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Kenn.Koll.Koll
{
    public static class XMLZustandsdaten
    {
        /// <summary>
        /// Empty or missing children are skipped, so their properties keep their constructor
        /// values. Each lookup needs the ns prefix to be bound in nsmgr.
        /// </summary>
        public static Zustandsdaten Load(XmlNode node, XmlNamespaceManager nsmgr, Kollektiv parent)
        {
            Zustandsdaten z = new(parent);

            XmlNode? inspektionNode = node.SelectSingleNode($"ns:{Zustandsdaten.InspektionPath}", nsmgr);
            if (inspektionNode != null && !string.IsNullOrEmpty(inspektionNode.InnerText))
                z.Inspektion = GlobalData.ParseBool(inspektionNode.InnerText);
            XmlNode? dichtheitNode = node.SelectSingleNode($"ns:{Zustandsdaten.DichtheitPath}", nsmgr);
            if (dichtheitNode != null && !string.IsNullOrEmpty(dichtheitNode.InnerText))
                z.Dichtheit = GlobalData.ParseBool(dichtheitNode.InnerText);
            XmlNode? filmNode = node.SelectSingleNode($"ns:{Zustandsdaten.FilmPath}", nsmgr);
            if (filmNode != null && !string.IsNullOrEmpty(filmNode.InnerText))
                z.Film = GlobalData.ParseBool(filmNode.InnerText);

            return z;
        }

        public static void Save(XmlTextWriter writer, Zustandsdaten z)
        {
            // Each flag is emitted only when its IsSet flag is true. The element must be written
            // while the caller's Kollektiveigenschaft element is open.
            writer.WriteStartElement(Zustandsdaten.RelativePath);

            if (z.InspektionIsSet)
                writer.WriteElementString(Zustandsdaten.InspektionPath, z.Inspektion.ToIsybauString());
            if (z.DichtheitIsSet)
                writer.WriteElementString(Zustandsdaten.DichtheitPath, z.Dichtheit.ToIsybauString());
            if (z.FilmIsSet)
                writer.WriteElementString(Zustandsdaten.FilmPath, z.Film.ToIsybauString());

            writer.WriteEndElement();
        }
    }
}
