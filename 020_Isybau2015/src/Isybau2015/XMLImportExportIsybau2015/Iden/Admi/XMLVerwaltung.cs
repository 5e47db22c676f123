/*
 * Reads and writes the Verwaltung part of the Admindaten as XML. Load looks up each known child of
 * the given node by its path constant and copies its text into a new Verwaltung bound to the given
 * parent. Two fields are parsed as integers and one as a date. Save does the reverse: it writes a
 * wrapper element named by Verwaltung.RelativePath and, inside it in a fixed order, one child for
 * each field whose IsSet flag is true.
 */
using System.Xml;

using Isybau2015.Isybau2015.Id.Admi;

using Isybau2015.Identifikations;

namespace Isybau2015.XMLImportExportIsybau2015.Iden.Admi
{
		public class XMLVerwaltung
		{
				/// <summary>
				/// Every query prefixes the path with "ns:", so nsmgr must define that prefix or
				/// XPath evaluation throws. Only the first match per path is read, and a missing
				/// child leaves its property untouched.
				/// </summary>
				public static Verwaltung Load(XmlNode node, XmlNamespaceManager nsmgr, Admindaten parent)
				{
						Verwaltung v = new Verwaltung(parent);
						XmlNode n;

						n = node.SelectSingleNode("ns:" + Verwaltung.ZustaendigkeitPath, nsmgr);
						// int.Parse throws FormatException on non-numeric text and
						// OverflowException beyond the Int32 range, aborting the whole Load. The
						// same holds for Abwasserbeseitigungspflicht below.
						if (n != null) v.Zustaendigkeit = int.Parse(n.InnerText);
						n = node.SelectSingleNode("ns:" + Verwaltung.DienststelleVerwaltendPath, nsmgr);
						if (n != null) v.DienststelleVerwaltend = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.DienststelleHausverwaltendPath, nsmgr);
						if (n != null) v.DienststelleHausverwaltend = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.DienststelleBauaufsichtPath, nsmgr);
						if (n != null) v.DienststelleBauaufsicht = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.DienststelleBaudurchfuehrungPath, nsmgr);
						if (n != null) v.DienststelleBaudurchfuehrung = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.NummerDienststelleBaudurchfuehrungPath, nsmgr);
						if (n != null) v.NummerDienststelleBaudurchfuehrung = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.ZustaendigkeitsbereichPath, nsmgr);
						if (n != null) v.Zustaendigkeitsbereich = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.AktenzeichenPath, nsmgr);
						if (n != null) v.Aktenzeichen = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.AbwasserbeseitigungspflichtPath, nsmgr);
						if (n != null) v.Abwasserbeseitigungspflicht = int.Parse(n.InnerText);
						n = node.SelectSingleNode("ns:" + Verwaltung.WasserbehoerdePath, nsmgr);
						if (n != null) v.Wasserbehoerde = n.InnerText;
						n = node.SelectSingleNode("ns:" + Verwaltung.AblaufEinleitungsgenehmigungPath, nsmgr);
						// The date text is handed to GlobalData.ParseDateTime with the Date format
						// selector instead of a framework parser.
						if (n != null) v.AblaufEinleitungsgenehmigung = GlobalData.ParseDateTime(n.InnerText, IsybauDateTimeFormat.Date);
						n = node.SelectSingleNode("ns:" + Verwaltung.KommentarPath, nsmgr);
						if (n != null) v.Kommentar = n.InnerText;
						return v;
				}
				/// <summary>
				/// Expects the writer to be positioned where the Verwaltung element belongs. Each
				/// guarded block must close its own child so that the final WriteEndElement closes
				/// the wrapper opened here.
				/// </summary>
				public static void Save(XmlTextWriter writer, Verwaltung v)
				{
						writer.WriteStartElement(Verwaltung.RelativePath);
						if (v.ZustaendigkeitIsSet)
						{
								writer.WriteStartElement(Verwaltung.ZustaendigkeitPath);
								// Integer fields are written with ToString, which is the text Load
								// later reads back with int.Parse.
								writer.WriteString(v.Zustaendigkeit.ToString());
								writer.WriteEndElement();
						}
						if (v.DienststelleVerwaltendIsSet)
						{
								writer.WriteStartElement(Verwaltung.DienststelleVerwaltendPath);
								writer.WriteString(v.DienststelleVerwaltend);
								writer.WriteEndElement();
						}
						if (v.DienststelleHausverwaltendIsSet)
						{
								writer.WriteStartElement(Verwaltung.DienststelleHausverwaltendPath);
								writer.WriteString(v.DienststelleHausverwaltend);
								writer.WriteEndElement();
						}
						if (v.DienststelleBauaufsichtIsSet)
						{
								writer.WriteStartElement(Verwaltung.DienststelleBauaufsichtPath);
								writer.WriteString(v.DienststelleBauaufsicht);
								writer.WriteEndElement();
						}
						if (v.DienststelleBaudurchfuehrungIsSet)
						{
								writer.WriteStartElement(Verwaltung.DienststelleBaudurchfuehrungPath);
								writer.WriteString(v.DienststelleBaudurchfuehrung);
								writer.WriteEndElement();
						}
						if (v.NummerDienststelleBaudurchfuehrungIsSet)
						{
								writer.WriteStartElement(Verwaltung.NummerDienststelleBaudurchfuehrungPath);
								writer.WriteString(v.NummerDienststelleBaudurchfuehrung);
								writer.WriteEndElement();
						}
						if (v.ZustaendigkeitsbereichIsSet)
						{
								writer.WriteStartElement(Verwaltung.ZustaendigkeitsbereichPath);
								writer.WriteString(v.Zustaendigkeitsbereich);
								writer.WriteEndElement();
						}
						if (v.AktenzeichenIsSet)
						{
								writer.WriteStartElement(Verwaltung.AktenzeichenPath);
								writer.WriteString(v.Aktenzeichen);
								writer.WriteEndElement();
						}
						if (v.AbwasserbeseitigungspflichtIsSet)
						{
								writer.WriteStartElement(Verwaltung.AbwasserbeseitigungspflichtPath);
								writer.WriteString(v.Abwasserbeseitigungspflicht.ToString());
								writer.WriteEndElement();
						}
						if (v.WasserbehoerdeIsSet)
						{
								writer.WriteStartElement(Verwaltung.WasserbehoerdePath);
								writer.WriteString(v.Wasserbehoerde);
								writer.WriteEndElement();
						}
						if (v.AblaufEinleitungsgenehmigungIsSet)
						{
								writer.WriteStartElement(Verwaltung.AblaufEinleitungsgenehmigungPath);
								// The date is written through its preformatted string property
								// rather than through ToString.
								writer.WriteString(v.AblaufEinleitungsgenehmigungFormatted);
								writer.WriteEndElement();
						}
						if (v.KommentarIsSet)
						{
								writer.WriteStartElement(Verwaltung.KommentarPath);
								writer.WriteString(v.Kommentar);
								writer.WriteEndElement();
						}
						// Closes the wrapper. If no IsSet flag is true, the output is an empty
						// wrapper element.
						writer.WriteEndElement();

				}
		}
}
