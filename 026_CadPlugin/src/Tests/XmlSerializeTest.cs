/*
 * Saves objects to an XML file and loads them back through XmlSerializer. LoadSaveManager writes a
 * root element named by GlobalName, then a datalist element, then one item element per object,
 * each filled by XmlConverter.ToXml. LoadData checks the root name and hands each item's inner XML
 * to XmlConverter.ToObject. The subclasses supply only the root name and the types that loading
 * can recognise. MyTestMethod saves and reloads one SingleHatchData through the hatch manager,
 * then round-trips a Predefined hatch type through a string with a plain XmlSerializer.
 */
using CadPlugin.HatchToolbars.Data;
using CadPlugin.HatchToolbars.Menu.GalleryItems;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using _XmlConverter = System.Collections.Generic.List<System.Type>;
using _XmlSerializer = System.Collections.Generic.List<System.Xml.Serialization.XmlSerializer>;

namespace CadPlugin.Tests
{
    class XmlSerializeTest
    {
        public static void MyTestMethod()
        {
            HatchType ht = new Predefined();
            CadPlugin.HatchToolbars.SingleHatchData hdt = new HatchToolbars.SingleHatchData();
            hdt.HatchType = ht;
            LoadSaveManager lsm = new HatchToolbarLoadSaveManager();
            string fileName = "test1.xml";
            lsm.SaveData(Enumerable.Repeat(hdt, 1), fileName);
            var r = lsm.LoadData(fileName);

            XmlSerializer hd = new XmlSerializer(typeof(HatchType));
            HatchType hdttmp = new Predefined();
            string serializedXML = "";
            using (var sw = new StringWriter())
            {
                using (var writer = XmlWriter.Create(sw))
                {
                    hd.Serialize(writer, hdttmp);
                    serializedXML = sw.ToString(); // Your XML
                }
            }
            using (var sr1 = new StringReader(serializedXML))
            {
                using (var reader = XmlReader.Create(sr1))
                {
                    object o = hd.Deserialize(reader);
                }
            }
        }
    }

    class HatchToolbarLoadSaveManager : LoadSaveManager
    {
        /// <summary>
        /// Loading can return only these three types, and ToObject tries their serializers in this
        /// order.
        /// </summary>
        static List<Type> __TypesUsed = new List<Type>() { typeof(Predefined), typeof(Solid), typeof(UserDefined) };
        protected override string GlobalName => "HatchToolbarSettings";
        protected override IEnumerable<Type> TypesUsed => __TypesUsed;
    }

    class LinetypeToolbarLoadSaveManager : LoadSaveManager
    {
        static List<Type> __TypesUsed = new List<Type>() { typeof(CadPlugin.LinetypeToolbars.Data.LinetypeType) };
        protected override string GlobalName => "LinetypeToolbarSettings";
        protected override IEnumerable<Type> TypesUsed => __TypesUsed;
    }

    abstract class LoadSaveManager
    {
        protected abstract IEnumerable<Type> TypesUsed { get; }
        protected virtual string GlobalName { get; }

        public void SaveData(IEnumerable<object> objs, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            var conv = new XmlConverter(TypesUsed);
            using (XmlTextWriter writer = new XmlTextWriter(fileName, null))
            {
                writer.Indentation = 1; // Default value is two
                writer.IndentChar = '\t';
                writer.Formatting = Formatting.Indented;

                writer.WriteStartDocument();
                // For the hatch manager the root is HatchToolbarSettings, which holds datalist,
                // which in turn holds one item element per object.
                writer.WriteStartElement(GlobalName);//settings

                writer.WriteStartElement("datalist");

                foreach (var obj in objs)
                {
                    writer.WriteStartElement("item");
                    // ToXml writes the object as a child of the open item element, using a
                    // serializer for the object's runtime type.
                    var tmp = conv.ToXml(obj, writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        public List<object> LoadData(string fileName)
        {
            List<object> result = new List<object>();
            var conv = new XmlConverter(TypesUsed);
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            var root = doc.DocumentElement;
            // A file whose root element has another name returns null, not an empty list.
            if (root.LocalName != GlobalName)
                return null;
            var dataListElement = root.SelectSingleNode("datalist");
            var datalist = dataListElement.SelectNodes("item");

            foreach (XmlNode item in datalist)
            {
                // Each item's inner XML is parsed on its own, so it must hold a single serialized
                // object element.
                var res = conv.ToObject(item.InnerXml);
                result.Add(res);
            }
            return result;
        }
    }

    

    class XmlConverter
    {
        IEnumerable<Type> usedTypes;
        /// <summary>
        /// One serializer for each type in usedTypes, built once when the converter is created and
        /// kept in the same order.
        /// </summary>
        System.Collections.Generic.List<XmlSerializer> serializers;
        public XmlConverter(IEnumerable<Type> usedTypes)
        {
            this.usedTypes = usedTypes;
            serializers = new System.Collections.Generic.List<XmlSerializer>();
            foreach (var t in usedTypes)
                serializers.Add(new XmlSerializer(t));
        }

        public string ToXml(object obj, XmlWriter writer)
        {
            string result = "";

            // Saving builds a serializer for the object's runtime type, so any type XmlSerializer
            // handles can be written, while ToObject recognises only the types given to the
            // constructor.
            XmlSerializer t = new XmlSerializer(obj.GetType());
            t.Serialize(writer, obj);


            StringWriter sww = new StringWriter();
            XmlWriter writerNew = XmlWriter.Create(sww);
            t.Serialize(writerNew, obj);
            result = sww.ToString(); // Your XML

            return result;
        }


        public object ToObject(string xml)
        {
            object result = null;
            try
            {
                using (var sr1 = new StringReader(xml))
                {
                    using (var reader = XmlReader.Create(sr1))
                    {
                        // CanDeserialize tests whether the reader's current element is the root
                        // this serializer expects. The first match deserializes and the loop
                        // stops; with no match the result stays null.
                        foreach (var serializer in serializers)
                            if (serializer.CanDeserialize(reader))
                            {
                                result = serializer.Deserialize(reader);
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            return result;
        }
    }
}
