/*
 * Converts between the settings XML and a FileData tree of sections and typed properties. Load
 * reads either a named file or, with no name, the XML embedded as an application resource. Each
 * root-level section becomes a Data node, recursively, and a linetypes element fills the linetype
 * list. Save writes the sections back with each property's current value as its default.
 * CreateProperty picks the property class and comparer for a type, so loading and the rest of the
 * model share the same typing.
 */
using Reggae.Models.Properties;
using Reggae.Models.Properties.PropertyTypes;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Resources;
using System.Xml;
using System.Xml.Linq;

namespace Reggae.Models.ImportExports
{
    public class ReggaeXml
    {
        public FileData Load(string fileName = null)
        {
            XDocument xdoc;
            // A null or empty name loads the embedded resource instead of a file.
            if (string.IsNullOrEmpty(fileName))
            {
                var uri = new Uri("/Docs/Reggae.xml", UriKind.Relative);
                try
                {
                    xdoc = loadResource(uri);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                xdoc = XDocument.Load(fileName);
            }

            FileData fd = new FileData();

            // Root children other than linetypes and section are ignored, and the root's own
            // attributes, such as version, are not read.
            foreach (var e in xdoc.Root.Elements())
            {
                if (e.Name == "linetypes")
                {
                    // Takes the text of every descendant element, in document order.
                    fd.Linetypes.AddRange(e.Descendants().Select(x => x.Value).ToList());
                }
                else if (e.Name == "section")
                {
                    var data = loadDefaultData(e);
                    fd.Data.Add(data);
                }
            }

            return fd;
        }

        /// <summary>
        /// WPF is reached only here, so reading and writing files also runs where WPF is missing.
        /// </summary>
        private static XDocument loadResource(Uri uri)
        {
            StreamResourceInfo resourceInfo = Application.GetResourceStream(uri);
            return XDocument.Load(resourceInfo.Stream);
        }

        public void Save(FileData fd, string fileName = null)
        {
            // Without a name the export goes to IOSettings.DestFile, which triggers the registry
            // lookup on first use.
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = IOSettings.DestFile;
            }

            var root = new XElement("reggae");
            root.Add(new XAttribute("version", 1));
            var xdoc = new XDocument();
            xdoc.Add(root);

            // Only sections are written; the linetype list filled by Load is not part of the
            // output.
            foreach (var d in fd.Data)
            {
                var e = saveDefault(d);
                root.Add(e);
            }

            // FileMode.Create replaces an existing file; the writer uses UTF-16 with tab
            // indentation.
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                var settings = new XmlWriterSettings() { Indent = true, IndentChars = "\t", Encoding = Encoding.Unicode };
                using (var xmlWriter = XmlWriter.Create(fs, settings))
                {
                    xdoc.WriteTo(xmlWriter);
                }
            }
        }

        /// <summary>
        /// Builds one Data node from a section element. The key attribute and the name, header and
        /// help elements are required; a missing one ends in a NullReferenceException.
        /// </summary>
        private Data loadDefaultData(XElement e)
        {
            Data d = new Data();
            d.Key = e.Attribute("key").Value;
            d.Name = e.Element("name").Value;
            d.Header = e.Element("header").Value;
            d.HelpFile = e.Element("help").Value;

            foreach (var el in e.Elements())
            {
                switch (el.Name.LocalName)
                {
                    case "name":
                    case "header":
                    case "help":
                        break;

                    // Nested sections become child nodes whose Parent points back here, to any
                    // depth.
                    case "section":
                        var container = loadDefaultData(el);
                        d.AddChild(container);
                        container.Parent = d;
                        break;

                    // Any other element is a property and needs type, name and default attributes.
                    // Only an input element is visible, and the element text becomes the label.
                    default:
                        var type = SupportedTypeConverter.Parse(el.Attribute("type").Value);
                        var p = CreateProperty(type);
                        d.AddProperty(p);
                        p.Visible = el.Name == "input";
                        p.Type = type;
                        p.Name = el.Attribute("name").Value;
                        var defValue = el.Attribute("default").Value;

                        p.SetDefaultValue(defValue);

                        // Save writes no text for noinput elements, so their label reads back
                        // empty.
                        p.Label = el.Value;
                        break;
                }
            }

            return d;
        }

        /// <summary>
        /// Mirrors loadDefaultData: it writes properties as input or noinput elements, then child
        /// sections recursively, so a saved file loads back into the same tree.
        /// </summary>
        private XElement saveDefault(Data d)
        {
            var x = new XElement("section",
                                new XAttribute("key", d.Key),

                                new XElement("name", d.Name),
                                new XElement("header", d.Header),
                                new XElement("help", d.HelpFile)
            );

            foreach (var i in d.Properties)
            {
                XElement e;
                if (i.Visible)
                {
                    e = new XElement("input");
                    e.Value = i.Label;
                }
                else
                {
                    e = new XElement("noinput");
                }

                e.Add(new XAttribute("type", SupportedTypeConverter.GetString(i.Type)));
                e.Add(new XAttribute("name", i.Name));
                // The current value, not the loaded default, is written as the default attribute.
                e.Add(new XAttribute("default", i.Value));

                x.Add(e);
            }

            foreach (var c in d.Children)
            {
                var container = saveDefault(c);
                x.Add(container);
            }

            return x;
        }

        /// <summary>
        /// Chooses the property class for a type and pairs it with the shared comparer for that
        /// type. Char, Bool and unknown types get PropertyString, which accepts any text; Double,
        /// Int, Layer, Linetype and Textstyle get classes whose setters validate. For example, a
        /// bool property holds plain text but compares through PropertyComparerBool, so "1" and
        /// "01" count as equal.
        /// </summary>
        public static SingleProperty CreateProperty(SupportedType t)
        {
            var comparer = Properties.ComparerFactory.GetComparer(t);
            SingleProperty p;
            switch (t)
            {
                case SupportedType.Double:
                    p = new PropertyDouble(comparer);
                    break;

                case SupportedType.Char:
                    p = new PropertyString(comparer);
                    break;

                case SupportedType.Bool:
                    p = new PropertyString(comparer);
                    break;

                case SupportedType.Int:
                    p = new PropertyInt(comparer);
                    break;

                case SupportedType.Layer:
                    p = new PropertyLayer(comparer);
                    break;

                case SupportedType.Linetype:
                    p = new PropertyLinetype(comparer);
                    break;

                case SupportedType.Textstyle:
                    p = new PropertyTextStyle(comparer);
                    break;

                default:
                    p = new PropertyString(comparer);
                    break;
            }

            return p;
        }
    }
}
