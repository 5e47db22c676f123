/*
 * Reads and writes the Liegenschaft part of the Admindaten as XML. Load copies the text of seven
 * known child elements into a new Liegenschaft bound to the given parent. Save writes a wrapper
 * element named by Liegenschaft.RelativePath containing one child per field whose IsSet flag is
 * true, in the same order Load reads them.
 */
using System.Xml;

using Isybau2015.Identifikations;

using Isybau2015.Identifikations.Admindatens;

namespace Isybau2015.XMLImportIsybau2015.Identifikations.Admindatens
{
		public class XMLLiegenschaft
		{
				/// <summary>
				/// All fields are plain strings, so nothing is parsed and malformed content cannot
				/// make a conversion throw here. The "ns:" prefix must still be defined in nsmgr.
				/// An absent element leaves its property unset, while an empty element yields an
				/// empty string.
				/// </summary>
				public static Liegenschaft Load(XmlNode node, XmlNamespaceManager nsmgr, Admindaten parent)
				{
						Liegenschaft lg = new Liegenschaft(parent);
						XmlNode n;
						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsnummerPath, nsmgr);
						if (n != null) lg.Liegenschaftsnummer = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.ObjektnummerPath, nsmgr);
						if (n != null) lg.Objektnummer = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsbezeichnungPath, nsmgr);
						if (n != null) lg.Liegenschaftsbezeichnung = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsstrassePath, nsmgr);
						if (n != null) lg.Liegenschaftsstrasse = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsPLZPath, nsmgr);
						if (n != null) lg.LiegenschaftsPLZ = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsortPath, nsmgr);
						if (n != null) lg.Liegenschaftsort = n.InnerText;

						n = node.SelectSingleNode("ns:" + Liegenschaft.LiegenschaftsnutzungPath, nsmgr);
						if (n != null) lg.Liegenschaftsnutzung = n.InnerText;
						return lg;
				}
				/// <summary>
				/// Each guarded block closes its own child so that the final WriteEndElement closes
				/// the wrapper. If no IsSet flag is true, only an empty wrapper element is written.
				/// </summary>
				public static void Save(XmlTextWriter writer, Liegenschaft lg)
				{
						writer.WriteStartElement(Liegenschaft.RelativePath);
						if (lg.LiegenschaftsnummerIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsnummerPath);
								writer.WriteString(lg.Liegenschaftsnummer);
								writer.WriteEndElement();
						}
						if (lg.ObjektnummerIsSet)
						{
								writer.WriteStartElement(Liegenschaft.ObjektnummerPath);
								writer.WriteString(lg.Objektnummer);
								writer.WriteEndElement();
						}
						if (lg.LiegenschaftsbezeichnungIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsbezeichnungPath);
								writer.WriteString(lg.Liegenschaftsbezeichnung);
								writer.WriteEndElement();
						}
						if (lg.LiegenschaftsstrasseIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsstrassePath);
								writer.WriteString(lg.Liegenschaftsstrasse);
								writer.WriteEndElement();
						}
						if (lg.LiegenschaftsPLZIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsPLZPath);
								writer.WriteString(lg.LiegenschaftsPLZ);
								writer.WriteEndElement();
						}
						if (lg.LiegenschaftsortIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsortPath);
								writer.WriteString(lg.Liegenschaftsort);
								writer.WriteEndElement();
						}
						if (lg.LiegenschaftsnutzungIsSet)
						{
								writer.WriteStartElement(Liegenschaft.LiegenschaftsnutzungPath);
								writer.WriteString(lg.Liegenschaftsnutzung);
								writer.WriteEndElement();
						}
						writer.WriteEndElement();

				}
		}
}
