/*
 * Extension methods on XmlWrapper that read and write points, attributes and numbers in LandXML
 * elements as culture-invariant text.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Teigha.Geometry;
using FileConverter.Services.LandXML;

namespace FileConverter.Services.Formats
{
    internal static class XmlHelper
    {
        /// <summary>
        /// Takes the first child with the given name, trims its text and parses it as a point; if
        /// no such child exists, element.Value throws.
        /// </summary>
        public static Point3d? LoadPointYXZ(this XmlWrapper xml, XElement parent, string name)
        {
            var element = xml.GetFirstChildren(parent, name).FirstOrDefault();

            var value = element.Value.Trim();
            var point = Helper.LoadPointInvariant(value);

            return point;
        }

        public static XElement AddChildPointYXZ(this XmlWrapper xml, XElement parent, string name, Point3d p)
        {
            string value = Helper.PointToString(p);
            return xml.AddChild(parent, name, value);
        }

        /// <summary>
        /// Attributes are looked up by plain name, without a namespace; a missing attribute throws
        /// NullReferenceException.
        /// </summary>
        public static string GetAttribute(this XmlWrapper xml, XElement element, string attribute)
        {
            var value = element.Attribute(attribute).Value;
            return value;
        }

        public static double GetAttributeAsDouble(this XmlWrapper xml, XElement element, string attribute)
        {
            string attrib = GetAttribute(xml, element, attribute);

            double value = Helper.ParseDoubleInvariant(attrib);
            return value;
        }


        /// <summary>
        /// Doubles are written with ToStringInvariant(9), so the text does not depend on the
        /// current culture.
        /// </summary>
        public static void AddAttribute(this XmlWrapper xml, XElement el, string attribute, double value)
        {
            string sValue = value.ToStringInvariant(9);
            AddAttribute(xml, el, attribute, sValue);
        }

        /// <summary>
        /// SetAttributeValue replaces an existing attribute, and removes it when value is null.
        /// </summary>
        public static void AddAttribute(this XmlWrapper xml, XElement el, string attribute, string value)
        {
            el.SetAttributeValue(attribute, value);
        }
    }
}
