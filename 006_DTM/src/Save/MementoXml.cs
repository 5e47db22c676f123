/*
 * Writes DTM surfaces to a LandXML 1.2 file and reads surfaces and breaklines back. A helper also
 * packs a memory stream into a ResultBuffer and unpacks it again. ConvertToXml opens the root,
 * writes units, project and application headers, and then one Surface per object through
 * WriteElementsDataXml, WritePoints and WriteFaces. Indices become 1-based and point text puts Y
 * before X; ConvertFromXml undoes both and fills triangle coordinates in a second pass.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Teigha.Geometry;
using DTM.DTM;
using System.Windows;
using Teigha.DatabaseServices;
using System.Linq;

namespace DTM.Save
{
	public class MementoXml
	{
		/// <summary>
		/// Replaced on each ConvertFromXml call; it stays empty if loading fails.
		/// </summary>
		public List<MementoXmlData> MementoXmlDataList;
		/// <summary>
		/// FileMode.Create overwrites an existing file.
		/// </summary>
		public void ConvertToXml(string filePath, string documentPath, List<DtmObject> dtmList)
		{
			XmlWriterSettings settings = new XmlWriterSettings()
			{
				NewLineOnAttributes = false,
				Indent = true,
				IndentChars = "\t"
			};

			var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
			var writer = XmlWriter.Create(fileStream, settings);

			// Leaves the LandXML root open; the second WriteEndElement below closes it after
			// Surfaces.
			WriteStartElement(writer);
			WriteHeaderXml(writer, documentPath);

			writer.WriteStartElement("Surfaces");

			foreach (var dtmObject in dtmList)
			{
				WriteElementsDataXml(writer, dtmObject);
			}

			writer.WriteEndElement();
			writer.WriteEndElement();

			// The XmlWriter buffers output, so it must be flushed before the underlying stream is
			// closed.
			writer.Flush();
			fileStream.Close();
		}

		void WriteStartElement(XmlWriter writer)
		{
			const string xmlNs = @"http://www.landxml.org/schema/LandXML-1.2";
			const string xsiNs = @"http://www.w3.org/2001/XMLSchema-instance";
			const string schemaLocation = @"http://www.landxml.org/schema/LandXML-1.2 http://www.landxml.org/schema/LandXML-1.2/LandXML-1.2.xsd";
			// Date and time are local.
			var date = DateTime.Now.ToString("yyyy-MM-dd");
			var time = DateTime.Now.ToString("HH:mm:ss");
			const string version = "1.2";
			const string language = "English";
			writer.WriteStartElement("LandXML", xmlNs);
			writer.WriteAttributeString("xsi", "schemaLocation", xsiNs, schemaLocation);
			writer.WriteAttributeString("date", date);
			writer.WriteAttributeString("time", time);
			writer.WriteAttributeString("version", version);
			writer.WriteAttributeString("language", language);
		}

		void WriteHeaderXml(XmlWriter writer, string documentPath)
		{
			writer.WriteStartElement("Units");

			writer.WriteStartElement("Metric");
			writer.WriteAttributeString("areaUnit", "squareMeter");
			writer.WriteAttributeString("linearUnit", "meter");
			writer.WriteAttributeString("volumeUnit", "cubicMeter");
			writer.WriteEndElement();
			writer.WriteEndElement();

			writer.WriteStartElement("Project");
			writer.WriteAttributeString("name", documentPath);
			writer.WriteEndElement();

			writer.WriteStartElement("Application");
			writer.WriteAttributeString("name", "TALNORIO");
			writer.WriteAttributeString("version", "3");
			writer.WriteAttributeString("manufacturerURL", "http://www.talnorio.com");
			writer.WriteAttributeString("manufacturer", "TALNORIO");
			// Short date string in the current culture.
			writer.WriteAttributeString("timeStamp", System.DateTime.Now.ToShortDateString());
			writer.WriteEndElement();
		}

		void WriteElementsDataXml(XmlWriter writer, DtmObject dtmObject)
		{
			writer.WriteStartElement("Surface");
			writer.WriteAttributeString("name", dtmObject.Name);
			writer.WriteAttributeString("desc", "");

			// Writes only an empty SourceData element, so no boundary or breakline data is
			// exported.
			WriteBoundary(writer);

			writer.WriteStartElement("Definition");
			writer.WriteAttributeString("surfType", "TIN");

			WritePoints(writer, dtmObject);
			WriteFaces(writer, dtmObject);

			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		void WriteBoundary(XmlWriter writer)
		{
			writer.WriteStartElement("SourceData");
			writer.WriteEndElement();
		}

		void WritePoints(XmlWriter writer, DtmObject dtmObject)
		{
			writer.WriteStartElement("Pnts");
			Func<double, string> prepareString = (double s) => { return DoubleHelper.ToStringInvariant(s, "0.000"); };
			foreach (var point in dtmObject.Vertices)
			{
				writer.WriteStartElement("P");
				// Ids are vertex keys plus 1. Key 0 at (100.5, 200.25, 3) becomes id "1" with text
				// "200.250 100.500 3.000".
				writer.WriteAttributeString("id", (point.Key + 1).ToString());
				writer.WriteString(prepareString(point.Value.Y) + " " + prepareString(point.Value.X) + " " + prepareString(point.Value.Z));
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		void WriteFaces(XmlWriter writer, DtmObject dtmObject)
		{
			writer.WriteStartElement("Faces");

			foreach (var triangle in dtmObject.Triangles)
			{
				writer.WriteStartElement("F");
				writer.WriteAttributeString("i", "0");
				// The +1 matches the point ids only when triangle corner indices are the same
				// numbers as the vertex keys.
				writer.WriteString((triangle.Value.P0 + 1).ToString() + " " + (triangle.Value.P1 + 1).ToString() + " " + (triangle.Value.P2 + 1).ToString());
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		public void ConvertFromXml(string filePath, ref List<List<Point3d>> breaklines)
		{
			MementoXmlDataList = new List<MementoXmlData>();

			try
			{
				MementoXmlData element;
				var dataItemCol = new List<MementoXmlData>();
				XmlDocument mXmlDocument = new XmlDocument();
				mXmlDocument.Load(filePath);

				var ns = new XmlNamespaceManager(mXmlDocument.NameTable);
				// Binds prefix m to the root's namespace, so the queries match whatever default
				// namespace the file declares.
				ns.AddNamespace("m", mXmlDocument.DocumentElement.NamespaceURI);

				var node = mXmlDocument.SelectNodes("/m:LandXML/m:Surfaces/m:Surface", ns);
				foreach (XmlNode surfaceNode in node)
				{
					element = new MementoXmlData();
					element.Vertices = new Dictionary<int, Point3d>();
					element.Triangles = new Dictionary<int, TriangleDtm>();

					element.Name = surfaceNode.Attributes["name"].Value;
					// Despite its name, this counts faces; triangles get sequential keys from 0 in
					// document order.
					var pointIndex = 0;
					var pointNodeList = surfaceNode.SelectNodes("m:Definition/m:Pnts/m:P", ns);

					foreach (XmlNode point in pointNodeList)
					{
						var id = int.Parse(point.Attributes["id"].Value) - 1;
						string[] individualValues = point.InnerText.Split(' ');

						var x = DoubleHelper.ParseInvariant(individualValues[0]);
						var y = DoubleHelper.ParseInvariant(individualValues[1]);
						var z = DoubleHelper.ParseInvariant(individualValues[2]);

						// The first value goes to Y and the second to X, undoing the swap made by
						// WritePoints.
						element.Vertices.Add(id, new Point3d(y, x, z));
					}

					XmlNodeList trianglesNodeList = surfaceNode.SelectNodes("m:Definition/m:Faces/m:F", ns);
					foreach (XmlNode triangle in trianglesNodeList)
					{
						// Text is split on each single space, so values are expected exactly one
						// space apart.
						string[] individualValues = triangle.InnerText.Split(' ');

						var id1 = int.Parse(individualValues[0]) - 1;
						var id2 = int.Parse(individualValues[1]) - 1;
						var id3 = int.Parse(individualValues[2]) - 1;

						element.Triangles.Add(pointIndex, new TriangleDtm(id1, id2, id3));
						pointIndex++;
					}

					// Breaklines from every surface are appended to the caller's single list, not
					// kept per surface.
					var breaklinesNode = surfaceNode.SelectNodes("m:SourceData/m:Breaklines/m:Breakline", ns);
					foreach (XmlNode breaklineNode in breaklinesNode)
					{
						var list = breaklineNode.SelectSingleNode("m:PntList3D", ns);
						var stringArray = list.InnerText.Trim().Split(' ');
						var loop = new List<Point3d>();
						// Values are read in triples; a count that is not a multiple of three
						// throws and ends in the catch below.
						for (int i = 0; i < stringArray.Length; i += 3)
						{
							var x = DoubleHelper.ParseInvariant(stringArray[i]);
							var y = DoubleHelper.ParseInvariant(stringArray[i + 1]);
							var z = DoubleHelper.ParseInvariant(stringArray[i + 2]);

							var point = new Point3d(y, x, z);
							loop.Add(point);
						}
						breaklines.Add(loop);
					}

					dataItemCol.Add(element);
				}

				// Runs after all points are read; a face that names a missing id throws here.
				foreach (var data in dataItemCol)
				{
					foreach (var tri in data.Triangles)
					{
						tri.Value.Point0 = data.Vertices[tri.Value.P0];
						tri.Value.Point1 = data.Vertices[tri.Value.P1];
						tri.Value.Point2 = data.Vertices[tri.Value.P2];
					}
				}

				// Reached only when everything parsed, so a failure keeps no surfaces, though
				// breaklines already appended to the caller's list remain.
				MementoXmlDataList.AddRange(dataItemCol);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Unable to load LandXML.", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
	}

	public class MementoXmlData
	{
		public Dictionary<int, Point3d> Vertices;
		public Dictionary<int, TriangleDtm> Triangles;
		public string Name;
	}

	public class ResultBufferConverter
	{
		const int kMaxChunkSize = 127;

		public static ResultBuffer StreamToResBuf(System.IO.MemoryStream ms, string appName)
		{
			ResultBuffer resBuf;

			List<byte[]> allChunks = new List<byte[]>();
			ms.Position = 0;

			for (long cbTotalChunks = 0; cbTotalChunks < ms.Length; cbTotalChunks += kMaxChunkSize)
			{
				// The last chunk holds the remainder; a 300-byte stream gives chunks of 127, 127
				// and 46.
				int cbSizeToAlloc = (int)Math.Min(ms.Length - cbTotalChunks, kMaxChunkSize);
				byte[] oneChunk = new byte[cbSizeToAlloc];

				ms.Read(oneChunk, 0, cbSizeToAlloc);
				allChunks.Add(oneChunk);
			}

			// The first entry carries appName with code 1001, followed by one code-1004 entry per
			// chunk.
			var values = new List<TypedValue>() { new TypedValue(1001, appName) };
			values.AddRange(allChunks.Select(x => new TypedValue(1004, x)));
			resBuf = new ResultBuffer(values.ToArray());

			return resBuf;
		}

		/// <summary>
		/// Inverse of StreamToResBuf: skips the first entry and concatenates the byte arrays of all
		/// the others, so every later entry must hold a byte array.
		/// </summary>
		public static System.IO.MemoryStream ResBufToStream(ResultBuffer resBuf)
		{

			System.IO.MemoryStream ms = new System.IO.MemoryStream();

			var data = resBuf.AsArray();
			for (int i = 1; i < data.Length; ++i)
			{
				var buffer = (byte[])data[i].Value;
				ms.Write(buffer, 0, buffer.Length);
			}

			// Rewound so the caller can read from the start.
			ms.Position = 0;
			return ms;
		}
	}
}
