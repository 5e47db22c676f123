/*
 * Maps an Anschlusspunkt to and from its XML element. Load builds a new object attached to the
 * given Knoten and fills Punktkennung and Uebergabepunkt from namespaced child elements. Save
 * writes the element back, emitting each child only when its IsSet flag is true.
 */
using System;
using System.Xml;

using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens
{
	public class XMLAnschlusspunkt
	{
		/// <summary>
		/// Every lookup is prefixed with "ns:", so nsmgr must map that prefix. A missing or empty
		/// child skips the assignment instead of clearing the property, and Punktkennung is trimmed
		/// before it is stored.
		/// </summary>
		public static Anschlusspunkt Load(XmlNode node, XmlNamespaceManager nsmgr, Knoten parent)
		{
			Anschlusspunkt ap = new Anschlusspunkt(parent);
			XmlNode child = null;

			child = node.SelectSingleNode("ns:" + Anschlusspunkt.PunktkennungPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) ap.Punktkennung = child.InnerText.Trim();
			child = node.SelectSingleNode("ns:" + Anschlusspunkt.UebergabepunktPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) ap.Uebergabepunkt = GlobalData.ParseBool(child.InnerText);

			return ap;
		}

		public static void Save(XmlTextWriter writer, Anschlusspunkt s)
		{
			writer.WriteStartElement(Anschlusspunkt.RelativePath);
			if (s.PunktkennungIsSet)
			{
				writer.WriteStartElement(Anschlusspunkt.PunktkennungPath);
				writer.WriteString(s.PunktkennungFormatted);
				writer.WriteEndElement();
			}
			if (s.UebergabepunktIsSet)
			{
				writer.WriteStartElement(Anschlusspunkt.UebergabepunktPath);
				writer.WriteString(s.Uebergabepunkt.ToIsybauString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
