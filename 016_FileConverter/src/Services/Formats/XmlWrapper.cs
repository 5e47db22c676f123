/*
 * Wraps the root element of a LandXML document, either loaded from a file for reading or created
 * empty for writing. Elements are found by a path of names qualified with the document's default
 * namespace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace FileConverter.Services.Formats
{
    internal class XmlWrapper
    {
        public XElement Root { get; }
        public XNamespace xmlNamespace { get; }

        public XmlWrapper(string filePath)
        {
            Root = XElement.Load(filePath);
            // In a document with a default namespace, element names only match when qualified with
            // it, so every lookup adds this namespace to each name.
            xmlNamespace = Root.GetDefaultNamespace();
        }

        public XmlWrapper()
        {
            Root = new XElement("LandXML");
        }

        public List<XElement> GetFirstChildren(params string[] names)
        {
            return GetFirstChildren(Root, names);
        }

        /// <summary>
        /// Each name steps one level down through direct children and keeps every match. For
        /// example, ("Alignments", "Alignment") returns every Alignment under every Alignments
        /// child of parent. With no names it returns parent's direct children, and no match gives
        /// an empty list.
        /// </summary>
        public List<XElement> GetFirstChildren(XElement parent, params string[] names)
        {
            IEnumerable<XElement> xu;

            if (names.Any() == false)
                xu = parent.Elements();
            else
            {
                xu = new List<XElement>() { parent };

                foreach (var name in names)
                    xu = xu.Elements(xmlNamespace + name);
            }

            return xu.ToList();
        }

        /// <summary>
        /// The child gets an unqualified name; a null value gives an empty element.
        /// </summary>
        public XElement AddChild(XElement parent, string name, string value = null)
        {
            XElement child;

            if (value == null)
                child = new XElement(name);
            else
                child = new XElement(name, value);

            parent.Add(child);
            return child;
        }

        public List<XElement> GetAllChildren(params string[] names)
        {
            return GetAllChildren(Root, names);
        }

        /// <summary>
        /// Works like GetFirstChildren, except each name matches at any depth below the elements
        /// found so far; with no names it returns all descendants.
        /// </summary>
        public List<XElement> GetAllChildren(XElement parent, params string[] names)
        {
            IEnumerable<XElement> xu;

            if (names.Any() == false)
                xu = parent.Descendants();
            else
            {
                xu = new List<XElement>() { parent };

                foreach (var name in names)
                    xu = xu.Descendants(xmlNamespace + name);
            }

            return xu.ToList();
        }
    }
}
