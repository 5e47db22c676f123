/*
 * Writes an Identifikation back to disk as ISO-8859-1 XML indented with tabs, and also produces a
 * separate renovation report. SaveToXMLFile stores the two export flags in static properties and
 * then hands the element tree to XMLIdentifikation.Save. SaveXmlSanierung walks the first
 * master-data collective and handles each object that has renovation measures. For each such
 * object it writes the measures, then the matching pipe inspection findings from the first
 * condition-data collective that carry a renovation designation.
 */
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives;
using System;
using System.Text;
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using XMLImportExportIsybau2015.Identifikations;

namespace Isybau2015
{
    public class IsybauSave
    {
        /// <summary>
        /// These are static and set on every SaveToXMLFile call, so the latest call's values stay
        /// in place for any code that reads them later. Both are false until the first save.
        /// </summary>
        public static bool ExportMainData { get; private set; }
        public static bool ExportStatusData { get; private set; }

        public static void SaveToXMLFile(string fileName, Identifikation id,bool exportStamm=true,bool exportZus=true)
        {
            ExportMainData = exportStamm;
            ExportStatusData = exportZus;

            var wr = new XmlTextWriter(fileName, System.Text.Encoding.GetEncoding("iso-8859-1"));
            wr.Indentation = 1;
            wr.IndentChar = '\x9';
            //create a new file and overwrites it if already exists.
            wr.Formatting = Formatting.Indented;

            // Passing true writes standalone="yes" in the XML declaration.
            wr.WriteStartDocument(true);
            XMLIdentifikation.Save(wr, id);

            wr.WriteEndDocument();
            wr.Flush();
            wr.Close();
        }   

        public static void SaveXmlSanierung(Identifikation id)
        {
            // The name is relative, so the report lands in the process's current working directory
            // and replaces any earlier report there.
            string fileName = "sanierung export.xml";
            var wr = new XmlTextWriter(fileName, System.Text.Encoding.GetEncoding("iso-8859-1"));
            wr.Indentation = 1;
            wr.IndentChar = '\x9';
            wr.Formatting = Formatting.Indented;

            wr.WriteStartDocument(true);
            wr.WriteStartElement("sanierung");

            foreach (var o in id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen)
            {
                // An object with no Sanierung, or with an empty measure list, produces no Object
                // element at all.
                if (o.Sanierung == null || o.Sanierung.Massnahmes.Count==0) continue;
                wr.WriteStartElement("Object");
                wr.WriteElementString("Bezeichnung", o.Objektbezeichnung);
                wr.WriteElementString("Objektart", o.Objektart.ToString());

                XMLSanierung.Save(wr, o.Sanierung);

                // This element is written for every exported object, even when no station matches,
                // which gives an empty Zustand element.
                wr.WriteStartElement("Zustand");
                foreach (var zo in id.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens)
                {                  
                    if (zo.Objektbezeichnung != o.Objektbezeichnung) continue;
                    // Objects are paired by Objektbezeichnung and then filtered by type. Objektart
                    // 1 accepts only Anlagentyp up to 2, and Objektart 2 accepts only Anlagentyp 3
                    // or more; for example, Objektart 2 with Anlagentyp 1 is skipped.
                    if (o.Objektart == 1 && zo.Anlagentyp > 2) continue;
                    if (o.Objektart == 2 && zo.Anlagentyp < 3) continue;
                    // The null-conditional skips records without an optical inspection, and the
                    // pattern keeps only pipe inspections while binding the pipe to r.
                    if (!(zo.OptischeInspektion?.Auswahlelement is Rohrleitung r)) continue;

                    foreach(var rz in r.RZustands)
                        if (rz.BezeichnungSanierungIsSet)
                        {
                            wr.WriteStartElement("Station");
                            wr.WriteElementString("Distance", rz.StationFormatted);
                            wr.WriteElementString("Kode", rz.InspektionsKode);
                            wr.WriteElementString("Sanierung", rz.BezeichnungSanierung);
                            wr.WriteEndElement(); //station
                        }
                }
                wr.WriteEndElement(); //zustand
                wr.WriteEndElement(); //Object
            }
            
            wr.WriteEndElement();//sanierung
            wr.WriteEndDocument();
            wr.Flush();
            wr.Close();
        }
    }
}
