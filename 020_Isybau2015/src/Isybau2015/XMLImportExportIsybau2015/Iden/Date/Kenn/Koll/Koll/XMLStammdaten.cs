/*
 * Reads and writes the Stammdaten property group of a Kollektiv. Load builds a Stammdaten attached
 * to the given parent from the child elements of one XML node. Save writes the same fields back as
 * children of one element named by Stammdaten.RelativePath. XMLKollektiv calls both methods,
 * passes the Kollektiv as parent and wraps the output in a Kollektiveigenschaft element.
 */
using Isybau2015.Isybau2015.Id.Date.Kenn;
using Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll;
using System.Xml;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Date.Kenn.Koll.Koll
{
    public class XMLStammdaten
    {
        /// <summary>
        /// The nsmgr must bind the prefix ns to the input's namespace, because every lookup is the
        /// XPath step ns:name. Only the first matching child is read for each field, and the order
        /// of the children in the input does not matter.
        /// </summary>
        public static Stammdaten Load(XmlNode node, XmlNamespaceManager nsmgr, Kollektiv parent)
        {
            Stammdaten s = new(parent);

            // Text such as 3 sets Stammdatentyp to 3. A missing or empty element leaves the
            // property as the constructor set it. Non-integer text makes int.Parse throw, which
            // ends the whole load.
            XmlNode? stammdatentypNode = node.SelectSingleNode($"ns:{Stammdaten.StammdatentypPath}", nsmgr);
            if (stammdatentypNode != null && !string.IsNullOrEmpty(stammdatentypNode.InnerText))
                s.Stammdatentyp = int.Parse(stammdatentypNode.InnerText);
            XmlNode? bautechnikNode = node.SelectSingleNode($"ns:{Stammdaten.BautechnikPath}", nsmgr);
            // The flag fields are parsed by GlobalData.ParseBool and written back with
            // ToIsybauString, so the same format is used both ways.
            if (bautechnikNode != null && !string.IsNullOrEmpty(bautechnikNode.InnerText))
                s.Bautechnik = GlobalData.ParseBool(bautechnikNode.InnerText);
            XmlNode? geometrieNode = node.SelectSingleNode($"ns:{Stammdaten.GeometriePath}", nsmgr);
            if (geometrieNode != null && !string.IsNullOrEmpty(geometrieNode.InnerText))
                s.Geometrie = GlobalData.ParseBool(geometrieNode.InnerText);
            XmlNode? sanierungNode = node.SelectSingleNode($"ns:{Stammdaten.SanierungPath}", nsmgr);
            if (sanierungNode != null && !string.IsNullOrEmpty(sanierungNode.InnerText))
                s.Sanierung = GlobalData.ParseBool(sanierungNode.InnerText);
            XmlNode? umfeldNode = node.SelectSingleNode($"ns:{Stammdaten.UmfeldPath}", nsmgr);
            if (umfeldNode != null && !string.IsNullOrEmpty(umfeldNode.InnerText))
                s.Umfeld = GlobalData.ParseBool(umfeldNode.InnerText);
            return s;
        }

        public static void Save(XmlTextWriter writer, Stammdaten s)
        {
            // A field is written only when its IsSet flag is true, and always in this fixed order,
            // inside one start and end element pair.
            writer.WriteStartElement(Stammdaten.RelativePath);

            if (s.StammdatentypIsSet)
                writer.WriteElementString(Stammdaten.StammdatentypPath, s.Stammdatentyp.ToString());
            if (s.BautechnikIsSet)
                writer.WriteElementString(Stammdaten.BautechnikPath, s.Bautechnik.ToIsybauString());
            if (s.GeometrieIsSet)
                writer.WriteElementString(Stammdaten.GeometriePath, s.Geometrie.ToIsybauString());
            if (s.SanierungIsSet)
                writer.WriteElementString(Stammdaten.SanierungPath, s.Sanierung.ToIsybauString());
            if (s.UmfeldIsSet)
                writer.WriteElementString(Stammdaten.UmfeldPath, s.Umfeld.ToIsybauString());

            writer.WriteEndElement();
        }
    }
}
