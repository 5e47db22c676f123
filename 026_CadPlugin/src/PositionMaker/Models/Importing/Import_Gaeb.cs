/*
 * Updates the unit prices of existing positions from a semicolon-separated file read as
 * ISO-8859-1. Each line starting with a digit is split into fields: field 0 holds a dotted
 * position id and field 7 the price. A line is applied only when the id has as many parts as the
 * depth reported by the first top-level segment, the id names a SegmentData, and the price parses.
 */
using Inventory.Positions;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Models.Importing
{
	class CSVFormatException : MyExceptions.Exception
	{
		public CSVFormatException(string msg) : base(msg)
		{
		}
	}

	internal class ImportPrice
	{
		public static bool ImportPriceFromCsvFile(PositionsManager mgr, string fileName)
		{
			var positionId_csvIndex = 0;
			var unitPrice___csvIndex = 7;

			// First() throws InvalidOperationException when the manager holds no segments.
			int segmentDepthInManager = mgr.FirstSegmentsCollection.First().GetDepth();
			
			using FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			using var sr = new StreamReader(fs, Encoding.GetEncoding("iso-8859-1"));

			int numberOfUpdates = 0;
			while (!sr.EndOfStream)
			{
				var line = sr.ReadLine();

				if (string.IsNullOrEmpty(line) || line[0] < '0' || '9' < line[0]) continue;

				var strings = line.Split(';');
				if (strings.Length < unitPrice___csvIndex + 1) continue;

				var posId = DecodePositionId(strings[positionId_csvIndex]);
				if (posId.Length != segmentDepthInManager) continue;

				var segment = mgr.GetSegment(posId);
				if (segment == null) continue;

				if (segment is not SegmentData) continue;

				var datSegment = segment as SegmentData;

				// Decimal commas are turned into dots before invariant parsing, so "12,50" gives
				// 12.5.
				var priceString = strings[unitPrice___csvIndex].Replace(',', '.');
				if (!DoubleHelper.TryParseInvariant(priceString, out double unitPrice)) continue;

				datSegment.UnitPrice = unitPrice;
				numberOfUpdates++;
			}

			MessageBox.Show($"Total updated prices: {numberOfUpdates} \n Segment count: {segmentDepthInManager}");
			return true;
		}

		/// <summary>
		/// Splits on dots and drops the empty parts, so " 01.02.0030. " gives ["01", "02", "0030"].
		/// </summary>
		private static string[] DecodePositionId(string p)
		{
			var result = p.Trim().Split('.');
			result = result.Where(x => !string.IsNullOrEmpty(x)).ToArray();
			return result;
		}
	}
}
