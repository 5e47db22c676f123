/*
 * Reads and writes a Knoten element. Load creates a Knoten under the given
 * AbwassertechnischeAnlagen, reads KnotenTyp and Strang, and passes the variant child (Schacht,
 * Bauwerk or Anschlusspunkt) to its loader with the new Knoten as parent. Save writes KnotenTyp,
 * then the variant, then Strang.
 */
using System.Xml;

using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts
{
	public class XMLKnoten
	{
		public static Knoten Load(XmlNode node, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen parent)
		{
			Knoten knoten = new Knoten(parent);
			XmlNode child = null;

			child = node.SelectSingleNode("ns:" + Knoten.KnotenTypPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) knoten.KnotenTyp = int.Parse(child.InnerText);

			// Each variant that is present overwrites Auswahlelement. With several in one file,
			// the last one found takes effect, with Anschlusspunkt over Bauwerk over Schacht.
			child = node.SelectSingleNode("ns:" + Schacht.RelativePath, nsmgr);
			if (child != null) knoten.Auswahlelement = Knotens.XMLSchacht.Load(child, nsmgr, knoten);
			child = node.SelectSingleNode("ns:" + Bauwerk.RelativePath, nsmgr);
			if (child != null) knoten.Auswahlelement = Knotens.XMLBauwerk.Load(child, nsmgr, knoten);
			child = node.SelectSingleNode("ns:" + Anschlusspunkt.RelativePath, nsmgr);
			if (child != null) knoten.Auswahlelement = Knotens.XMLAnschlusspunkt.Load(child, nsmgr, knoten);

			child = node.SelectSingleNode("ns:" + Knoten.StrangPath, nsmgr);
			// Strang takes the raw, untrimmed text and becomes an empty string for an empty
			// element.
			if (child != null) knoten.Strang = child.InnerText;

			return knoten;
		}

		public static void Save(XmlTextWriter writer, Knoten k)
		{
			writer.WriteStartElement(Knoten.RelativePath);
			if (k.KnotenTypIsSet)
			{
				writer.WriteStartElement(Knoten.KnotenTypPath);
				writer.WriteString(k.KnotenTyp.ToString());
				writer.WriteEndElement();
			}
			if (k.Auswahlelement != null)//<xs:choice minOccurs="1" maxOccurs="1">
			{
				// Each as cast yields null for a non-matching type, so each Save below runs only
				// when its cast succeeds. An Auswahlelement of another type writes no variant
				// child.
				Schacht s = k.Auswahlelement as Schacht;
				Bauwerk b = k.Auswahlelement as Bauwerk;
				Anschlusspunkt a = k.Auswahlelement as Anschlusspunkt;
				if (s != null) Knotens.XMLSchacht.Save(writer, s);
				if (b != null) Knotens.XMLBauwerk.Save(writer, b);
				if (a != null) Knotens.XMLAnschlusspunkt.Save(writer, a);
			}
			if (k.StrangIsSet)
			{
				writer.WriteStartElement(Knoten.StrangPath);
				writer.WriteString(k.Strang);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
