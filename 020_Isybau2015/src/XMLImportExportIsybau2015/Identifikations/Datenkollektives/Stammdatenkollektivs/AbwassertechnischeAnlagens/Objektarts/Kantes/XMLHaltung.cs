/*
 * Converts a Haltung between its XML element and the object model. Load creates the Haltung under
 * the given Kante and fills each scalar field from a prefixed child element. It then passes the
 * nested connection element to XMLStammAnschluss, with the new Haltung as its parent. Save writes
 * the same fields back as child elements and skips any field that is not marked as set. Load finds
 * children by name, so their order in the input does not matter, while the statement order in Save
 * fixes their order in the output.
 */
using System.Xml;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Haltungs;
using Isybau2015;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes
{
	public class XMLHaltung
	{
		public static Haltung Load(XmlNode node, XmlNamespaceManager nsmgr, Kante parent)
		{
			Haltung retVal = new (parent);

			// The "ns:" prefix must be bound in nsmgr. SelectSingleNode looks only at direct
			// children and takes the first match when an element repeats.
			XmlNode nd = node.SelectSingleNode("ns:" + Haltung.HaltungsFunktionPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.HaltungsFunktion = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Haltung.DMPLaengePath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.DMPLaenge = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Haltung.RohrlaengePath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Rohrlaenge = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Haltung.InnenschutzPath, nsmgr);
			// Text fields are copied whenever the element exists. An empty element therefore
			// yields an empty string instead of leaving the field untouched, unlike the numeric
			// fields above.
			if (nd != null) retVal.Innenschutz = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Haltung.AuskleidungPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Auskleidung = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Haltung.MaterialAuskleidungPath, nsmgr);
			if (nd != null) retVal.MaterialAuskleidung = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Haltung.NenndruckPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Nenndruck = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Haltung.DruckverfahrenPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Druckverfahren = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + StammAnschluss.RelativePath, nsmgr);
			// Passing retVal links the connection data to this Haltung before the Haltung is
			// returned.
			if (nd != null) retVal.Anschlussdaten = XMLStammAnschluss.Load(nd, nsmgr, retVal);

			return retVal;
		}

		public static void Save(XmlTextWriter writer, Haltung haltung)
		{
			writer.WriteStartElement(Haltung.RelativePath);

			if (haltung.HaltungsFunktionIsSet) writer.WriteElementString(Haltung.HaltungsFunktionPath, haltung.HaltungsFunktion.ToString());
			if (haltung.DMPLaengeIsSet) writer.WriteElementString(Haltung.DMPLaengePath, haltung.DMPLaengeFormatted);
			if (haltung.RohrlaengeIsSet) writer.WriteElementString(Haltung.RohrlaengePath, haltung.RohrlaengeFormatted);
			if (haltung.InnenschutzIsSet) writer.WriteElementString(Haltung.InnenschutzPath, haltung.Innenschutz);
			if (haltung.AuskleidungIsSet) writer.WriteElementString(Haltung.AuskleidungPath, haltung.Auskleidung.ToString());
			if (haltung.MaterialAuskleidungIsSet) writer.WriteElementString(Haltung.MaterialAuskleidungPath, haltung.MaterialAuskleidung);
			if (haltung.NenndruckIsSet) writer.WriteElementString(Haltung.NenndruckPath, haltung.Nenndruck.ToString());
			if (haltung.DruckverfahrenIsSet) writer.WriteElementString(Haltung.DruckverfahrenPath, haltung.Druckverfahren.ToString());
			// The connection data is written as a nested element inside the Haltung element, after
			// all scalar fields.
			if (haltung.Anschlussdaten != null) XMLStammAnschluss.Save(writer, haltung.Anschlussdaten);

			writer.WriteEndElement();
		}
	}
}
