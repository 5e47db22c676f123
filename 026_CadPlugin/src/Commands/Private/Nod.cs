using System.Text;
using System.Xml;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace CadPlugin.Commands.Private
{
    /// <summary>
    /// Writes a dictionary (the named objects dictionary) to an XML file: one element per entry,
    /// Xrecord values with their group codes, nested dictionaries walked when recursive is set.
    /// </summary>
    class Nod
    {
        /// <summary>
        /// Without a file name the file is nod.xml in the user's Documents folder; its path is
        /// written to the command line.
        /// </summary>
        public static void InvokeNew(TransactionWrapper tw, DBDictionary dictionary, bool recursive, string fileName)
        {
            fileName = fileName ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\nod.xml";
            using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Unicode))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("NOD");
                WriteEntries(tw, writer, dictionary, recursive);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            tw.Doc.Editor.WriteMessage("\nNOD exported: " + fileName);
        }

        static void WriteEntries(TransactionWrapper tw, XmlWriter writer, DBDictionary dictionary, bool recursive)
        {
            foreach (DBDictionaryEntry entry in dictionary)
            {
                writer.WriteStartElement("entry");
                writer.WriteAttributeString("name", entry.Key);
                DBObject obj = tw.GetObject(entry.Value, OpenMode.ForRead);
                writer.WriteAttributeString("type", obj.GetType().Name);
                if (obj is Xrecord xrecord && xrecord.Data != null)
                    foreach (TypedValue value in xrecord.Data.AsArray())
                    {
                        writer.WriteStartElement("value");
                        writer.WriteAttributeString("type", value.TypeCode + ":" + (DxfCode)value.TypeCode);
                        writer.WriteString(value.Value?.ToString());
                        writer.WriteEndElement();
                    }
                else if (obj is DBDictionary inner && recursive)
                    WriteEntries(tw, writer, inner, recursive);
                writer.WriteEndElement();
            }
        }
    }
}
