/*
 * Replaces the English defaults of static public string fields in the Profiler.Language classes
 * with translations from an XML file. Classes are found by reflection over the running assembly.
 * Each field is looked up at /ProfilerLanguage/ClassName/FieldName and takes the text of that
 * node's child named for the language. A missing node at any step leaves the field's current text
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Profiler.Enums;

namespace Profiler.Language
{
    public class LanguageLoader
    {
        public static void LoadLanguageFile(string fileName, Languages language)
        {
            // Every Languages value other than English reads the "ger" child.
            string language_s = language == Languages.English ? "eng" : "ger";
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);


            Assembly ass = Assembly.GetExecutingAssembly();
            Type[] types = ass.GetTypes();
            List<Type> useTypes = new List<Type>();

            foreach (Type t in types)
            {
                if (t.Namespace == "Profiler.Language")
                    useTypes.Add(t);
            }

            
            foreach (Type t in useTypes)
            {
                string classname = t.Name;
                XmlNode classNode = doc.GetElementById(classname);

                FieldInfo[] fields = t.GetFields();

                foreach(FieldInfo field in fields)
                {
                    // Instance fields, properties and non-string statics are skipped, so the
                    // ArcErrorMessages fields and NameUsed keep their values.
                    if (!field.IsStatic || !field.IsPublic || field.FieldType != typeof(string))
                    {
                        continue;
                    }

                    // Example: ArcFormText.AddArc comes from
                    // /ProfilerLanguage/ArcFormText/AddArc/eng or /ger.
                    XmlNode fieldsNode = doc.SelectSingleNode($"/ProfilerLanguage/" + classname + "/" + field.Name);
                    if (fieldsNode == null)
                    {
                        continue;
                    }
                    XmlNode valueNode = null;
                    foreach(XmlNode valNode in fieldsNode.ChildNodes)
                        if(valNode.Name == language_s)
                        {
                            valueNode = valNode;
                            break;
                        }
                    if(valueNode == null)
                    {
                        continue;
                    }

                    string nodeText = valueNode.InnerText;
                    t.GetField(field.Name).SetValue(null, nodeText);
                }
            }

        }
    }
}
