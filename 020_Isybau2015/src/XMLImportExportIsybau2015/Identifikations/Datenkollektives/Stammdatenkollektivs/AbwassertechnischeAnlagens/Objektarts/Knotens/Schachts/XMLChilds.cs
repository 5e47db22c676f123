/*
 * Reads and writes two parts of a Schacht, its lower shaft zone and its base section, each as one
 * XML element. Each Load creates the part under the given Schacht and fills it from prefixed child
 * elements found by name. Each Save opens the part's element, writes only the fields whose IsSet
 * flag is true, and closes the element. Dimensions go through GlobalData.ParseDouble on read and
 * GlobalData.ToString on write, so number formatting for both parts is decided there.
 */
using System;
using System.Xml;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
	public class XMLUntereSchachtzone
	{
		public static UntereSchachtzone Load(XmlNode node, XmlNamespaceManager nsmgr, Schacht parent)
		{
			UntereSchachtzone retVal = new (parent);

			XmlNode nd = node.SelectSingleNode("ns:" + UntereSchachtzone.UntereSchachtzoneFormPath, nsmgr);
			// The form code is trimmed, which drops surrounding whitespace from the input. The
			// other text fields in this file are stored exactly as read.
			if (nd != null) retVal.UntereSchachtzoneForm = nd.InnerText.Trim();

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.UebergangsplattePath, nsmgr);
			// Boolean elements have no empty-text check, so an empty element is passed to
			// GlobalData.ParseBool as is.
			if (nd != null) retVal.Uebergangsplatte = GlobalData.ParseBool(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.KonusPath, nsmgr);
			if (nd != null) retVal.Konus = GlobalData.ParseBool(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.LaengeUntenPath, nsmgr);
			// Length, width and height are each skipped when absent or empty, and otherwise parsed
			// by GlobalData.ParseDouble.
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.LaengeUnten = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.BreiteUntenPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.BreiteUnten = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.HoeheUntenPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.HoeheUnten = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.MaterialUntenPath, nsmgr);
			if (nd != null) retVal.MaterialUnten = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + UntereSchachtzone.PodestPath, nsmgr);
			if (nd != null) retVal.Podest = GlobalData.ParseBool(nd.InnerText);

			return retVal;
		}

		public static void Save(XmlTextWriter writer, UntereSchachtzone untereSchachtzone)
		{
			writer.WriteStartElement(UntereSchachtzone.RelativePath);

			// The form and the three flags are written from their Formatted properties. The three
			// dimensions are formatted here, each with the same GlobalData.ToString arguments, so
			// the output stays uniform only while all three calls agree.
			if (untereSchachtzone.UntereSchachtzoneFormIsSet) writer.WriteElementString(UntereSchachtzone.UntereSchachtzoneFormPath, untereSchachtzone.UntereSchachtzoneFormFormatted);
			if (untereSchachtzone.UebergangsplatteIsSet) writer.WriteElementString(UntereSchachtzone.UebergangsplattePath, untereSchachtzone.UebergangsplatteFormatted);
			if (untereSchachtzone.KonusIsSet) writer.WriteElementString(UntereSchachtzone.KonusPath, untereSchachtzone.KonusFormatted);
			if (untereSchachtzone.LaengeUntenIsSet) writer.WriteElementString(UntereSchachtzone.LaengeUntenPath, GlobalData.ToString(untereSchachtzone.LaengeUnten, 4, 2, true));
			if (untereSchachtzone.BreiteUntenIsSet) writer.WriteElementString(UntereSchachtzone.BreiteUntenPath, GlobalData.ToString(untereSchachtzone.BreiteUnten, 4, 2, true));
			if (untereSchachtzone.HoeheUntenIsSet) writer.WriteElementString(UntereSchachtzone.HoeheUntenPath, GlobalData.ToString(untereSchachtzone.HoeheUnten, 4, 2, true));
			if (untereSchachtzone.MaterialUntenIsSet) writer.WriteElementString(UntereSchachtzone.MaterialUntenPath, untereSchachtzone.MaterialUnten);
			if (untereSchachtzone.PodestIsSet) writer.WriteElementString(UntereSchachtzone.PodestPath, untereSchachtzone.PodestFormatted);

			// WriteEndElement closes the element opened at the start of Save, so every field write
			// must stay between the two calls to land inside that element.
			writer.WriteEndElement();
		}
	}
}

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts
{
	public class XMLUnterteil
	{
		/// <summary>
		/// Load expects node to be the Unterteil element itself, and looks up its fields as direct
		/// children of that element.
		/// </summary>
		public static Unterteil Load(XmlNode node, XmlNamespaceManager nsmgr, Schacht parent)
		{
			Unterteil retVal = new (parent);

			XmlNode nd = node.SelectSingleNode("ns:" + Unterteil.UnterteilformPath, nsmgr);
			if (nd != null) retVal.Unterteilform = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Unterteil.LaengeUnterteilPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.LaengeUnterteil = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Unterteil.BreiteUnterteilPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.BreiteUnterteil = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Unterteil.HoeheUnterteilPath, nsmgr);
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.HoeheUnterteil = GlobalData.ParseDouble(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Unterteil.MaterialUnterteilPath, nsmgr);
			if (nd != null) retVal.MaterialUnterteil = nd.InnerText;

			nd = node.SelectSingleNode("ns:" + Unterteil.GerinneformPath, nsmgr);
			// The channel form is the only integer field here. Empty text leaves it unset, and
			// non-numeric text makes int.Parse throw.
			if (nd != null && !string.IsNullOrEmpty(nd.InnerText)) retVal.Gerinneform = int.Parse(nd.InnerText);

			nd = node.SelectSingleNode("ns:" + Unterteil.MaterialGerinnePath, nsmgr);
			if (nd != null) retVal.MaterialGerinne = nd.InnerText;

			return retVal;
		}

		public static void Save(XmlTextWriter writer, Unterteil unterteil)
		{
			writer.WriteStartElement(Unterteil.RelativePath);

			// String fields pass through GlobalData.ToString before they are written, unlike
			// UntereSchachtzone, which writes its material text directly.
			if (unterteil.UnterteilformIsSet) writer.WriteElementString(Unterteil.UnterteilformPath, GlobalData.ToString(unterteil.Unterteilform));
			if (unterteil.LaengeUnterteilIsSet) writer.WriteElementString(Unterteil.LaengeUnterteilPath, GlobalData.ToString(unterteil.LaengeUnterteil, 4, 2, true));
			if (unterteil.BreiteUnterteilIsSet) writer.WriteElementString(Unterteil.BreiteUnterteilPath, GlobalData.ToString(unterteil.BreiteUnterteil, 4, 2, true));
			if (unterteil.HoeheUnterteilIsSet) writer.WriteElementString(Unterteil.HoeheUnterteilPath, GlobalData.ToString(unterteil.HoeheUnterteil, 4, 2, true));
			if (unterteil.MaterialUnterteilIsSet) writer.WriteElementString(Unterteil.MaterialUnterteilPath, GlobalData.ToString(unterteil.MaterialUnterteil));
			// The integer channel form uses a different GlobalData.ToString overload from the one
			// used for the three doubles above.
			if (unterteil.GerinneformIsSet) writer.WriteElementString(Unterteil.GerinneformPath, GlobalData.ToString(unterteil.Gerinneform, 1, true));
			if (unterteil.MaterialGerinneIsSet) writer.WriteElementString(Unterteil.MaterialGerinnePath, GlobalData.ToString(unterteil.MaterialGerinne));

			writer.WriteEndElement();
		}
	}
}
