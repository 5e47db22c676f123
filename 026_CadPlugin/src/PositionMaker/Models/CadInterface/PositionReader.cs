/*
 * Fills each segment's Quantity from the blocks in the active drawing. It builds one
 * CadPositionData per segment, keyed by the segment's position id and given its own
 * AttributeReader. It passes all of them to CadAttributesReader.Process and then copies each
 * accumulated quantity back to its segment. Segments and positions are matched by array index, so
 * the order of both arrays must stay aligned.
 */
using Inventory.Positions;
using CadPlugin.PositionMaker.Models.CadInterface.AttributesReader;
using Bricscad.ApplicationServices;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.PositionMaker.Models.CadInterface
{
    class PositionReader
    {
        public static void ReadPositions(IEnumerable<SegmentData> data)
        {
            int count = data.Count();

            CadPositionData[] cadPositions = new CadPositionData[count];
            // Materialized once so that index i refers to the same segment in both loops.
            SegmentData[] dataArray = data.ToArray();

            // Create attribute readers for each position and the array of CAD positions
            for (int i = 0; i < count; i++)
            {
                SegmentData e = dataArray[i];
                AttributeReader reader = new AttributeReader();
                CadPositionData pos = new CadPositionData(e.GetPositionId())
                {
                    AttributeReader = reader
                };

                cadPositions[i] = pos;
            }

            // Process all CAD postions
            CadAttributesReader.Process(Application.DocumentManager.MdiActiveDocument, cadPositions);

            // Write results back to data
            for (int i = 0; i < count; i++)
            {
                if (cadPositions[i] == null) continue;

                CadPositionData pos = cadPositions[i];
                // Quantity is assigned, not added, so a segment with no matching blocks ends with
                // 0, overwriting any earlier value.
                dataArray[i].Quantity = pos.Quantity;
            }
        }
    }
}
