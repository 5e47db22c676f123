/*
 * Maps one OptischeInspektion to and from XML and decides which inspected object it describes.
 * Load reads up to twelve scalar fields, then looks for a Rohrleitung child and, only when none
 * exists, a Knoten child. Whichever it builds is passed to SetAuswahlelement. The new
 * OptischeInspektion is passed as parent into the child reader before Load returns it. Save writes
 * the scalars in a fixed order, each only when its IsSet flag is true, then checks the runtime
 * type of Auswahlelement and calls the matching writer.
 */
using Isybau2015;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages.OptischeInspektions;
using System.Xml;

using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlages
{
    public class XMLOptischeInspektion
    {
        public static OptischeInspektion Load(XmlNode node, XmlNamespaceManager nsmgr, InspizierteAbwassertechnischeAnlagen parent)
        {
            OptischeInspektion o = new OptischeInspektion(parent);

            // Integer fields are left unset when the element is missing or empty. Text that
            // int.Parse rejects throws a FormatException and stops the load.
            XmlNode subNode = node.SelectSingleNode("ns:" + OptischeInspektion.AuftragskennungPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Auftragskennung = int.Parse(subNode.InnerText);

            // Date and time come from separate elements and are parsed with different
            // IsybauDateTimeFormat modes into two properties. Save writes them back through
            // InspektionsdatumFormatted and UhrzeitFormatted, so a format change has to be
            // mirrored on both sides.
            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.InspektionsdatumPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Inspektionsdatum = GlobalData.ParseDateTime(subNode.InnerText, IsybauDateTimeFormat.Date);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.InspektionsverfahrenPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Inspektionsverfahren = int.Parse(subNode.InnerText);

            // Text fields are assigned without an empty check. An empty element yields an empty
            // string, whereas a missing element leaves the property untouched.
            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.NameUntersucherPath, nsmgr); 
            if (subNode != null)
                o.NameUntersucher = subNode.InnerText;

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.UhrzeitPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Uhrzeit = GlobalData.ParseDateTime(subNode.InnerText, IsybauDateTimeFormat.Time);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.WetterPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Wetter = int.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.TemperaturPath, nsmgr); 
            // Temperatur is parsed as a whole number. A signed value such as -3 loads, while a
            // decimal such as 2.5 throws a FormatException.
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Temperatur = int.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.ReinigungPath, nsmgr); 
            // Reinigung is read with GlobalData.ParseBool and written with ToIsybauString. The two
            // must agree on the textual form for a saved file to load again.
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Reinigung = GlobalData.ParseBool(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.WasserhaltungPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.Wasserhaltung = int.Parse(subNode.InnerText);

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.VideoSpeichermediumPath, nsmgr); 
            if (subNode != null && !string.IsNullOrEmpty(subNode.InnerText))
                o.VideoSpeichermedium = int.Parse(subNode.InnerText);

            // Videoablagereferenz and Bemerkung are plain text read like NameUntersucher.
            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.VideoablagereferenzPath, nsmgr); 
            if (subNode != null)
                o.Videoablagereferenz = subNode.InnerText;

            subNode = node.SelectSingleNode("ns:" + OptischeInspektion.BemerkungPath, nsmgr); 
            if (subNode != null)
                o.Bemerkung = subNode.InnerText;

            // Rohrleitung takes precedence. The Knoten element is looked up only when no
            // Rohrleitung element exists, so an inspection carrying both keeps the pipe and
            // ignores the node. When neither exists, SetAuswahlelement is never called.
            subNode = node.SelectSingleNode("ns:" + Rohrleitung.RelativePath, nsmgr);
            if (subNode != null)
                o.SetAuswahlelement(XMLRohrleitung.Load(subNode, nsmgr, o));
            else
            {
                subNode = node.SelectSingleNode("ns:" + Knoten.RelativePath, nsmgr);
                if (subNode != null)
                    o.SetAuswahlelement(XMLKnoten.Load(subNode, nsmgr, o));
            }
            return o;
        }

        public static void Save(XmlTextWriter writer, OptischeInspektion o)
        {
            // All optional scalars are written before the object child. Load finds them by name,
            // so the order written here only shapes the output.
            writer.WriteStartElement(OptischeInspektion.RelativePath);
            if (o.AuftragskennungIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.AuftragskennungPath);
                writer.WriteString(o.Auftragskennung.ToString());
                writer.WriteEndElement();
            }

            if (o.InspektionsdatumIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.InspektionsdatumPath);
                writer.WriteString(o.InspektionsdatumFormatted);
                writer.WriteEndElement();
            }

            if (o.InspektionsverfahrenIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.InspektionsverfahrenPath);
                writer.WriteString(o.Inspektionsverfahren.ToString());
                writer.WriteEndElement();
            }

            if (o.NameUntersucherIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.NameUntersucherPath);
                writer.WriteString(o.NameUntersucher);
                writer.WriteEndElement();
            }
            // Uhrzeit is written separately from Inspektionsdatum, matching the two separate
            // elements Load reads.
            if (o.UhrzeitIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.UhrzeitPath);
                writer.WriteString(o.UhrzeitFormatted);
                writer.WriteEndElement();
            }

            if (o.WetterIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.WetterPath);
                writer.WriteString(o.Wetter.ToString());
                writer.WriteEndElement();
            }
            if (o.TemperaturIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.TemperaturPath);
                writer.WriteString(o.Temperatur.ToString());
                writer.WriteEndElement();
            }


            // ToIsybauString turns the boolean into the text that ParseBool reads back on load.
            if (o.ReinigungIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.ReinigungPath);
                writer.WriteString(o.Reinigung.ToIsybauString());
                writer.WriteEndElement();
            }


            if (o.WasserhaltungIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.WasserhaltungPath);
                writer.WriteString(o.Wasserhaltung.ToString());
                writer.WriteEndElement();
            }

            if (o.VideoSpeichermediumIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.VideoSpeichermediumPath);
                writer.WriteString(o.VideoSpeichermedium.ToString());
                writer.WriteEndElement();
            }


            if (o.VideoablagereferenzIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.VideoablagereferenzPath);
                writer.WriteString(o.Videoablagereferenz);
                writer.WriteEndElement();
            }

            if (o.BemerkungIsSet)
            {
                writer.WriteStartElement(OptischeInspektion.BemerkungPath);
                writer.WriteString(o.Bemerkung);
                writer.WriteEndElement();
            }


            // Only Rohrleitung and Knoten are written. A null Auswahlelement, or one of any other
            // type, produces an inspection element with no object child.
            if (o.Auswahlelement != null)
            {
                if (o.Auswahlelement is Rohrleitung)
                    XMLRohrleitung.Save(writer, (Rohrleitung)o.Auswahlelement);
                else if (o.Auswahlelement is Knoten)
                    XMLKnoten.Save(writer, (Knoten)o.Auswahlelement);
            }
            // Closes the OptischeInspektion element opened at the start. Each field block above
            // closes its own element, so this end tag matches.
            writer.WriteEndElement();
        }
    }
}
