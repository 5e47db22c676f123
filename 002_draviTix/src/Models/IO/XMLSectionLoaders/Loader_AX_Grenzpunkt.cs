/*
 * Holds six loaders for point objects that follow one pattern. Each creates its model, fills the
 * id and records connections in the mapper, then copies punktkennung into the model through a
 * setter callback. The LoaderName attribute on each class carries the XML element name it is for,
 * and some models come from the namespace aliased as PO.
 */
using _draviTix.Infrastructure.Attributes;
using _draviTix.Models.IO.NASSectionLoaders;
using _draviTix.Models.NAS.Models;
using _draviTix.Models.NAS.Models.Core;
using System.Xml;
using _draviTix.Models.IO.NASSectionLoaders.Loaders;
using PO = _draviTix.Models.NAS.Models.NonDrawables.Items;

namespace _draviTix.Models.IO.XMLSectionLoaders
{
    /// <summary>
    /// Loads AX_Grenzpunkt elements into NAS_AX_Grenzpunkt.
    /// </summary>
    [LoaderName("AX_Grenzpunkt")]
    class Loader_AX_Grenzpunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            NAS_AX_Grenzpunkt item = new NAS_AX_Grenzpunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            // LoadProperty receives a setter lambda, so the model is filled through the callback
            // rather than through a return value.
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);
            return item;
        }

    }


    /// <summary>
    /// Loads AX_BesondererBauwerkspunkt elements into the model of the same name from the PO
    /// namespace.
    /// </summary>
    [LoaderName("AX_BesondererBauwerkspunkt")]
    class Loader_AX_BesondererBauwerkspunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var item = new PO.NAS_AX_BesondererBauwerkspunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);
            return item;
        }
    }

    /// <summary>
    /// Loads AX_BesondererGebaeudepunkt elements; the attribute string and the class name are
    /// spelled differently.
    /// </summary>
    [LoaderName("AX_BesondererGebaeudepunkt")]
    class Loader_AX_BesondererGebaudepunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var item = new PO.NAS_AX_BesondererGebaeudepunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);

            return item;
        }
    }

    /// <summary>
    /// Loads AX_Aufnahmepunkt elements into NAS_AX_Aufnahmepunkt from the directly imported models
    /// namespace.
    /// </summary>
    [LoaderName("AX_Aufnahmepunkt")]
    class Loader_AX_Aufnahmepunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var item = new NAS_AX_Aufnahmepunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);

            return item;
        }
    }

    /// <summary>
    /// Loads AX_Sicherungspunkt elements into the model of the same name from the PO namespace.
    /// </summary>
    [LoaderName("AX_Sicherungspunkt")]
    class Loader_AX_Sicherungspunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var item = new PO.NAS_AX_Sicherungspunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);

            return item;
        }
    }
    /// <summary>
    /// Loads AX_SonstigerVermessungspunkt elements into the model of the same name from the PO
    /// namespace.
    /// </summary>
    [LoaderName("AX_SonstigerVermessungspunkt")]
    class Loader_AX_SonstigerVermessungspunkt : LoaderDefault
    {

        public override NASItemNode Load(XmlNode node, NASConnectionsMapper mapper)
        {
            var item = new PO.NAS_AX_SonstigerVermessungspunkt();

            FillId(node, item);
            LoadConnections(node, item, mapper);
            LoadProperty(node, "punktkennung", (s) => item.Punktkennung = s);

            return item;
        }
    }
}
