/*
 * Reads and writes a Kante element. Load creates a Kante under the given AbwassertechnischeAnlagen
 * and fills its scalar fields from namespaced children. It then hands the nested Profil and the
 * variant element (Haltung, Leitung, Rinne or Gerinne) to the matching Kantes loaders, passing the
 * new Kante as their parent. Save mirrors this inside one element: it writes the set scalars in a
 * fixed order, then Profil, then the variant.
 */
using System;
using System.Xml;

using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts
{
	public class XMLKante
	{
		public static Kante Load(XmlNode node, XmlNamespaceManager nsmgr, AbwassertechnischeAnlagen parent)
		{
			Kante kante = new Kante(parent);
			XmlNode child = null;

			child = node.SelectSingleNode("ns:" + Kante.KantenTypPath, nsmgr);
			// int.Parse accepts surrounding whitespace but throws FormatException on text such as
			// "1.5" or "abc", and that aborts the whole load.
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.KantenTyp = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.KnotenZulaufPath, nsmgr);
			// Unlike the numeric fields, this one has no emptiness check: an empty element assigns
			// an empty string, and the text is not trimmed.
			if (child != null) kante.KnotenZulauf = child.InnerText;
			child = node.SelectSingleNode("ns:" + Kante.KnotenZulaufTypPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.KnotenZulaufTyp = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.KnotenAblaufPath, nsmgr);
			if (child != null) kante.KnotenAblauf = child.InnerText;
			child = node.SelectSingleNode("ns:" + Kante.KnotenAblaufTypPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.KnotenAblaufTyp = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.SohlhoeheZulaufPath, nsmgr);
			// Decimal text goes through GlobalData.ParseDouble rather than double.Parse, so the
			// accepted number format is whatever that helper accepts.
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.SohlhoeheZulauf = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.SohlhoeheAblaufPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.SohlhoeheAblauf = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.StrangPath, nsmgr);
			if (child != null) kante.Strang = child.InnerText;
			child = node.SelectSingleNode("ns:" + Kante.LaengePath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) kante.Laenge = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Kante.MaterialPath, nsmgr);
			// Material is trimmed, while Strang and the two node references above keep their raw
			// text.
			if (child != null) kante.Material = child.InnerText.Trim();

			child = node.SelectSingleNode("ns:" + Profil.RelativePath, nsmgr);
			if (child != null) kante.Profil = Kantes.XMLProfil.Load(child, nsmgr, kante);

			// All four variant lookups run and each one overwrites Auswahlelement. If a file holds
			// more than one, the last in this sequence wins (Gerinne over Rinne over Leitung over
			// Haltung). If none is present, Auswahlelement is not assigned here.
			child = node.SelectSingleNode("ns:" + Haltung.RelativePath, nsmgr);
			if (child != null) kante.Auswahlelement = Kantes.XMLHaltung.Load(child, nsmgr, kante);
			child = node.SelectSingleNode("ns:" + Leitung.RelativePath, nsmgr);
			if (child != null) kante.Auswahlelement = Kantes.XMLLeitung.Load(child, nsmgr, kante);
			child = node.SelectSingleNode("ns:" + Rinne.RelativePath, nsmgr);
			if (child != null) kante.Auswahlelement = Kantes.XMLRinne.Load(child, nsmgr, kante);
			child = node.SelectSingleNode("ns:" + Gerinne.RelativePath, nsmgr);
			if (child != null) kante.Auswahlelement = Kantes.XMLGerinne.Load(child, nsmgr, kante);

			return kante;
		}

		public static void Save(XmlTextWriter writer, Kante k)
		{
			// Child elements are written in the order of these blocks, whatever order they had
			// when read. Load finds each one by name, so it does not depend on that order.
			writer.WriteStartElement(Kante.RelativePath);
			if (k.KantenTypIsSet)
			{
				writer.WriteStartElement(Kante.KantenTypPath);
				writer.WriteString(k.KantenTyp.ToString());
				writer.WriteEndElement();
			}
			if (k.KnotenZulaufIsSet)
			{
				writer.WriteStartElement(Kante.KnotenZulaufPath);
				writer.WriteString(k.KnotenZulauf);
				writer.WriteEndElement();
			}
			if (k.KnotenZulaufTypIsSet)
			{
				writer.WriteStartElement(Kante.KnotenZulaufTypPath);
				writer.WriteString(k.KnotenZulaufTyp.ToString());
				writer.WriteEndElement();
			}
			if (k.KnotenAblaufIsSet)
			{
				writer.WriteStartElement(Kante.KnotenAblaufPath);
				writer.WriteString(k.KnotenAblauf);
				writer.WriteEndElement();
			}
			if (k.KnotenAblaufTypIsSet)
			{
				writer.WriteStartElement(Kante.KnotenAblaufTypPath);
				writer.WriteString(k.KnotenAblaufTyp.ToString());
				writer.WriteEndElement();
			}
			if (k.SohlhoeheZulaufIsSet)
			{
				writer.WriteStartElement(Kante.SohlhoeheZulaufPath);
				// Trim removes any leading or trailing spaces that the Formatted properties
				// produce before the value reaches the XML.
				writer.WriteString(k.SohlhoeheZulaufFormatted.Trim());
				writer.WriteEndElement();
			}
			if (k.SohlhoeheAblaufIsSet)
			{
				writer.WriteStartElement(Kante.SohlhoeheAblaufPath);
				writer.WriteString(k.SohlhoeheAblaufFormatted.Trim());
				writer.WriteEndElement();
			}
			if (k.StrangIsSet)
			{
				writer.WriteStartElement(Kante.StrangPath);
				writer.WriteString(k.Strang);
				writer.WriteEndElement();
			}
			if (k.LaengeIsSet)
			{
				writer.WriteStartElement(Kante.LaengePath);
				writer.WriteString(k.LaengeFormatted.Trim());
				writer.WriteEndElement();
			}
			if (k.MaterialIsSet)
			{
				writer.WriteStartElement(Kante.MaterialPath);
				writer.WriteString(k.Material);
				writer.WriteEndElement();
			}
		
			if(k.Profil != null) Kantes.XMLProfil.Save(writer, k.Profil);

			// The type tests stop at the first match. An Auswahlelement of any other type writes
			// no variant element, which leaves the Kante element without one.
			if (k.Auswahlelement != null)//<xs:choice minOccurs="1" maxOccurs="1">
			{
				if(k.Auswahlelement is Haltung) Kantes.XMLHaltung.Save(writer, k.Auswahlelement as Haltung);
				else if(k.Auswahlelement is Leitung) Kantes.XMLLeitung.Save(writer, k.Auswahlelement as Leitung);
				else if(k.Auswahlelement is Rinne) Kantes.XMLRinne.Save(writer, k.Auswahlelement as Rinne);
				else if(k.Auswahlelement is Gerinne) Kantes.XMLGerinne.Save(writer, k.Auswahlelement as Gerinne);
			}
			// This closes the Kante element opened at the start, so every nested Save above must
			// balance its own start and end calls.
			writer.WriteEndElement();
		}
	}
}
