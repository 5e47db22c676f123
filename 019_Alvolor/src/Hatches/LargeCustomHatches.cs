/*
 * Fills the area inside a boundary of line segments and circular arcs with parallel strips, each
 * drawn as a solid-filled polygon in the drawing database. Boundary pieces are collected first
 * through AddElement or LoadFromPolyline. CalculateAndDraw then calls PrepareCalculation, which
 * sets the strip direction, the sweep direction and the spacing in fields that every later step
 * reads, and sweeps strip after strip across the area. For each strip, the numbers of hits of its
 * two edge lines with the boundary choose a handler, which splits the hits into span pairs and
 * passes each pair to RegularCalculation22. That method pulls each end inward by BoundarySpace
 * according to the boundary piece it touches, drops spans that flip direction or become too short,
 * and draws a closed four-vertex polyline with a solid hatch on a fixed layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Alvolor.Hatches
{
    /// <summary>
    /// Holds the boundary, the user-set sizes and the derived vectors for hatching.
    /// boundaryEntities only grows, so a second CalculateAndDraw sweeps the same boundary again and
    /// adds the pieces loaded since.
    /// </summary>
    public class LargeCustomHatches
    {
        /// <summary>
        /// Large distance used to place probe points far along the strip direction, so that sorting
        /// hits by their distance from such a point orders them along the strip. PrepareCalculation
        /// also uses it to place its reference line far outside the boundary.
        /// </summary>
        private const double distanceToOffsetConst = 10000;
        /// <summary>
        /// Tiny step of 0.000001 used to nudge points for side tests; several tests multiply it by
        /// 10, giving 0.00001.
        /// </summary>
        private const double littleOffsetConst = (double)1 / 1000000;

        /// <summary>
        /// Passed as the offset of each strip's second edge line from its first, and added to every
        /// sweep step.
        /// </summary>
        public double LineThickness = 0.25; //meter
        /// <summary>
        /// Scaled by |sin(angleOfHatch)| in PrepareCalculation to get the gap that is added between
        /// strips.
        /// </summary>
        public double DistanceBetweenLines = 1.5; // meters
        /// <summary>
        /// A span is not drawn if either of its edges is shorter than this, whether before or after
        /// trimming.
        /// </summary>
        public double MinimumLineLenght = 1; // meters
        /// <summary>
        /// Clearance kept between each strip end and the boundary. A value of 0 skips all trimming
        /// and draws spans straight from the raw hits.
        /// </summary>
        public double BoundarySpace = (double)5 / 100; //meter
        /// <summary>
        /// PrepareCalculation normalizes this in place and rotates it by angleOfHatch to get the
        /// strip direction.
        /// </summary>
        public Vector2d VectorOfDirection = Vector2d.XAxis;
        /// <summary>
        /// Izrazen u radijanima
        /// </summary>
       public double angleOfHatch;
        /// <summary>
        /// angleOfHatch(distanceBetweenLines)->vectorForHatchDirection
        /// </summary>
        private Vector2d vectorForHatchDirection;
        /// <summary>
        /// pravac primene tj. pravac ortogonalan na vektor pravrca linije!
        /// </summary>
        public Vector2d vectorOfCalculationDirection;
        /// <summary>
        /// Every drawing method opens its own transaction on this database and commits it.
        /// </summary>
        protected Database database;
        /// <summary>
        /// Boundary pieces in insertion order. CalculateAndDraw needs at least one, because
        /// PrepareCalculation takes its seed point from element 0.
        /// </summary>
        private List<WraperEntity> boundaryEntities = new List<WraperEntity>();
        /// <summary>
        /// izracunava se, nakon prvog izracunavanja
        /// </summary>
        private double distanceBetweenLinesWithAngle ;

        public LargeCustomHatches(Database db)
        {
            // Default strip angle of 150 degrees, stored in radians. It is read only in
            // PrepareCalculation, so callers may overwrite angleOfHatch at any time before
            // CalculateAndDraw.
            angleOfHatch = Helper.DegreeToRad(150);
            database = db;
        }

        /// <summary>
        /// Each piece is wrapped so that intersection, distance and drawing calls treat lines and
        /// arcs alike. GetTypeOfEdges later compares the wrapper's id to tell whether two hits lie
        /// on the same piece.
        /// </summary>
        public void AddElement(LineSegment2d lineSegment)
        {
            boundaryEntities.Add(new WraperEntity(lineSegment));
        }

        public void AddElement(CircularArc2d circularArc)
        {
            boundaryEntities.Add(new WraperEntity(circularArc));
        }

        /// <summary>
        /// Pretpostavlja se da je smer Crteza u Metrima
        /// </summary>
        public void CalculateAndDraw()
        {
            // Uses the same layer name that DrawPolyline assigns to every polyline and hatch it
            // creates.
            Helper.CreateAndAssignALayer("123_Knoten_Sperrflächen", Color.FromRgb(0,0,0));
            // The start point lies on a line parallel to the strips, just in front of the nearest
            // boundary piece, so the first strips miss the area.
            var pointForStart = PrepareCalculation();
            // regularHatchesDrawn becomes true once any strip touches the boundary. After that,
            // the first strip with no hits sets subResult, which ends the loop.
            bool regularHatchesDrawn = false; //za prekid
            bool subResult = false; //za prekid
            while(true)
            {
                // First edge line of the current strip, running in the strip direction through
                // pointForStart.
                var firstLine = new Line2d(pointForStart, vectorForHatchDirection);
                //linija koja nije na srednjoj liniji "šrafiranja",
                //vec paralelna sa njom da bi se mogle pratiti granice
                //iscrtavanja šrafiranja gde nema suze materijala
                var secondOffsetHatchLine =
                    new LineInfo(Helper.ToPoint3d_Em(pointForStart),
                    Helper.ToPoint3d_Em(pointForStart + vectorForHatchDirection))
                    .GetOffsetLine2d(LineThickness);
                // Each hit keeps the boundary piece it came from, so later steps know which piece
                // each span end touches.
                List<IntersectionObject> firstListPoints = new List<IntersectionObject>(); 
                List<IntersectionObject> secondListPoints = new List<IntersectionObject>();
                //izračunavanje tačaka preseka
                foreach (var item in boundaryEntities)
                {
                    // A null result means the line misses that piece. One piece may add several
                    // hits, as an arc crossed twice does.
                    Point2d[]? pointsCollection = item.IntersectWith(firstLine);
                    if(pointsCollection != null)
                        foreach(var point in pointsCollection)
                            firstListPoints.Add(new IntersectionObject(point, item));                    
                    pointsCollection = item.IntersectWith(secondOffsetHatchLine);
                    if(pointsCollection != null)
                        foreach (var point in pointsCollection)
                            secondListPoints.Add(new IntersectionObject(point, item));

                }
                // The key joins both counts, first line then second: 4 hits on the first line and
                // 2 on the second give "42". Counts of 10 or more make longer keys, which only the
                // default branch takes.
                var sizeStr = firstListPoints.Count.ToString() + secondListPoints.Count.ToString(); 
                switch(sizeStr)
                {
                    // One span on each edge line.
                    case "22":
                        regularHatchesDrawn = true;
                        RegularCalculation22(firstListPoints, secondListPoints, firstLine, secondOffsetHatchLine); break;
                    // Two spans on each edge line, matched in order along the strip.
                    case "44":
                        regularHatchesDrawn = true;
                        Calculation44(firstListPoints, secondListPoints, firstLine, secondOffsetHatchLine); break;
                    case "42":
                        regularHatchesDrawn = true;
                        Calculation42(firstListPoints, secondListPoints, firstLine, secondOffsetHatchLine); break;
                    case "24":
                        regularHatchesDrawn = true;
                        Calculation24(firstListPoints, secondListPoints, firstLine, secondOffsetHatchLine); break;
                    case "34":
                    case "43":
                        regularHatchesDrawn = true;
                        Calculation34_43(firstListPoints, secondListPoints, firstLine, secondOffsetHatchLine); break;
                    // Three hits on one line. This happens when, for example, a line passes
                    // through a point shared by two pieces, because both pieces report that point.
                    case "23":
                    case "32":
                        regularHatchesDrawn = true;
                        Calculation23_32(firstListPoints, secondListPoints, firstLine,secondOffsetHatchLine); break;
                    // A strip with no hits ends the sweep only after the boundary has been
                    // reached. Empty strips before the area is reached are skipped, because the
                    // start point is placed in front of the boundary.
                    case "00": 
                        if (regularHatchesDrawn)
                            subResult = true;
                        break;
                    // Any other pair of counts draws nothing for this strip, but still marks the
                    // area as reached, so a later strip with no hits can end the sweep.
                    default:
                        regularHatchesDrawn = true;
                        break;
                }
                if (subResult)
                    return; //prekid
                // Each step is one gap plus one strip width: with DistanceBetweenLines 1.5,
                // angleOfHatch 150° and LineThickness 0.25, the step is 1.5·0.5 + 0.25 = 1.0.
                pointForStart += vectorOfCalculationDirection * (distanceBetweenLinesWithAngle + LineThickness);
            }
        }

        /// <summary>
        /// Handles a strip where one edge line has three hits and the other has two. The middle hit
        /// of the three is dropped, and the two outer hits form a single span with the two-hit
        /// line.
        /// </summary>
        private void Calculation23_32(List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            // The reference point lies 30000 units behind the first hit, against the strip
            // direction. Since all hits lie on one line, distance from it gives order along the
            // strip: hits at −3, 0 and 5 from the first hit have distances 29997, 30000 and 30005,
            // and sort in that order.
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            if (firstList.Count == 3)
            {
                var list = new List<IntersectionObject>();
                list.Add(firstList[0]);
                list.Add(firstList[2]);
                RegularCalculation22(list, secondList, firstLine, secondLine);
            }
            else // is equals to List<Point2d> second
            {
                // kada je jedan regularan !!!!
                var listNew = new List<IntersectionObject>();
                listNew.Add(secondList[0]);
                listNew.Add(secondList[2]);
                RegularCalculation22(firstList, listNew, firstLine, secondLine);
            }
        }
        /// <summary>
        /// Applies the same reduction to a four/three strip: the middle hit of the three is
        /// dropped, and the resulting two/four or four/two case goes to the matching splitter.
        /// </summary>
        private void Calculation34_43(List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            if (firstList.Count == 3)
            {
                var list = new List<IntersectionObject>();
                list.Add(firstList[0]);
                list.Add(firstList[2]);
                Calculation24(list, secondList, firstLine, secondLine);
            }
            else // is equals to List<Point2d> second
            {
                var listNew = new List<IntersectionObject>();
                listNew.Add(secondList[0]);
                listNew.Add(secondList[2]);
                Calculation42(firstList, listNew, firstLine, secondLine);                
            }
        }

        /// <summary>
        /// Two hits on the first line against four on the second. The second line's hits form pairs
        /// [0,1] and [2,3], and each pair is drawn against the first line's single span.
        /// </summary>
        private void Calculation24 (List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            var firstPart = new List<IntersectionObject>();
            var secondPart = new List<IntersectionObject>();
            firstPart.Add(secondList[0]);
            firstPart.Add(secondList[1]);
            secondPart.Add(secondList[2]);
            secondPart.Add(secondList[3]);
            // The second call gets Copy() results of the first line's hits, because
            // RegularCalculation22 rewrites intersectionPoint on its inputs through ref, and the
            // first call's edits must not carry into the second.
            var firstListTwo = new List<IntersectionObject>();
            firstListTwo.Add(firstList[0].Copy());
            firstListTwo.Add(firstList[1].Copy());
            RegularCalculation22(firstList, firstPart, firstLine, secondLine);
            RegularCalculation22(firstListTwo, secondPart, firstLine, secondLine);
        }
        /// <summary>
        /// Mirror of Calculation24: the first line's four hits form pairs [0,1] and [2,3], and the
        /// second line's two hits are copied for the second call.
        /// </summary>
        private void Calculation42(List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            var firstPart = new List<IntersectionObject>();
            var secondPart = new List<IntersectionObject>();
            firstPart.Add(firstList[0]);
            firstPart.Add(firstList[1]);
            secondPart.Add(firstList[2]);
            secondPart.Add(firstList[3]);
            var secondListTwo = new List<IntersectionObject>();
            secondListTwo.Add(secondList[0].Copy());
            secondListTwo.Add(secondList[1].Copy());
            RegularCalculation22(firstPart, secondList, firstLine, secondLine);
            RegularCalculation22(secondPart, secondListTwo, firstLine, secondLine);
        }

        /// <summary>
        /// Both lines have two spans. Hits [0,1] pair with [0,1] and hits [2,3] pair with [2,3], so
        /// each drawn piece joins matching spans in order along the strip.
        /// </summary>
        private void Calculation44(List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            var firstPartFirst = new List<IntersectionObject>();
            var secondPartFirst = new List<IntersectionObject>();
            var firstPartSecond = new List<IntersectionObject>();
            var secondPartSecond = new List<IntersectionObject>();
            firstPartFirst.Add(firstList[0]);
            firstPartFirst.Add(firstList[1]);
            secondPartFirst.Add(firstList[2]);
            secondPartFirst.Add(firstList[3]);
            firstPartSecond.Add(secondList[0]);
            firstPartSecond.Add(secondList[1]);
            secondPartSecond.Add(secondList[2]);
            secondPartSecond.Add(secondList[3]);
            RegularCalculation22(firstPartFirst, firstPartSecond, firstLine, secondLine);
            RegularCalculation22(secondPartFirst, secondPartSecond, firstLine, secondLine);
        }

        /// <summary>
        /// Trims and draws one span pair. After sorting, element 0 of each list is the rear end and
        /// element 1 the front end along the strip direction. Each end pair is classified by
        /// GetTypeOfEdges and moved inward through ref. Direction and length are then checked again
        /// before drawing.
        /// </summary>
        private void RegularCalculation22(List<IntersectionObject> firstList, List<IntersectionObject> secondList, Line2d firstLine, Line2d secondLine)
        {
            // This early length test can run before sorting, because the distance between two
            // points does not depend on their order.
            var firstDistance = firstList[0].intersectionPoint.GetDistanceTo(firstList[1].intersectionPoint);
            var secondDistance = secondList[0].intersectionPoint.GetDistanceTo(secondList[1].intersectionPoint);
            if (firstDistance < MinimumLineLenght ||
                secondDistance < MinimumLineLenght)
                return;//vraca sve na normu ako je razmak ispod 1 m
            var startPoint = firstList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            firstList = SortPoints(firstList, startPoint);
            startPoint = secondList[0].intersectionPoint + vectorForHatchDirection * (-distanceToOffsetConst * 3);
            secondList = SortPoints(secondList, startPoint);
            if (BoundarySpace == 0)
            {
                DrawPolyline(firstList, secondList);
                return;
            }
            try
            {
                // Rear ends use orientation −1. The outward vector
                // vectorForHatchDirection·orientation then points backward, and its negation
                // points into the span.
                var result = GetTypeOfEdges(firstList[0], secondList[0], -1);
                switch (result)
                {
                    case "1L":
                        OneLineEdge(ref firstList[0].intersectionPoint, ref secondList[0].intersectionPoint, firstLine, secondLine, -1, firstList[0].intersectionEntity.lineSegment);
                        break;
                    case "1A":
                        OneArcEdge(ref firstList[0].intersectionPoint, ref secondList[0].intersectionPoint, firstLine, secondLine, -1, firstList[0].intersectionEntity.arcSegment, firstList[1].intersectionPoint, secondList[1].intersectionPoint);
                        break;
                    case "2E_BEZ":
                        TwoEntitiesNoBetweenEdge(ref firstList[0].intersectionPoint, ref secondList[0].intersectionPoint, firstLine, secondLine, -1, firstList[0].intersectionEntity, secondList[0].intersectionEntity, firstList[1].intersectionPoint, secondList[1].intersectionPoint);
                        break;
                    case "2E_SA":
                        TwoEntitiesAdvanced(ref firstList[0].intersectionPoint, ref secondList[0].intersectionPoint, firstLine, secondLine, -1, firstList[0].intersectionEntity, secondList[0].intersectionEntity, firstList[1].intersectionPoint, secondList[1].intersectionPoint);
                        break;
                    default: break;
                }
                // Front ends use orientation +1, so their outward and inward vectors are reversed
                // compared with the rear ends.
                result = GetTypeOfEdges(firstList[1], secondList[1], 1);
                switch (result)
                {
                    case "1L":
                        OneLineEdge(ref firstList[1].intersectionPoint, ref secondList[1].intersectionPoint, firstLine, secondLine, 1, firstList[1].intersectionEntity.lineSegment);
                        break;
                    case "1A":
                        OneArcEdge(ref firstList[1].intersectionPoint, ref secondList[1].intersectionPoint, firstLine, secondLine, 1, firstList[1].intersectionEntity.arcSegment, firstList[0].intersectionPoint, secondList[0].intersectionPoint);
                        break;
                    case "2E_BEZ":
                        TwoEntitiesNoBetweenEdge(ref firstList[1].intersectionPoint, ref secondList[1].intersectionPoint, firstLine, secondLine, 1, firstList[1].intersectionEntity, secondList[1].intersectionEntity, firstList[0].intersectionPoint, secondList[0].intersectionPoint);
                        break;
                    case "2E_SA":
                        TwoEntitiesAdvanced(ref firstList[1].intersectionPoint, ref secondList[1].intersectionPoint, firstLine, secondLine, 1, firstList[1].intersectionEntity, secondList[1].intersectionEntity, firstList[0].intersectionPoint, secondList[0].intersectionPoint);
                        break;
                    default: break;
                }
                // After trimming, the direction of the line from front end to rear end, as
                // LineInfo yields it, must stay within 0.1 rad (about 5.7°) of the strip direction
                // on both edge lines. A larger difference skips the span.
                if (AngleDifference(new LineInfo(Helper.ToPoint3d_Em(firstList[1].intersectionPoint), Helper.ToPoint3d_Em(firstList[0].intersectionPoint)).GetVector2d().Angle, vectorForHatchDirection.Angle) > 0.1)
                    return;
                if (AngleDifference(new LineInfo(Helper.ToPoint3d_Em(secondList[1].intersectionPoint), Helper.ToPoint3d_Em(secondList[0].intersectionPoint)).GetVector2d().Angle, vectorForHatchDirection.Angle) > 0.1)
                    return;
                // poslednja provera ( obe strane ) za minimum
                firstDistance = firstList[0].intersectionPoint.GetDistanceTo(firstList[1].intersectionPoint);
                secondDistance = secondList[0].intersectionPoint.GetDistanceTo(secondList[1].intersectionPoint);
                if (firstDistance < MinimumLineLenght ||
                    secondDistance < MinimumLineLenght)
                    return; //vraca sve na normu ako je razmak ispod 1 m
                DrawPolyline(firstList, secondList);
            }
            catch (Exception ex) // hvatanje greske
            {
                // The "smanjio se krug" exception from CircleIsSmall ends this span without
                // drawing it; any other exception is rethrown to the caller.
                if (ex.Message == "smanjio se krug")
                    return;
                else throw;
            }
        }


        /// <summary>
        /// Returns the smallest angle between two headings in radians, in the range 0 to π. For a =
        /// 0.1 and b = 6.2: d = 6.1, and the result is 2π − 6.1 ≈ 0.18.
        /// </summary>
        private static double AngleDifference(double a, double b)
        {
            var d = Math.Abs(a - b) % (2 * Math.PI);
            return Math.Min(d, 2 * Math.PI - d);
        }

        /// <summary>
        /// Handles two ends that lie on different pieces with another boundary piece crossing
        /// between them. Only the end lying farther inward along the strip is trimmed against its
        /// own piece. The other end is then derived from it, so both ends lie on the same offset
        /// line or tangent.
        /// </summary>
        private void TwoEntitiesAdvanced(ref Point2d firstPoint, ref Point2d secondPoint, Line2d firstLine, Line2d secondLine, int orientation, WraperEntity firstEntity, WraperEntity secondEntity, Point2d firstPointOposit, Point2d secondPointOposit)
        {
            var specificVector = vectorForHatchDirection * orientation;
            var minusSpecificVector = specificVector * -1;
            // minusSpecificVector points into the span, so prePoint lies 10000 units inward. The
            // test line through it runs across the strips, so the end nearer to that line is the
            // one lying farther inward.
            var prePoint = firstPoint + (minusSpecificVector) * distanceToOffsetConst;
            var firstLineEdgeTest = new Line2d(prePoint, vectorOfCalculationDirection);
            if(firstLineEdgeTest.GetDistanceTo(firstPoint) < firstLineEdgeTest.GetDistanceTo(secondPoint))
            {
                // iscrtaj tacku secondPoint
                if (firstEntity.isLine)
                {
                    TeAdvancedLine(ref firstPoint, out secondPoint, firstLine, secondLine, firstEntity, minusSpecificVector);
                }
                else
                {
                    TeAdvancedArc(ref firstPoint, out secondPoint, firstLine, secondLine, firstEntity, specificVector, firstPointOposit);
                }
            }
            else
            {
                //iscrtaj tacku firstPoint
                if (secondEntity.isLine)
                {
                    TeAdvancedLine(ref secondPoint, out firstPoint, secondLine, firstLine, secondEntity, minusSpecificVector);
                }
                else
                {
                    TeAdvancedArc(ref secondPoint, out firstPoint, secondLine, firstLine, secondEntity, specificVector, secondPointOposit);
                }
            }
        }

        /// <summary>
        /// Moves firstPoint onto the piece's arc offset by BoundarySpace (radius enlarged or
        /// reduced by the side test). It then sets secondPoint where the tangent to that offset
        /// circle at firstPoint meets the other edge line. orientationVector is the outward vector,
        /// so multiplying it by a negative number points inward.
        /// </summary>
        private void TeAdvancedArc(ref Point2d firstPoint ,out Point2d secondPoint, Line2d firstLine, Line2d secondLine, WraperEntity firstEntity, Vector2d orientationVector, Point2d firstPointOposit)
        {
            var firstPointForIntervertionTest = firstPoint;
            CircularArc2d retCircularArc2d;
            // The probe lies 0.00001 inward. If it is farther from the center than firstPoint, the
            // radius is enlarged; otherwise it is reduced.
            if((firstPoint +(orientationVector * -littleOffsetConst)*10 ).GetDistanceTo(firstEntity.arcSegment.Center) > firstPoint.GetDistanceTo(firstEntity.arcSegment.Center))
            {
                //ako se nalazi u kruznici
                retCircularArc2d = new CircularArc2d(firstEntity.arcSegment.Center,firstEntity.arcSegment.Radius + BoundarySpace);
                var ret = retCircularArc2d.IntersectWith(firstLine);
                // Of the two crossings with the enlarged circle, the one chosen by
                // Helper.GetCloserPoint against a point 10 units inward is kept.
                var testPointFP = firstPoint + orientationVector * -10;
                firstPoint = Helper.GetCloserPoint(ret, testPointFP);
            }
            else
            {
                //ako se nalazi izvan
                retCircularArc2d = new CircularArc2d(firstEntity.arcSegment.Center, firstEntity.arcSegment.Radius - BoundarySpace);
                var ret = retCircularArc2d.IntersectWith(firstLine); 
                // A null result means the reduced circle does not reach this edge line.
                if (ret == null) //nestaje kruznica
                {
                    // CircleIsSmall moves firstPoint near the arc's end or throws. The other end
                    // then comes from a tangent drawn from firstPoint to the reduced circle.
                    CircleIsSmall(ref firstPoint, firstLine, firstEntity.arcSegment, orientationVector, firstPointOposit);
                    double distance = firstPoint.GetDistanceTo(retCircularArc2d.Center);
                    // Tangent length from point distance d and radius r: d = 5 and r = 3 give √(25
                    // − 9) = 4.
                    double distanceFromTangent = Math.Sqrt(Math.Pow(distance, 2) - Math.Pow(retCircularArc2d.Radius, 2));
                    var tangentCircle = new CircularArc2d(firstPoint, distanceFromTangent);
                    // A circle of that radius around firstPoint meets the reduced circle exactly
                    // at the two tangent points. The one nearer the original end is used.
                    var points = tangentCircle.IntersectWith(retCircularArc2d);
                    var closerPoint = Helper.GetCloserPoint(points, firstPointForIntervertionTest);
                    secondPoint = secondLine.IntersectWith(new Line2d(closerPoint, firstPoint))[0];
                    return; //obradjuje se druga linija i izlazi se iz ove metode
                }
                else
                {
                    // For the reduced circle, the crossing is chosen against a point 10 units
                    // outward instead.
                    var testPointFP = firstPoint + orientationVector * 10;
                    firstPoint = Helper.GetCloserPoint(ret, testPointFP);
                }
            }
            //prva tangenta
            try
            {
                // If GetTangent throws, the fallback builds the tangent as the line through
                // firstPoint perpendicular to the direction LineInfo gives toward the center.
                var tangent = retCircularArc2d.GetTangent(firstPoint);
                var intersects = secondLine.IntersectWith(tangent);            
                secondPoint = intersects[0];
            }
            catch (Exception)
            {
                //druga stampa
                var tangent = new Line2d(firstPoint, new LineInfo(Helper.ToPoint3d_Em(firstPoint), Helper.ToPoint3d_Em(retCircularArc2d.Center)).GetVector2d().GetPerpendicularVector());
                var intersects = secondLine.IntersectWith(tangent);
                secondPoint = intersects[0];
            }
        }

        /// <summary>
        /// Used when the arc reduced by BoundarySpace no longer meets the edge line. It places the
        /// end BoundarySpace away from the nearer arc endpoint, and throws "smanjio se krug" for a
        /// full circle, a span that would flip direction, or a span that would be too short. Every
        /// caller runs inside RegularCalculation22's try block, which drops the span on that
        /// message.
        /// </summary>
        private void CircleIsSmall(ref Point2d firstPoint, Line2d firstLine, CircularArc2d arcSegment, Vector2d orientationVector, Point2d firstPointOposit)
        {
            if (arcSegment.IsClosed())
                throw new Exception("smanjio se krug");
            Point2d[] intersectionPoints;
            // Built from center and radius alone, so the crossing is found on the whole circle and
            // not only within the arc's span.
            CircularArc2d testZoneCircularArc2d = new CircularArc2d(arcSegment.Center, arcSegment.Radius);
            intersectionPoints = testZoneCircularArc2d.IntersectWith(firstLine);
            // Probe point 10000 units inward along the strip, used to choose between crossings.
            var testFarPoint = firstPoint + orientationVector * -10000;
            var closerPoint = Helper.GetCloserPoint(intersectionPoints, testFarPoint);
            Point2d startPointOfArc;
            // The arc endpoint nearer the chosen crossing is treated as the end that the strip
            // passes.
            if (closerPoint.GetDistanceTo(arcSegment.StartPoint) < closerPoint.GetDistanceTo(arcSegment.EndPoint))
                startPointOfArc = arcSegment.StartPoint;
            else
                startPointOfArc = arcSegment.EndPoint;
            // A circle of radius BoundarySpace around that endpoint. Its crossing with the edge
            // line nearest the inward probe becomes the candidate end, keeping BoundarySpace from
            // the endpoint.
            var testZoneCircularArc2dStartPointSmallRadius = new CircularArc2d(startPointOfArc, this.BoundarySpace);
            intersectionPoints = testZoneCircularArc2dStartPointSmallRadius.IntersectWith(firstLine);
            var closerPointSpecial = Helper.GetCloserPoint(intersectionPoints, testFarPoint);
            // The direction from the candidate to the opposite end must be within 0.1 rad of
            // orientationVector, or the span is dropped.
            if(AngleDifference(new LineInfo(Helper.ToPoint3d_Em(closerPointSpecial), Helper.ToPoint3d_Em(firstPointOposit)).GetVector2d().Angle, orientationVector.Angle) > 0.1)
                    throw new Exception("smanjio se krug");
            if (closerPointSpecial.GetDistanceTo(firstPointOposit) < MinimumLineLenght) //ne izvrsava se za dimenzije ispod razmaka
                throw new Exception("smanjio se krug");
            firstPoint = closerPointSpecial;
            //na pocetku kruga
            int present = 0;
            WraperEntity krugZid = null;
            foreach(var item in boundaryEntities)
            {
                if (item.GetDistanceTo(firstPoint) < 0.95*this.BoundarySpace)
                {
                    present++;
                    krugZid = item;
                }
            }
            // If exactly one piece crowds the end and it is a line, the end is moved to where the
            // edge line crosses that line's offset on the side nearer the inward probe. The move
            // is kept only if no piece then lies within 0.95·BoundarySpace of the new point.
            if (present == 1 && krugZid.isLine) //zid radi provere za promenu zida za sam pocetak
            {
                var linijskaInformacija = new LineInfo(Helper.ToPoint3d_Em(krugZid.lineSegment.StartPoint), Helper.ToPoint3d_Em(krugZid.lineSegment.EndPoint));
                var lijeveOffsetLinija = linijskaInformacija.GetOffsetLine2d(-BoundarySpace);
                var desnaOffsetLinija = linijskaInformacija.GetOffsetLine2d(BoundarySpace);
                var farPointTest = firstPoint + orientationVector * -10000;
                var testLine = new Line2d(farPointTest, linijskaInformacija.GetVector2d());
                Line2d choosenLine;
                if (testLine.GetDistanceTo(lijeveOffsetLinija.PointOnLine) > testLine.GetDistanceTo(desnaOffsetLinija.PointOnLine))
                    choosenLine = desnaOffsetLinija;
                else
                    choosenLine = lijeveOffsetLinija;
                var testPoint = choosenLine.IntersectWith(firstLine)[0];
                present = 0;
                foreach (var item in boundaryEntities)
                {
                    if (item.GetDistanceTo(testPoint) < 0.95 * this.BoundarySpace)
                    {
                        present++;
                    }
                }
                if (present == 0) //nema ga duplo u okruzenju
                {
                    firstPoint = testPoint;
                }
            }
        }

        /// <summary>
        /// Offsets the piece's line both ways by BoundarySpace. It keeps the offset nearer a
        /// parallel test line through a point 10000 units inward from firstPoint, then places both
        /// ends where the two edge lines cross that offset.
        /// </summary>
        private void TeAdvancedLine(ref Point2d firstPoint, out Point2d secondPoint, Line2d firstLine, Line2d secondLine, WraperEntity firstEntity, Vector2d minusOrientationVector)
        {
            var linijskaInformacija = new LineInfo(Helper.ToPoint3d_Em(firstEntity.lineSegment.StartPoint), Helper.ToPoint3d_Em(firstEntity.lineSegment.EndPoint));
            var lijeveOffsetLinija = linijskaInformacija.GetOffsetLine2d(-BoundarySpace);
            var desnaOffsetLinija = linijskaInformacija.GetOffsetLine2d(BoundarySpace);
            Line2d neprijateljskaTangenta;
            var farPointTest = firstPoint + minusOrientationVector * distanceToOffsetConst;
            var testLine = new Line2d(farPointTest, linijskaInformacija.GetVector2d());
             if (testLine.GetDistanceTo(lijeveOffsetLinija.PointOnLine) > testLine.GetDistanceTo(desnaOffsetLinija.PointOnLine))
                neprijateljskaTangenta = desnaOffsetLinija;
            else
                neprijateljskaTangenta = lijeveOffsetLinija;
            firstPoint = firstLine.IntersectWith(neprijateljskaTangenta)[0];
            secondPoint = secondLine.IntersectWith(neprijateljskaTangenta)[0];
        }

        /// <summary>
        /// No piece lies between the two ends, so each end is trimmed on its own against the piece
        /// it touches.
        /// </summary>
        private void TwoEntitiesNoBetweenEdge(ref Point2d firstPoint, ref Point2d secondPoint, Line2d firstLine, Line2d secondLine, int orientation, WraperEntity firstEntity, WraperEntity secondEntity, Point2d firstPointOposit, Point2d secondPointOposit)
        {
            OnePointForTwoEntitiesNoBE(ref firstPoint, firstLine, orientation, firstEntity, firstPointOposit);
            OnePointForTwoEntitiesNoBE(ref secondPoint, secondLine, orientation, secondEntity, secondPointOposit);
        }

        /// <summary>
        /// For a line piece, the end moves inward by BoundarySpace/|sin θ|, where θ is the angle
        /// between edge line and piece, so its perpendicular clearance is BoundarySpace: θ = 30°
        /// and a clearance of 0.05 give a move of 0.1. For an arc piece, the same offset-circle
        /// logic as OneArcEdge is used for one point.
        /// </summary>
        private void OnePointForTwoEntitiesNoBE(ref Point2d firstPoint, Line2d firstLine, int orientation, WraperEntity firstEntity, Point2d firstPointOposit)
        {
            var specificVector = vectorForHatchDirection * orientation;
            var minusSpecificVector = specificVector * -1;
            if(firstEntity.isLine)
            {
                //ne mozeš koristiti 15,15 jer ćeš presecati naredno
                var sinPre = Math.Abs(Math.Sin(Math.Abs(firstLine.Direction.Angle - firstEntity.lineSegment.Direction.Angle)));
                double segment = BoundarySpace / sinPre;
                var vector = minusSpecificVector * segment;
                firstPoint += vector;
            }
            else
            {
                // Same inward probe of 0.00001 as in TeAdvancedArc, deciding whether to enlarge or
                // reduce the radius.
                if ((firstPoint + (specificVector * -littleOffsetConst) * 10).GetDistanceTo(firstEntity.arcSegment.Center) > firstPoint.GetDistanceTo(firstEntity.arcSegment.Center))
                {
                    //ako se nalazi u kruznici
                    var retCircularArc2d = new CircularArc2d(firstEntity.arcSegment.Center, firstEntity.arcSegment.Radius + BoundarySpace);
                    var ret = retCircularArc2d.IntersectWith(firstLine);
                    var testPointFP = firstPoint + specificVector * -10;
                    firstPoint = Helper.GetCloserPoint(ret, testPointFP);
                }
                else
                {
                    //ako se nalazi izvan
                    var retCircularArc2d = new CircularArc2d(firstEntity.arcSegment.Center, firstEntity.arcSegment.Radius - BoundarySpace);    
                    var ret = retCircularArc2d.IntersectWith(firstLine);
                    // If the reduced circle misses the edge line, CircleIsSmall sets the end or
                    // throws.
                    if (ret == null) //nestaje kruznica
                    {
                        CircleIsSmall(ref firstPoint, firstLine, firstEntity.arcSegment, specificVector, firstPointOposit);
                    }
                    else
                    {
                        var testPointFP = firstPoint + specificVector * 10;
                        firstPoint = Helper.GetCloserPoint(ret, testPointFP);
                    }
                }
            }
        }

        /// <summary>
        /// Both ends lie on one arc. The side test runs once at firstPoint, and both ends move onto
        /// the same offset circle. If the reduced circle misses an edge line, CircleIsSmall handles
        /// that end alone.
        /// </summary>
        private void OneArcEdge(ref Point2d firstPoint, ref Point2d secondPoint, Line2d firstLine, Line2d secondLine, int orientation, CircularArc2d intersectionSegment, Point2d firstPointOposit, Point2d secondPointOposit)
        {
            var specificVector = vectorForHatchDirection * orientation;
            CircularArc2d Ponuda;
            if ((firstPoint + (specificVector * -littleOffsetConst)*10).GetDistanceTo(intersectionSegment.Center) > firstPoint.GetDistanceTo(intersectionSegment.Center))
            {
                Ponuda = new CircularArc2d(intersectionSegment.Center, intersectionSegment.Radius + BoundarySpace);
                var ret = Ponuda.IntersectWith(firstLine);
                var testPointFP = firstPoint + specificVector * -10;
                firstPoint = Helper.GetCloserPoint(ret,testPointFP);
                ret = Ponuda.IntersectWith(secondLine);
                var testPointSP = secondPoint + specificVector * -10;
                secondPoint = Helper.GetCloserPoint(ret,testPointSP);
            }
            else
            {
                Ponuda = new CircularArc2d(intersectionSegment.Center, intersectionSegment.Radius - BoundarySpace);
                var ret = Ponuda.IntersectWith(firstLine);
                if (ret == null) //nestaje kruznica
                {
                    CircleIsSmall(ref firstPoint, firstLine, intersectionSegment, specificVector, firstPointOposit);
                }
                else
                {
                    var testPointFP = firstPoint + specificVector * 10;
                    firstPoint = Helper.GetCloserPoint(ret, testPointFP);
                }
                ret = Ponuda.IntersectWith(secondLine);
                if(ret == null) //nestaje kruznica
                {
                    CircleIsSmall(ref secondPoint, secondLine, intersectionSegment, specificVector, secondPointOposit);
                }
                else
                {
                    var testPointSP = secondPoint + specificVector * 10;
                    secondPoint = Helper.GetCloserPoint(ret, testPointSP);
                }
            }
        }

        /// <summary>
        /// Both ends lie on one line piece, and both edge lines are parallel, so one angle gives
        /// the same inward shift for both. At θ = 90° the shift equals BoundarySpace; smaller
        /// angles give longer shifts.
        /// </summary>
        private void OneLineEdge(ref Point2d firstPoint, ref Point2d secondPoint, Line2d firstLine, Line2d secondLine, int orientation, LineSegment2d intersectionSegment)
        {
            var sinPre = Math.Abs(Math.Sin(Math.Abs(firstLine.Direction.Angle - intersectionSegment.Direction.Angle)));
            double segment = BoundarySpace / sinPre;
            var specificVector = vectorForHatchDirection * orientation;
            var minusSpecificVector = specificVector * -1;
            var vector = minusSpecificVector * segment;
            firstPoint += vector;
            secondPoint += vector;
        }

        /// <summary>
        /// Orijentacija: na up +1 ili na down -1
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        private string GetTypeOfEdges(IntersectionObject first, IntersectionObject second, int orientation)
        {
            // Hits carrying the same wrapper id lie on one piece, giving "1L" for a line and "1A"
            // for an arc.
            if (first.intersectionEntity.id == second.intersectionEntity.id)
            {
                if (first.intersectionEntity.isLine)
                    return "1L";
                else
                    return "1A";
            }
            else
            {
                // For different pieces, the segment between the two ends is nudged 0.000001
                // inward, which keeps it off the ends' own pieces, and tested against every piece.
                // Any non-empty crossing gives "2E_SA"; none gives "2E_BEZ". Null and empty
                // results both count as no crossing.
                var specificVector = vectorForHatchDirection * orientation;
                var firstPointStart = first.intersectionPoint + specificVector * -littleOffsetConst;
                var secondPointStart = second.intersectionPoint + specificVector * -littleOffsetConst;
                var testLine = new LineSegment2d(firstPointStart, secondPointStart);
                var result = false;
                foreach (var item in boundaryEntities)
                {
                    var returnResult = item.IntersectWith(testLine);
                    if (returnResult != null && returnResult.Length != 0)
                    {
                        result = true;
                        break;
                    }
                }
                if (!result)
                    return "2E_BEZ";
                else
                    return "2E_SA";
            }
        }

        /// <summary>
        /// Returns a new list ordered by ascending distance from referentPoint, and leaves the
        /// input unchanged. OrderBy is stable, so equal distances keep their input order.
        /// </summary>
        public List<IntersectionObject> SortPoints(List<IntersectionObject> points, Point2d referentPoint)
        {
            return points
          .OrderBy(item => item.intersectionPoint.GetDistanceTo(referentPoint))
          .ToList();
        }
        /// <summary>
        /// brute test
        /// </summary>
        /// <param name="firstList"></param>
        /// <param name="secondList"></param>
        private void DrawHatch(List<Point2d> firstList, List<Point2d> secondList)
        {
            // Draws one Solid from two point pairs in model space, in its own committed
            // transaction. It takes plain points rather than hit objects.
            using (Transaction trans = database.TransactionManager.StartTransaction())
            {
                BlockTable btb = trans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;

                BlockTableRecord btr = trans.GetObject(btb[BlockTableRecord.ModelSpace],
                               OpenMode.ForWrite) as BlockTableRecord;

                Solid mySol = new Solid(Helper.ToPoint3d_Em(firstList[0]), Helper.ToPoint3d_Em(firstList[1]), Helper.ToPoint3d_Em(secondList[0]), Helper.ToPoint3d_Em(secondList[1]));
                btr.AppendEntity(mySol);
                trans.AddNewlyCreatedDBObject(mySol, true);
                trans.Commit();
            }
        }
        private void DrawPolyline(List<IntersectionObject> firstList, List<IntersectionObject> secondList)
        {
            // Each call opens, fills and commits its own transaction, so every span is written
            // separately.
            using (Transaction trans = database.TransactionManager.StartTransaction())
            {
                BlockTable btb = trans.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = trans.GetObject(btb[BlockTableRecord.ModelSpace],
                               OpenMode.ForWrite) as BlockTableRecord;
                var polyline = new Polyline();
                // The polyline will have four vertices
                polyline.AddVertexAt(0, firstList[0].intersectionPoint, 0, 0, 0);
                // The vertices run first[0], first[1], second[1], second[0], so the outline goes
                // along one edge line and back along the other without crossing itself.
                polyline.AddVertexAt(1, firstList[1].intersectionPoint, 0, 0, 0);
                polyline.AddVertexAt(2, secondList[1].intersectionPoint, 0, 0, 0);
                polyline.AddVertexAt(3, secondList[0].intersectionPoint, 0, 0, 0);
                polyline.Closed = true;
                // The polyline must be in the database before its ObjectId can serve as the
                // hatch's boundary loop.
                btr.AppendEntity(polyline);
                trans.AddNewlyCreatedDBObject(polyline, true);
                polyline.Layer = "123_Knoten_Sperrflächen";
                var boundaryOfHatch = new ObjectIdCollection();
                boundaryOfHatch.Add(polyline.ObjectId);
                // Add the new Hatch object to the block table record
                // and the transaction
                Hatch hatch = new Hatch();
                // The hatch is placed in the database before Associative and AppendLoop are set,
                // so the associative loop can link to the polyline already added.
                btr.AppendEntity(hatch);
                trans.AddNewlyCreatedDBObject(hatch, true);

                // Set the properties of the hatch
                hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                hatch.Associative = true;
                hatch.AppendLoop(HatchLoopTypes.Outermost, boundaryOfHatch);
                // Computes the fill from the appended loop.
                hatch.EvaluateHatch(true);
                hatch.Layer = "123_Knoten_Sperrflächen";
                trans.Commit();
            }
        }

        /// <summary>
        /// Priprema potrebnih podataka i daje prvu tacku
        /// izracunava vektore pravca šrafiranja i primene
        /// </summary>
        /// <returns></returns>
        private Point2d PrepareCalculation()
        {
            VectorOfDirection = VectorOfDirection.GetNormal(); //bez ovoga se gubi precizna arctg - isStringZero()
            // Strip direction: the unit base vector rotated by angleOfHatch.
            vectorForHatchDirection = VectorOfDirection.RotateBy(angleOfHatch);
            // Sweep direction, perpendicular to the strips. The starting point is placed against
            // it, so moving along it enters the area.
            vectorOfCalculationDirection = vectorForHatchDirection.GetPerpendicularVector() * -1;
            vectorOfCalculationDirection = vectorOfCalculationDirection.GetNormal();
            // Gap between strips: 1.5·|sin 150°| = 0.75.
            distanceBetweenLinesWithAngle = DistanceBetweenLines * Math.Abs(Math.Sin(angleOfHatch));
            Point2d pointOnTheLine;
            // Seed point taken from the first boundary piece; the loop below then measures every
            // piece.
            Point2d firstPoint = boundaryEntities[0].GetRandomPoint();
            Vector2d directionPointVector = vectorOfCalculationDirection * -1;
            directionPointVector = directionPointVector.GetNormal();
            // Moves 10000 units back, against the sweep direction.
            directionPointVector *= distanceToOffsetConst;
            Point2d orientationPoint = firstPoint + directionPointVector;
            // Perpendicular to the sweep direction, so orientationLine runs parallel to the
            // strips.
            Vector2d orientationVector = directionPointVector.GetPerpendicularVector();
            Line2d orientationLine = new Line2d(orientationPoint, orientationVector);
            // Smallest distance from any piece to that line. The starting cap of 20000 remains if
            // every piece is farther away.
            double distanceTesting = 20000;
            foreach (var item in boundaryEntities)
            {
                var testingDistance = item.GetDistanceTo(orientationLine);
                if (testingDistance < distanceTesting)
                    distanceTesting = testingDistance;
            }
            // Backs off 5 units so the first edge line lies just in front of the nearest piece: a
            // nearest distance of 9990 puts the start 9985 from orientationPoint.
            distanceTesting -= 5;
            pointOnTheLine = orientationPoint + vectorOfCalculationDirection * distanceTesting;
            return pointOnTheLine;
        }

        /// <summary>
        /// Adds one element per vertex index: line segments as new LineSegment2d copies, and arcs
        /// after Helper.GetNormalizedArc. Any other segment type throws, possibly after some pieces
        /// were already added.
        /// </summary>
        public void LoadFromPolyline(Polyline polyline)
        {
            for (int i = 0; i < polyline.NumberOfVertices; i++)
            {
                if (polyline.GetSegmentType(i) == SegmentType.Line)
                {
                    var segment = polyline.GetLineSegment2dAt(i);
                    var seg = new LineSegment2d(segment.StartPoint, segment.EndPoint);
                    AddElement(seg);
                }
                else if (polyline.GetSegmentType(i) == SegmentType.Arc)
                {
                    var segment = polyline.GetArcSegment2dAt(i);
                    var segNormalized = Helper.GetNormalizedArc(segment);
                    AddElement(segNormalized);
                }
                else
                {
                    throw new Exception("Unexpected type in polyline!");
                }
            }
        }

        /// <summary>
        /// Asks each wrapped boundary piece to draw itself, in insertion order.
        /// </summary>
        public void DrawEdges()
        {
            foreach (var item in boundaryEntities)
                item.Draw();

        }
    }
}
