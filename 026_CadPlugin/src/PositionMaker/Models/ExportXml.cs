/*
 * Writes a positions manager as tab-indented XML, either to a file encoded as ISO-8859-1 or to a
 * string. Both entry points share Save. Save writes the project metadata first, then the segment
 * tree through WritePositionsRecursive starting from each top-level segment, and last an optional
 * list of position groups. The element nesting mirrors the segment hierarchy, so leaf positions
 * become PositionData elements inside nested Children elements.
 */
using Inventory.Positions;
using Inventory.Positions.Definitions;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace CadPlugin.PositionMaker.Models
{
	internal class ExportXml
	{
		/// <summary>
		/// FileMode.Create truncates an existing file. FileShare.None keeps other readers out until
		/// both using declarations dispose, which also flushes the writer.
		/// </summary>
		public static void SaveFile(PositionsManager mgr, string fileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings
			{
				Encoding = Encoding.GetEncoding("iso-8859-1"),
				Indent = true,      // Sets indent to new line
				IndentChars = "\t"  // tab instead of two spaces
			};

			using FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
			using XmlWriter xml = XmlWriter.Create(stream, settings);
			Save(mgr, xml);
		}

		public static string SaveToString(PositionsManager mgr)
		{
			XmlWriterSettings settings = new XmlWriterSettings
			{
				Encoding = Encoding.GetEncoding("iso-8859-1"),
				Indent = true,      // Sets indent to new line
				IndentChars = "\t"  // tab instead of two spaces
			};

			// The using block has to end before sb is read, because disposing the writer flushes
			// its remaining output into sb.
			StringBuilder sb = new StringBuilder();
			using (XmlWriter xml = XmlWriter.Create(sb, settings))
			{
				Save(mgr, xml);
			}

			return sb.ToString();
		}

		private static void Save(PositionsManager mgr, XmlWriter writer)
		{
			writer.WriteStartDocument();

			writer.WriteStartElement("welbebex");
			// The end element marked DATA further down closes this Positions element, so the
			// metadata, Elements and PositionGroups all sit inside it.
			writer.WriteStartElement("Positions");         

			// Metadata
			writer.WriteElementString("ServiceInfo", mgr.ServiceInfo);
			writer.WriteElementString("ProjectDate", mgr.ProjectDate.ToString("dd.MM.yyyy"));
			writer.WriteElementString("ProjectName", mgr.ProjectName);
			writer.WriteElementString("PurchaserName", mgr.PurchaserName);
			writer.WriteElementString("CompanyName", mgr.CompanyName);
			writer.WriteElementString("Currency", mgr.Currency);
			writer.WriteElementString("ProjectDescription", mgr.ProjectDescription);

			// Data
			writer.WriteStartElement("Elements");
			foreach (var segment in mgr.FirstSegmentsCollection)
				WritePositionsRecursive(writer, segment);
			writer.WriteEndElement();

			// Position Groups
			if (mgr.Groups.Any())
			{
				writer.WriteStartElement("PositionGroups");
				foreach (PositionGroup group in mgr.Groups)
				{			
					writer.WriteStartElement("Group");
					writer.WriteElementString("Name", group.Name);
					writer.WriteStartElement("Positions");
					// Ids are written in default string sort order rather than insertion order, so
					// the same set of positions always produces the same output.
					foreach (var port in group.Positions.OrderBy(x => x))
					{
						writer.WriteElementString("id", port);
					}
					writer.WriteEndElement();		// Positions
					writer.WriteEndElement();		// Group
				}
				writer.WriteEndElement();		//  GROUPS
			}

			writer.WriteEndElement();    // DATA
			writer.WriteEndElement();    // ROOT
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Writes one segment and, for a SegmentNode, recurses depth-first into its children. A
		/// segment that is neither a node nor data gets only Id, Title and Description.
		/// </summary>
		private static void WritePositionsRecursive(XmlWriter writer, Segment seg)
		{
			writer.WriteStartElement("Segment");
			writer.WriteElementString("Id", seg.Id);
			writer.WriteElementString("Title", seg.Title);
			writer.WriteElementString("Description", seg.Description);

			var branch = seg as SegmentNode;
			var data = seg as SegmentData;

			if (branch != null)
			{
				writer.WriteStartElement("Children");
				foreach (var item in branch.Children)
					WritePositionsRecursive(writer, item);
				writer.WriteEndElement();
			}
			else if (data != null)
			{
				writer.WriteStartElement("PositionData");

				var Id = data.GetPositionId();
				// The attribute has to come right after WriteStartElement and before any child
				// element, otherwise XmlWriter throws.
				writer.WriteAttributeString("id", Id);

				writer.WriteElementString("Description", data.Description);
				// Quantity, unit price, tax and total are written with five decimals. The VAT
				// percent is written with one.
				var precesion = 5;
				writer.WriteElementString("Quantity", data.Quantity.ToStringInvariant(precesion));
				writer.WriteElementString("Unit", data.UnitOfMeasurement);
				writer.WriteElementString("UnitPrice", data.UnitPrice.ToStringInvariant(precesion));

				writer.WriteStartElement("TotalTax");
				writer.WriteAttributeString("percent", data.VatPercent.ToStringInvariant(1));
				writer.WriteString(data.TotalTax.ToStringInvariant(precesion));
				writer.WriteEndElement();

				writer.WriteElementString("TotalPrice", data.TotalPrice.ToStringInvariant(precesion));

				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
