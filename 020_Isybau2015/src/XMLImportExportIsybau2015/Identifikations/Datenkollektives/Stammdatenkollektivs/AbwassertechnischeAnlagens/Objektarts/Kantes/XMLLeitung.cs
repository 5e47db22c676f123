/*
 * Converts a Leitung between XML and the object model in the same way as Haltung. Load creates it
 * under the given Kante, reads the function, lining and pressure fields from prefixed child
 * elements, and passes the nested connection element to XMLStammAnschluss with the Leitung as
 * parent. Save writes back only the fields flagged as set, with the nested connection data last.
 * Unlike Haltung, Leitung has no length fields.
 */
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitungs;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
	public class XMLLeitung
	{
		public static Leitung Load(XmlNode node, XmlNamespaceManager nsmgr, Kante parent)
		{
			Leitung retVal = new (parent);

			XmlNode nd = node.SelectSingleNode("ns:" + Leitung.LeitungsFunktionPath, nsmgr);
			// An empty or absent numeric element is skipped. Any other text must parse as an
			// Int32, or int.Parse throws and aborts the whole load.
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.LeitungsFunktion = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Leitung.InnenschutzPath, nsmgr);
			// The text is copied even when empty, so a present but empty element sets the field to
			// an empty string.
			if (nd != null) retVal.Innenschutz = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Leitung.AuskleidungPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Auskleidung = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Leitung.MaterialAuskleidungPath, nsmgr);
			if (nd != null) retVal.MaterialAuskleidung = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Leitung.NenndruckPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Nenndruck = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Leitung.DruckverfahrenPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Druckverfahren = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + StammAnschluss.RelativePath, nsmgr);
			if (nd != null) retVal.Anschlussdaten = XMLStammAnschluss.Load(nd, nsmgr, retVal);

			return retVal;
		}

		public static void Save(XmlTextWriter writer, Leitung leitung)
		{
			writer.WriteStartElement(Leitung.RelativePath);

			// Each field is gated by its IsSet flag rather than by a null or zero check, so a set
			// value of zero is still written.
			if (leitung.LeitungsFunktionIsSet) writer.WriteElementString(Leitung.LeitungsFunktionPath, leitung.LeitungsFunktion.ToString());
			if (leitung.InnenschutzIsSet) writer.WriteElementString(Leitung.InnenschutzPath, leitung.Innenschutz);
			if (leitung.AuskleidungIsSet) writer.WriteElementString(Leitung.AuskleidungPath, leitung.Auskleidung.ToString());
			if (leitung.MaterialAuskleidungIsSet) writer.WriteElementString(Leitung.MaterialAuskleidungPath, leitung.MaterialAuskleidung);
			if (leitung.NenndruckIsSet) writer.WriteElementString(Leitung.NenndruckPath, leitung.Nenndruck.ToString());
			if (leitung.DruckverfahrenIsSet) writer.WriteElementString(Leitung.DruckverfahrenPath, leitung.Druckverfahren.ToString());
			if (leitung.Anschlussdaten != null) XMLStammAnschluss.Save(writer, leitung.Anschlussdaten);

			writer.WriteEndElement();
		}
	}
}
