using Bricscad.ApplicationServices;

using System.Linq;

using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace SlopeMarker.Markings.Services
{
    /// <summary>
    /// This service adjust (splits) closed polylines. If left polyline is closed, it get's split at starting point.
    /// Otherwise, right polyline is split at closest point to the left starting point.
    /// Closed polyline must have same start points for all pairs.
    /// </summary>
    internal class AdjustClosedPolylinesService
    {
        /// <summary>
        /// Takes 2 curves and if any of them is closed, breaks it so that curves have same starting points.
        /// Also checks curves directions so everything is sequential.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="leftId"></param>
        /// <param name="rightId"></param>
        /// <returns></returns>
        public static (ObjectId left, ObjectId right) Adjust(Document doc, ObjectId leftId, ObjectId rightId)
        {
            // Both boundaries are cloned inside one write transaction, split if closed, aligned in
            // direction, then appended to model space.
            Curve left, right;

            using (var tw = doc.StartTransaction(true))
            {
                //Get source curves
                Curve sourceLeft = tw.GetObjectWrite<Curve>(leftId, false);
                Curve sourceRight = tw.GetObjectWrite<Curve>(rightId, false);

                var cloned = Clone(sourceLeft, sourceRight);
                (left, right) = cloned;

                if (!NeedAdjustment(sourceLeft, sourceRight))
                {
                }

                (left, right) = Break(left, right);

                // Uses the source curves' Closed flags, because after Break the working curves are
                // open.
                var invert = AdjustDirection2(left, right, sourceLeft.Closed, sourceRight.Closed);

                if (invert)
                {
                    doc.Editor.WriteMessage("Inverted\n");
                }

                // Marks each aligned start point with a point entity so the chosen seam is
                // visible.
                var x = tw.CreateEntity<DBPoint>();
                x.Position = left.StartPoint;
                var y = tw.CreateEntity<DBPoint>();
                y.Position = right.StartPoint;

                tw.AppendNewToModelSpace(left);
                tw.AppendNewToModelSpace(right);

                // Returns the ids of the appended (opened) curves, so the source entities stay
                // untouched.
                return (left.Id, right.Id);
            }



        }

        /// <summary>
        /// Clones curves as only clean and valid, non-disposed curves can be broken
        /// </summary>
        /// <param name="sourceLeft"></param>
        /// <param name="sourceRight"></param>
        /// <returns></returns>
        private static (Curve left, Curve right) Clone(Curve sourceLeft, Curve sourceRight)
        {
            // Splitting is done on clones; the source entities are never split.
            Curve left = ((Curve)sourceLeft.Clone());
            Curve right = ((Curve)sourceRight.Clone());

            return (left, right);
        }

        private static bool NeedAdjustment(Curve left, Curve right)
        {
            if (left.Closed || right.Closed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// If fixPoint is on curve end/start, it is moved for 0.01 to avoid splitting exception
        /// </summary>
        /// <param name="c"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static Point3d AdjustSplitPoint(Curve c, Point3d source)
        {
            // Split points closer than MinSplit to either end are pulled inward. For a curve of
            // length 10, a point at distance 0 becomes distance 0.01 and a point at 10 becomes
            // 9.99, so the split always yields two pieces.
            Double dist = c.GetDistAtPoint(source);

            const double MinSplit = 0.01;

            if (dist < MinSplit) return c.GetPointAtDist(MinSplit);
            
            Double totalDist = c.GetDistanceAtParameter(c.EndParam);

            if (totalDist - MinSplit < dist) return c.GetPointAtDist(totalDist - MinSplit);

            return source;
        }

        /// <summary>
        /// Splits left or right polyline (from the argument) so that both curves have same start points.
        /// Function takes closed polyline and it's start point and uses point on raw polyline that is closest
        /// to that point.
        /// </summary>
        /// <param name="leftSource"></param>
        /// <param name="rightSource"></param>
        /// <returns></returns>
        private static (Curve left, Curve right) Break(Curve leftSource, Curve rightSource)
        {
            Curve left = leftSource, right = rightSource;

            (Point3d?, Point3d?) split = default;

            // When both are closed, the left seam sits 0.01 past its start and the right seam is
            // the nearest point to it, so both start at the same place.
            if (leftSource.Closed && rightSource.Closed)
            {
                split.Item1 = left.GetPointAtDist(0.01);
                split.Item2 = rightSource.GetClosestPointTo(split.Item1.Value, false);
            }
            else
            {
                if (leftSource.Closed)
                {
                    // An open right curve fixes where the closed left curve is cut: at its point
                    // nearest the right start.
                    split.Item1 = leftSource.GetClosestPointTo(rightSource.StartPoint, false);
                }
                else if (rightSource.Closed)
                {
                    split.Item2 = rightSource.GetClosestPointTo(leftSource.StartPoint, false);
                }
            }

            if (split.Item1.HasValue)
            {
                var adjusted = AdjustSplitPoint(left, split.Item1.Value);

                var splits = leftSource.GetSplitCurves(new Point3dCollection(new[] { adjusted })).Cast<Curve>().ToList();

                // A single interior split of a closed curve must give exactly two pieces; any
                // other count aborts the whole adjustment.
                if ((splits.Count != 2))
                {
                    throw new InvalidOperationException($"Left CurveSplit returned {splits.Count} curves, for point {split.Item1.Value}");
                }

                left = splits.First();
                // Joining the remaining piece back makes one open curve that starts at the split
                // point and goes all the way around.
                left.JoinEntities([.. splits.Skip(1)]);
            }

            if (split.Item2.HasValue)
            {
                var adjusted = AdjustSplitPoint(right, split.Item2.Value);

                var splits = rightSource.GetSplitCurves(new Point3dCollection(new[] { adjusted })).Cast<Curve>().ToList();

                if ((splits.Count != 2))
                {
                    throw new InvalidOperationException($"Right CurveSplit returned {splits.Count} curves, for point {split.Item2.Value}");
                }

                right = splits.First();
                right.JoinEntities([.. splits.Skip(1)]);
            }

            return (left, right);
        }

        private static bool AdjustDirection(Curve left, Curve right, bool leftClosed, bool rightClosed)
        {
            var leftVec = left.StartPoint.To2d().GetVectorTo(left.GetPointAtDist(0.01).To2d());
            var rightVec = right.StartPoint.To2d().GetVectorTo(right.GetPointAtDist(0.01).To2d());

            double angle = leftVec.GetAngleTo(rightVec);

            if (Math.Abs(angle) > Math.PI)
            {
                if (rightClosed)
                {
                    right.ReverseCurve();
                }
                else
                {
                    left.ReverseCurve();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Cheks if two curves are aligned, and inverts them if they aren't. It samples
        /// 5 points on a left curve along paramaeters, and checks if same param values are not decreasing for the right curve. 
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="leftClosed"></param>
        /// <param name="rightClosed"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        private static bool AdjustDirection2(Curve left, Curve right, bool leftClosed, bool rightClosed)
        {
            // Samples up to a quarter of the left parameter range. The right parameters found for
            // these samples should never decrease when the curves run the same way.
            double total = left.EndParam - left.StartParam;

            if (total < 0)
            {
                throw new NotSupportedException("Param must decrease");
            }

            var pts = new[]
            {
                left.StartPoint,
                left.GetPointAtParameter(left.StartParam + total/100),
                left.GetPointAtParameter(left.StartParam + total/10),
                left.GetPointAtParameter(left.StartParam + total/5),
                left.GetPointAtParameter(left.StartParam + total/4),
            };

            bool same = false;
            double firstParam = 0.0;

            for (int i = 0; i < pts.Length; i++)
            {
                var pt = pts[i];

                // The first sample is paired with the right start point itself, so the comparison
                // starts from the seam and not from a nearest-point guess.
                var closestPt = i == 0 ? right.StartPoint : right.GetClosestPointTo(pt, false);

                var rightParam = right.GetParameterAtPoint(closestPt);

                if (i == 0)
                {
                    firstParam = rightParam;
                }
                else
                {
                    // Parameters within 1e-5 count as equal and are skipped, so a flat stretch
                    // does not flip the result.
                    if (Math.Abs(firstParam - rightParam) < 1e-5)
                    {
                        continue;
                    }

                    if (rightParam < firstParam)
                    {
                        same = true;
                        break;
                    }

                    firstParam = rightParam;
                }
            }

            if (same)
            {
                // Only a closed boundary is reversed, the right one first. If both are open, the
                // result is reported but nothing is reversed.
                if (rightClosed)
                {
                    right.ReverseCurve();
                }
                else if (leftClosed)
                {
                    left.ReverseCurve();
                }
            }
            return same;
        }



    }
}
