/*
 * Describes the layout of position ids as an ordered array of segment definitions, one per level
 * of the segment tree. The layout is either built from a count by SetNumberOfSegments or inferred
 * by CreateFrom from the first branch of an existing PositionsManager tree.
 * GetIdWithStartValuesFromSegment then composes an id from the start values.
 */
using System;
using System.Linq;

namespace Inventory.Positions.Definitions
{
    public class PositionDefinition
    {
        public int NumberOfSegments { get; private set; } = 0;
        public bool UseLastCharSegment { get; private set; } = false;
        public SegmentDefinition[] Segments { get; private set; } = null;

        /// <summary>
        /// All segments are two-digit numbers, with these exceptions. With useLastChar, the last
        /// segment is a single character and the one before it has four digits; without it, the
        /// last segment has four digits. Example: count 3 gives [2, 4, char] with useLastChar and
        /// [2, 2, 4] without; count 1 with useLastChar gives only [char].
        /// </summary>
        public void SetNumberOfSegments(int count, bool useLastChar)
        {
            NumberOfSegments = count;
            UseLastCharSegment = useLastChar;
            this.Segments = new SegmentDefinition[NumberOfSegments];
            for (int i = 0; i < NumberOfSegments; ++i)
            {
                int numCount = 2;
                if (useLastChar && i + 2 == NumberOfSegments)
                    numCount = 4;
                else if (!useLastChar && i+1 == NumberOfSegments)
                    numCount = 4;
                if(useLastChar && i+1 == NumberOfSegments)
                    Segments[i] = new SegmentDefinitionChar();
                else
                    Segments[i] = new SegmentDefinitionNumber(numCount);
            }
        }

        /// <summary>
        /// Joins the start values of the segments from currentSegment onward with
        /// Segment.SegmentSeparator, and returns null when currentSegment is at or past
        /// NumberOfSegments. Example: for [2, 4, char] with default start values, index 0 joins
        /// "01", "0001" and "a", and index 2 gives just "a".
        /// </summary>
        public string GetIdWithStartValuesFromSegment(int currentSegment = 0)
        {
            string id = null;
            for (int i = currentSegment; i < NumberOfSegments; ++i)
            {
                if(i > currentSegment) 
                    id += Segment.SegmentSeparator;
                id += Segments[i].StartValue;
            }
            return id;
        }


        /// <summary>
        /// Infers a definition by walking the first branch of the tree, taking the first child at
        /// each level. Returns null when the manager has no top-level segments. The depth of the
        /// first top-level segment sets the segment count.
        /// </summary>
        public static PositionDefinition CreateFrom(PositionsManager mgr)
        {
            if(!mgr.FirstSegmentsCollection.Any() )
                return null;

            int numberOfSegments = mgr.FirstSegmentsCollection.First().GetDepth();
            PositionDefinition def = new PositionDefinition();
            
            def.Segments = new SegmentDefinition[numberOfSegments];
            def.NumberOfSegments = numberOfSegments;
            Segment node = mgr.FirstSegmentsCollection.First();
            int increment = 1;
            // The top-level increment is the difference of the first two top-level ids, which must
            // then parse as integers; e.g. "10" and "20" give 10. With a single top-level segment
            // it stays 1.
            if (mgr.FirstSegmentsCollection.Count() >= 2)
            {
                int val1 = int.Parse(mgr.FirstSegmentsCollection.First().Id);
                int val2 = int.Parse(mgr.FirstSegmentsCollection.ElementAt(1).Id);
                increment = val2 - val1;
            }
            for ( int i = 0; i < numberOfSegments; ++i)
            {
                string id = node.Id;
                
                bool isChar = false;
                
                // last segment creates segment definition number by default, unless the value is a letter!
                if (i+1 == numberOfSegments)
                {
                    if (int.TryParse(id, out _))
                        // last segment is number
                    { }
                    else 
                        // last segment is letter
                        isChar = true;
                }

                if (isChar)
                {
                    SegmentDefinitionChar def1 = new SegmentDefinitionChar();
                    def.Segments[i] = def1;

                    // SegmentDefinitionChar keeps only the first character of the id.
                    def1.StartValue = id;

                    // assume that if not first, then it is incremented
                    if (node.Parent.Children.ElementAtOrDefault(1)?.Id != id)
                        def1.Incremented = true;
                }
                else
                {
                    // The digit width comes from the id's length, so "005" gives a three-digit
                    // segment that wraps at 1000. Its start value is the id itself.
                    SegmentDefinitionNumber def1 = new SegmentDefinitionNumber(id.Length);
                    def.Segments[i] = def1;

                    def1.StartValue = id;
                    
                    // assume that if not first, then it is incremented
                    if (i == 0)
                        def1.Increment = increment;
                    else
                    {
                        // Below the top level, the increment is the second sibling's id minus this
                        // first child's id, e.g. "0005" and "0010" give 5. With no second sibling,
                        // the default of 1 stays.
                        var secondChild = node.Parent.Children.ElementAtOrDefault(1);
                        if(secondChild != null)
                        {
                            int a = int.Parse(node.Id), b = int.Parse(secondChild.Id);
                            def1.Increment = b - a;
                        }
                    }
                }

                // if has children specify next
                if (node is SegmentNode node1)
                    node = node1.Children.First();
                else if (i + 1 != numberOfSegments)
                    throw new InvalidOperationException("Last segment is SegmentData");
            }
            
            return def;
        }
    }
}
