/*
 * Reads and writes the Materialkennwerte element of a Massnahme. Load builds a new instance under
 * the given Massnahme and copies each child that is present, parsing integer fields with int.Parse
 * and decimal fields with GlobalData.ParseDouble. Save writes back only the fields whose IsSet
 * flag is true, each as a single text element, in the same order that Load reads them.
 */
using System.Xml;

using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;

namespace XMLImportExportIsybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmes
{
	public class XMLMaterialkennwerte
	{
		/// <summary>
		/// The global:: qualifier starts name lookup at the root namespace, so the parent type
		/// cannot be captured by a like-named namespace inside the enclosing
		/// XMLImportExportIsybau2015 hierarchy.
		/// </summary>
		public static Materialkennwerte Load(XmlNode node, XmlNamespaceManager nsmgr, global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme parent)
		{
			// The local variable has the same name as its type. C# resolves
			// Materialkennwerte.XxxPath to the type's static members and
			// Materialkennwerte.MaterialPrimaer and similar names to this instance, so both forms
			// work side by side.
			Materialkennwerte Materialkennwerte = new Materialkennwerte(parent);
			XmlNode child = null;

			child = node.SelectSingleNode("ns:" + Materialkennwerte.MaterialPrimaerPath, nsmgr);
			// Text fields are assigned even when empty and are not trimmed, so an empty element
			// yields an empty string rather than skipping the assignment.
			if (child != null) Materialkennwerte.MaterialPrimaer = child.InnerText;
			child = node.SelectSingleNode("ns:" + Materialkennwerte.MaterialVerbund1Path, nsmgr);
			if (child != null) Materialkennwerte.MaterialVerbund1 = child.InnerText;
			child = node.SelectSingleNode("ns:" + Materialkennwerte.MaterialVerbund2Path, nsmgr);
			if (child != null) Materialkennwerte.MaterialVerbund2 = child.InnerText;
			child = node.SelectSingleNode("ns:" + Materialkennwerte.MaterialstaerkePath, nsmgr);
			// Materialstaerke and Wasserdurchlaessigkeit must be whole numbers: text like "2.5"
			// makes int.Parse throw and ends the load.
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.Materialstaerke = int.Parse(child.InnerText);
			child = node.SelectSingleNode("ns:" + Materialkennwerte.BelastungPath, nsmgr);
			if (child != null) Materialkennwerte.Belastung = child.InnerText;
			child = node.SelectSingleNode("ns:" + Materialkennwerte.ChemBestaendigkeitPath, nsmgr);
			if (child != null) Materialkennwerte.ChemBestaendigkeit = child.InnerText;
			child = node.SelectSingleNode("ns:" + Materialkennwerte.RingsteifigkeitPath, nsmgr);
			// The four decimal fields skip empty elements before calling GlobalData.ParseDouble,
			// so an empty element never reaches the parser.
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.Ringsteifigkeit = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Materialkennwerte.BiegeEModulPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.BiegeEModul = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Materialkennwerte.BiegefestigkeitPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.Biegefestigkeit = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Materialkennwerte.WanddickePath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.Wanddicke = GlobalData.ParseDouble(child.InnerText);
			child = node.SelectSingleNode("ns:" + Materialkennwerte.WasserdurchlaessigkeitPath, nsmgr);
			if (child != null && !string.IsNullOrEmpty(child.InnerText)) Materialkennwerte.Wasserdurchlaessigkeit = int.Parse(child.InnerText);

			return Materialkennwerte;
		}

		public static void Save(XmlTextWriter writer, Materialkennwerte Materialkennwerte)
		{
			writer.WriteStartElement(Materialkennwerte.RelativePath);
			// WriteElementString writes the start tag, text and end tag in one call, so these
			// lines need no separate WriteEndElement.
			if (Materialkennwerte.MaterialPrimaerIsSet) writer.WriteElementString(Materialkennwerte.MaterialPrimaerPath, Materialkennwerte.MaterialPrimaer);
			if (Materialkennwerte.MaterialVerbund1IsSet) writer.WriteElementString(Materialkennwerte.MaterialVerbund1Path, Materialkennwerte.MaterialVerbund1);
			if (Materialkennwerte.MaterialVerbund2IsSet) writer.WriteElementString(Materialkennwerte.MaterialVerbund2Path, Materialkennwerte.MaterialVerbund2);
			if (Materialkennwerte.MaterialstaerkeIsSet) writer.WriteElementString(Materialkennwerte.MaterialstaerkePath, Materialkennwerte.Materialstaerke.ToString());
			if (Materialkennwerte.BelastungIsSet) writer.WriteElementString(Materialkennwerte.BelastungPath, Materialkennwerte.Belastung);
			if (Materialkennwerte.ChemBestaendigkeitIsSet) writer.WriteElementString(Materialkennwerte.ChemBestaendigkeitPath, Materialkennwerte.ChemBestaendigkeit);
			// Each decimal field passes its own pair of numeric arguments, plus true, to
			// GlobalData.ToString, so the four fields are formatted differently from one another.
			if (Materialkennwerte.RingsteifigkeitIsSet) writer.WriteElementString(Materialkennwerte.RingsteifigkeitPath, GlobalData.ToString(Materialkennwerte.Ringsteifigkeit, 5, 3, true));
			if (Materialkennwerte.BiegeEModulIsSet) writer.WriteElementString(Materialkennwerte.BiegeEModulPath, GlobalData.ToString(Materialkennwerte.BiegeEModul, 7, 1, true));
			if (Materialkennwerte.BiegefestigkeitIsSet) writer.WriteElementString(Materialkennwerte.BiegefestigkeitPath, GlobalData.ToString(Materialkennwerte.Biegefestigkeit, 6, 1, true));
			if (Materialkennwerte.WanddickeIsSet) writer.WriteElementString(Materialkennwerte.WanddickePath, GlobalData.ToString(Materialkennwerte.Wanddicke, 5, 2, true));
			if (Materialkennwerte.WasserdurchlaessigkeitIsSet) writer.WriteElementString(Materialkennwerte.WasserdurchlaessigkeitPath, Materialkennwerte.Wasserdurchlaessigkeit.ToString());
			writer.WriteEndElement();
		}
	}
}
