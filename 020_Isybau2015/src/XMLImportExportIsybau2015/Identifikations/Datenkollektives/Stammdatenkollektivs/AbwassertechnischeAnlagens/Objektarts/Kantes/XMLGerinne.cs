/*
 * Maps a Gerinne to and from its XML element. Load builds one under a given Kante from a child
 * element that it finds by name. Save writes it back, emitting the function code only when it is
 * set.
 */
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
	public class XMLGerinne
	{
		public static Gerinne Load(XmlNode node, XmlNamespaceManager nsmgr, Kante parent)
		{
			Gerinne retVal = new (parent);

			XmlNode nd = node.SelectSingleNode("ns:" + Gerinne.GerinneFunktionPath, nsmgr);
			// A missing or empty element leaves the value unset. Any other text goes to int.Parse,
			// which throws on non-numeric or out-of-range input.
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.GerinnerFunktion = int.Parse(nd.InnerText);

			return retVal;
		}

		public static void Save(XmlTextWriter writer, Gerinne gerinne)
		{
			writer.WriteStartElement(Gerinne.RelativePath);

			if (gerinne.GerinnerFunktionIsSet) writer.WriteElementString(Gerinne.GerinneFunktionPath, gerinne.GerinnerFunktion.ToString());

			writer.WriteEndElement();
		}
	}
}
