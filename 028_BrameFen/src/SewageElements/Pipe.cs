using CadPlugin.Sewage.Pipe3dProfiles;
using CadPlugin.SewageHelpers;
using KSopt.Exceptions;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using MyExceptions;
using ArgumentException = MyExceptions.ArgumentException;
using MyUtilities.Geometry;
using BrameFen.Networks;
using SharedUtilities;
using SewageUtilities.Helpers;
using SewageUtilities.Pipes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.SewageElements
{
    /// <summary>
    /// Represents the Pipe element.
    /// </summary>
    public class Pipe : SewageElement
    {
        /// <summary>
        /// Inner diameter (m).
        /// </summary>
        public virtual double Diameter
        {
            get => Parameters.Diameter;
            set => Parameters.Diameter = value;
        }

        /// <summary>
        /// Radius of the pipe.
        /// </summary>
        public double Radius => Diameter / 2;

        /// <summary>
        /// Get profile pipe profile from <see cref="Parameters"/> <see cref="PipeParameters.Profile"/>
        /// </summary>
        public PipeProfile Profile
        {
            get => Parameters.Profile;
            set => Parameters.Profile = value;
        }

        /// <summary>
        /// <see cref="G200_Kantentyp"/> - regular / pressure pipe.
        /// </summary>
        public G200_Kantentyp PipeType { get => Parameters.PipeType; set => Parameters.PipeType = value; }

        /// <summary>
        /// Sum of the segment 2d lengths (m).
        /// </summary>
        public virtual double Length2d { get; private set; }
        /// <summary>
        /// Sum of the segment 3d lengths (m).
        /// </summary>
        public double Length3d { get; private set; }
        /// <summary>
        /// Coordinate of the pipe start point.
        /// </summary>
        public Point3d Start => _Segments.FirstOrDefault()?.Start ?? new Point3d();
        /// <summary>
        /// Coordinate of the pipe end point.
        /// </summary>
        public Point3d End => _Segments.LastOrDefault()?.End ?? new Point3d();
        /// <summary>
        /// Slope of the pipe (in percent).
        /// </summary>
        public double Slope { get; private set; }
        /// <summary>
        /// Pipe minimal slope (used to read G413.1 files).
        /// </summary>
        public double MinSlope { get; set; }
        /// <summary>
        /// Pipe does have one or more segments depanding if it's arc or polyline.
        /// </summary>
        public IEnumerable<PipeSegment> Segments => _Segments;
        /// <summary>
        /// <see cref="PipeParameters"/>
        /// </summary>
        public PipeParameters Parameters { get; } = new PipeParameters(1) { Diameter = KsoptDefaults.Current.PipeDiameter, Height = KsoptDefaults.Current.PipeDiameter };
        /// <summary>
        /// Waste water type.
        /// </summary>
        public PipeWaterType Entwaesserungsart { get; set; } = PipeWaterType.SCHMUTZWASSER;

        /// <summary>
        /// Kept in path order from start to end. Every method here that adds, removes or reshapes
        /// segments ends with SegmentsChanged so Length2d, Length3d and Slope stay current.
        /// Changing points on a segment reached through Segments does not refresh these totals.
        /// </summary>
        private List<PipeSegment> _Segments = new List<PipeSegment>();

        /// <summary>
        /// Tolerance in metres for zero-length plan checks, exact point hits and the segment-end
        /// test in GetPointAtDistance2d.
        /// </summary>
        private const double presicion = 0.0001;

        /// <summary>
        /// The class constructor.
        /// </summary>
        public Pipe(string name = null)
        {
            // A null name leaves Name as the base class sets it.
            if (name != null)
                Name = name;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="p">The original <see cref="Pipe"/> object</param>
        public Pipe(Pipe p) : base(p)
        {
            // Name, material, id and status come from the base copy constructor.
            Diameter = p.Diameter;
            MinSlope = p.MinSlope;

            // Each segment is duplicated, so editing the copy's points never moves the original's.
            // AddPipeSegment recomputes the totals as each one is added.
            foreach (var s in p.Segments)
                AddPipeSegment(new PipeSegment(s));
        }
        /// <summary>
        /// Returns the <see cref="PipeSegment"/> at the specified 2d distance.
        /// </summary>
        /// <param name="distance">The 2d length offset from the beginning point</param>
        /// <returns></returns>
        public PipeSegment GetSegmentAtDistance2d(double distance)
        {
            // Returns null for a distance below 0 or beyond Length2d.
            return getSegmentAtDistance(distance, Length2d, x => x.Length2d);
        }


        /// <summary>
        /// Returns the <see cref="PipeSegment"/> at the specified 3d distance.
        /// </summary>
        /// <param name="distance">The 3d length offset from the beginning point</param>
        /// <returns></returns>
        public PipeSegment GetSegmentAtDistance3d(double distance, double totalDistance, Func<PipeSegment, double> segmentDistance)
        {
            // The extra parameters are not read. Length3d and the segments' 3d lengths are always
            // used.
            return getSegmentAtDistance(distance, Length3d, x => x.Length3d);
        }

        /// <summary>
        /// Try to get absolute distance of the segment.
        /// </summary>
        /// <param name="ps"></param>
        /// <returns></returns>
        public double? TryGetSegmentAbsoluteDistance2d(PipeSegment ps)
        {
            // Segments are matched by reference, not by Equals, so an equal copy of a segment
            // yields null. Example: for segments of 3 m and 4 m, asking for the second gives 3.
            double distance = 0;
            bool found = false;
            foreach (var s in Segments)
            {
                if (ReferenceEquals(s, ps))
                {
                    found = true;
                    break;
                }
                distance += s.Length2d;
            }

            if (!found)
                return null;

            return distance;
        }

        /// <summary>
        /// Gets coordinate of the point that's on the specified length on the 2d projection of pipe path.
        /// </summary>
        /// <param name="distance">The distance (in metters) of the already mentioned point.</param>
        /// <returns></returns>
        public virtual Point3d GetPointAtDistance2d(double distance)
        {
            // An empty pipe, or a distance past the last segment, gives a default point.
            Point3d result = new Point3d();
            double currentDistance = 0;

            foreach (var s in Segments)
            {
                double ds = distance - currentDistance;
                // A distance exactly on a joint falls into the earlier segment. Example: with
                // segments of 5 m and 4 m, distance 5 is taken from the end of the first.
                if (s.Length2d > ds - presicion)
                {
                    result = s.GetPointAtDistance2d(ds);
                    break;
                }

                currentDistance += s.Length2d;
            }

            return result;
        }

        /// <summary>
        /// Get distance of the point on the pipe's Path2d.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual double GetDistance2dAtPoint(Point3d pt)
        {
            // gets the closest point
            double currentLength = 0;

            // A negative segment result means the point is not on that segment, including when its
            // calculation failed, so the whole segment length is added. If no segment contains the
            // point, the full Length2d is returned.
            foreach(var seg in _Segments)
            {
                double distance = seg.GetDistance2dAtPoint(pt.GetAs2d());
                if (distance < 0)
                    currentLength += seg.Length2d;
                else
                {
                    currentLength += distance;
                    break;
                }
            }

            return currentLength;
        }

        /// <summary>
        /// Returns direction from <see cref="GetPointAtDistance2d(double)"/>
        /// </summary>
        /// <param name="distance2d"></param>
        /// <returns></returns>
        public virtual Vector3d GetDirectionAtDistance2d(double distance2d)
        {
            // The direction is the chord across 0.01 m on each side of the distance, clamped at
            // the pipe ends. Example: at distance 0 on a 10 m pipe the chord runs from 0 to 0.01.
            double delta = 0.01;

            double p1Dist = distance2d - delta > 0.0 ? distance2d - delta : distance2d;
            double p2Dist = distance2d + delta < Length2d ? distance2d + delta : distance2d;

            Point3d p1 = GetPointAtDistance2d(p1Dist);
            Point3d p2 = GetPointAtDistance2d(p2Dist);

            Vector3d dir = p1.GetVectorTo(p2).GetUnitVector();
            return dir;
        }

        /// <summary>
        /// Checks if provided point is on pipe path.
        /// </summary>
        /// <param name="pt">Point that should be checked.</param>
        /// <returns></returns>
        public virtual bool IsPointOnPipe(Point3d pt)
        {
            // Only a strictly positive distance counts. A negative value means the point is off
            // that segment.
            bool flag = false;
            foreach (var seg in _Segments)
            {
                double distance = seg.GetDistance2dAtPoint(pt.GetAs2d());
                if (distance > 0)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Get closest point from pipe path to the provided <see cref="MyUtilities.Geometry.Point3d"/>
        /// </summary>
        /// <param name="pt">Middle dimension is neglected</param> (technicaly [X, Z])
        /// <returns>Closest point to provided.</returns>
        public virtual double GetClosestPointDistance2d(Point3d pt)
        {
            // Returns the 2d distance along the pipe of the path point nearest to pt. An empty
            // pipe gives 0.
            double currentDistance = 0;
            double closestDistance = 0;
            double point_distance = 0;
            int first_seg_index = 0;

            IPipeCalculatorHelper pipeCalculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();

            for(int iterator = 0; iterator < _Segments.Count; iterator++)
            {
                PipeSegment seg = _Segments[iterator];

                double distance = seg.GetDistance2dAtClosestPoint(pt.GetAs2d());
                Point3d cp = seg.GetPointAtDistance2d(distance);
                Vector3d v = pt.GetVectorTo(cp);
                double point_value = v.Length;

                // point is in the middle of the segment
                if (point_value < presicion)
                {
                    // An exact hit stops the search at once, even if a later segment would also
                    // match.
                    return currentDistance + distance;
                }

                // The first segment seeds the minimum. Because the comparison is strict, the
                // earlier segment wins a tie.
                if (iterator == 0 || point_value < closestDistance)
                {
                    closestDistance = point_value;
                    first_seg_index = iterator;
                    point_distance = currentDistance + distance;
                }

                currentDistance += seg.Length2d;
            }

            return point_distance;
        }

        /// <summary>
        /// Calculates the closest point on <see cref="Pipe"/> to the provided point. Note that provided point should be on cadplane.
        /// </summary>
        /// <param name="pt">Provided point that should be used to calculate the closest pipe point.</param>
        /// <param name="distance2d">Distance where closest point has been found.</param>
        /// <returns><see cref="Point3d"/> as closest <see cref="Pipe"/> point on <see cref="Pipe.Path.Path2d"/>.</returns>
        public virtual Point3d GetClosestPointTo(Point3d pt, ref double distance2d)
        {
            IPipeCalculatorHelper pipeCalculator = SharedUtilities.GlobalDependencyInjection.GlobalDI.Get<IPipeCalculatorHelper>();
            
            // Requires at least one segment. With none, closestValue stays null when it is read
            // below. Starting at positive infinity lets the first segment always win the first
            // comparison.
            Tuple<double, Point3d> closestValue = null;
            double closestDistance = double.PositiveInfinity;
            double currentDistance = 0.0;

            for (int iterator = 0; iterator < _Segments.Count; iterator++)
            {
                PipeSegment seg = _Segments[iterator];
                // Passes the same 2d ends, bulge and point that
                // PipeSegment.GetDistance2dAtClosestPoint would pass.
                double distance = pipeCalculator.GetDistance2dAtClosestPoint(seg.Start.GetAs2d(), seg.End.GetAs2d(), seg.Bulge, pt.GetAs2d());
                Point3d cp = seg.GetPointAtDistance2d(distance);
                // This is a 3d length between pt and a path point that carries the interpolated
                // pipe height, so the Z of pt affects which segment is chosen.
                double cpDistance = cp.GetVectorTo(pt).Length;

                if (cpDistance < closestDistance)
                {
                    closestValue = new Tuple<double, Point3d>(currentDistance + distance, cp);
                    closestDistance = cpDistance;
                }

                currentDistance += seg.Length2d;
            }

            distance2d = closestValue.Item1;
            return closestValue.Item2;
        }

        /// <summary>
        /// Calculates the closest point on <see cref="Pipe"/> to the provided point. Note that provided point should be on cadplane.
        /// </summary>
        /// <param name="pt">Provided point that should be used to calculate the closest pipe point.</param>
        /// <returns><see cref="Point3d"/> as closest <see cref="Pipe"/> point on <see cref="Pipe.Path.Path2d"/>.</returns>
        public virtual Point3d GetClosestPointTo(Point3d pt)
        {
            // The distance found is discarded.
            double d = 0;
            return GetClosestPointTo(pt, ref d);
        }

        /// <summary>
        /// Checks if we can modify lhp points.
        /// </summary>
        /// <returns></returns>
        public bool HasLHPPoints() => _Segments.Count > 1;

        /// <summary>
        /// Gets closest lhp point. <see cref="IPipeCalculatorHelper.GetDistance2dAtClosestPoint(Point2d, Point2d, double, Point2d)"/>
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="distance2d"></param>
        /// <returns></returns>
        public virtual Point3d GetClosestLHPPointTo(Point3d pt, ref double distance2d)
        {
            if (!HasLHPPoints())
                throw new SewageElementException($"Pipe doesn't have LHP point!");

            // Intermediate points are the starts of segments 1 to n-1, so the running distance
            // begins after the first segment. Example: segments of 3, 4 and 5 m put the points at
            // 3 and 7.
            double currentDist = _Segments[0].Length2d;
            Tuple<PipeSegment, Point3d, double> closestLHP = null;

            for (int i = 1; i < _Segments.Count; i++)
            {
                PipeSegment seg = _Segments[i];

                if (i == 1)
                {
                    // set first segemnt as lhp
                    closestLHP = new Tuple<PipeSegment, Point3d, double>(seg, seg.Start, currentDist);
                }
                else
                {
                    // calculate distance from pt to previous lhp
                    double distP = pt.GetDistanceTo(closestLHP.Item2);
                    // calculate distance from pt to current
                    double distN = pt.GetDistanceTo(seg.Start);

                    // if current lhp is closer to pt then move to it
                    if (distN < distP)
                    {
                        // Distances are measured in 3d. The strict comparison keeps the earlier
                        // point when two are equally near.
                        closestLHP = new Tuple<PipeSegment, Point3d, double>(seg, seg.Start, currentDist);
                    }
                }

                currentDist += seg.Length2d;
            }

            distance2d = closestLHP.Item3;
            return closestLHP.Item2;
        }

        /// <summary>
        /// Gets neighboors of the lhp points. 
        /// </summary>
        /// <param name="lhp">LHP point that we are looking for neighboors.</param>
        /// <param name="previous">Previous point that we are looking for.</param>
        /// <param name="next">Next point that we are looking for.</param>
        public void GetLHPRelatedPoints(Point3d lhp, ref Point3d previous, ref Point3d next)
        {
            if (!HasLHPPoints())
                throw new SewageElementException($"Pipe doesn't have LHP point.");

            // A segment start within 0.001 m (3d) of lhp identifies the point. previous and next
            // are the outer ends of the two segments that meet there.
            for (int i = 1; i < _Segments.Count; i++)
            {
                PipeSegment seg = _Segments[i];
                double dist = seg.Start.GetDistanceTo(lhp);
                if (dist < 0.001)
                {
                    PipeSegment prev_seg = _Segments[i - 1];
                    previous = prev_seg.Start;
                    next = seg.End;
                    return;
                }
            }

            // Reached only when no intermediate point matches. The pipe's own start and end never
            // match.
            throw new SewageElementException($"Provided LHP point doesn't belong to pipe");
        }

        /// <summary>
        /// Moves LHP from <see cref="Start"/> to <see cref="End"/> based on the provided line.
        /// </summary>
        /// <param name="currentLHP">Current LHP point.</param>
        /// <param name="newLHP">New LHP point</param>
        public void MoveLHPPoint(Point3d currentLHP, Point3d newLHP)
        {
            // An unknown point is silently ignored. Both neighbouring segments keep their bulge
            // values, so an arced neighbour takes a different curve over its new chord.
            for (int i = 1; i < _Segments.Count; i++)
            {
                PipeSegment seg = _Segments[i];
                double dist = seg.Start.GetDistanceTo(currentLHP);
                if (dist < 0.001)
                {
                    PipeSegment prev_seg = _Segments[i - 1];
                    // Each setter refreshes that segment's own lengths, and SegmentsChanged then
                    // refreshes the pipe totals. Both ends must change so the path stays joined.
                    prev_seg.End = newLHP;
                    seg.Start = newLHP;
                    SegmentsChanged();
                    return;
                }
            }
        }

        /// <summary>
        /// Inserts the LHP point to the <see cref="Pipe"/>
        /// </summary>
        /// <param name="distance2d">2d distance from the pipe start point.</param>
        /// <returns>True if point has been inserted, otherwise false.</returns>
        public bool InsertLHPPoint(double distance2d)
        {
            // calculate current distance from pipe start
            double currentPipeDistance = 0;
            // A split closer than 0.5 m to either end of the segment is refused. Example: on a 10
            // m segment, positions from 0.5 to 9.5 are accepted.
            for (int i = 0; i < _Segments.Count; i++)
            {
                var par = _Segments[i];
                double distance = distance2d - currentPipeDistance;

                // if we find the segment that we wanna split
                if (par.Length2d >= distance)
                {
                    // check if points are the same or collided
                    if (distance < 0.5 || par.Length2d - 0.5 < distance)
                        return false;

                    // SplitSegment shortens par in place. The new part, with its share of an
                    // arc, is inserted right after it to keep path order.
                    par.SplitSegment(distance, out PipeSegment newSegment);
                    this._Segments.Insert(i + 1, newSegment);

                    SegmentsChanged();
                    return true;
                }

                currentPipeDistance += par.Length2d;
            }

            // Also reached when the distance lies past every segment.
            return false;
        }

        /// <summary>
        /// Deletes the LHP point from the <see cref="Pipe"/>
        /// </summary>
        /// <param name="lhp">LHP point for deleting.</param>
        /// <returns>True if point has been deleted, otherwise false.</returns>
        public bool DeleteLHPPoint(Point3d lhp)
        {
            // Merges the two segments that meet at the point. The earlier one is stretched to the
            // later one's end and keeps its own bulge, and the later one is removed.
            for (int i = 1; i < _Segments.Count; i++)
            {
                PipeSegment seg = _Segments[i];
                double dist = seg.Start.GetDistanceTo(lhp);
                if (dist < 0.001)
                {
                    PipeSegment prev_seg = _Segments[i - 1];
                    prev_seg.End = seg.End;

                    this._Segments.RemoveAt(i);
                    SegmentsChanged();
                    return true;
                }
            }
            // No segment start within 0.001 m of lhp.
            return false;
        }

        /// <summary>
        /// Gets all lhp points that are stored in pipe.
        /// </summary>
        /// <returns>Retrurns list of all lhp points.</returns>
        public IEnumerable<Point3d> GetLHPPoints()
        {
            // Holds the starts of all segments after the first, plus the 2d midpoint of each arced
            // segment as its arc handle. An empty or single-segment pipe gives an empty list.
            List<Point3d> points = new List<Point3d>();

            for (int i = 1; i < _Segments.Count; i++)
            {
                PipeSegment seg = _Segments[i];

                points.Add(seg.Start);
                if (seg.IsArc)
                {
                    points.Add(seg.GetMiddlePoint());
                }
            }

            return points;
        }

        #region SegmentsManipulations

        /// <summary>
        /// Getting <see cref="PipeSegment"/> that belongs to the specified total distance.
        /// </summary>
        /// <param name="distance">Distance we are looking for.</param>
        /// <param name="totalDistance">Total length of the pipe (2d or 3d)</param>
        /// <param name="segmentDistance">Function that asks for length of the pipe segement (2d or 3d).</param>
        /// <returns>If everything went okay then <see cref="PipeSegment"/> will be returned, otherwise `null`.</returns>
        private PipeSegment getSegmentAtDistance(double distance, double totalDistance, Func<PipeSegment, double> segmentDistance)
        {
            // Null outside 0 to totalDistance. A distance exactly on a joint returns the earlier
            // segment, because the search only moves on while the running sum stays strictly
            // smaller.
            if (distance < 0 || totalDistance < distance)
                return null;

            double currentLength = 0;
            PipeSegment result = null;

            foreach (var seg in Segments)
                if (currentLength + segmentDistance(seg) < distance)
                    currentLength += segmentDistance(seg);
                else
                {
                    result = seg;
                    break;
                }

            return result;
        }

        /// <summary>
        /// Insert <see cref="PipeSegment"/> to the beggining of the pipe.
        /// </summary>
        /// <param name="segments"></param>
        public void InsertBeggining(params PipeSegment[] segments)
        {
            // Segments are taken as given. Nothing here joins them to the current start.
            _Segments.InsertRange(0, segments);
            SegmentsChanged();
        }

        /// <summary>
        /// Add <see cref="PipeSegment"/> to the list.
        /// </summary>
        /// <param name="segments"></param>
        public void AddPipeSegment(params PipeSegment[] segments)
        {
            _Segments.AddRange(segments);
            SegmentsChanged();
        }

        /// <summary>
        /// Add segment before the specified segment.
        /// </summary>
        /// <param name="seg">Already existing segment.</param>
        /// <param name="newSegment">New inserted segment.</param>
        public void InsertBefore(PipeSegment seg, PipeSegment newSegment)
        {
            // List.IndexOf uses PipeSegment.Equals, so the first value-equal segment in the list
            // is found, not necessarily the given instance. The same applies in InsertAfter,
            // Replace, RemovePipeSegment and RemovePipeSegmentToEnd.
            int index = _Segments.IndexOf(seg);

            if (index == -1)
                throw new ArgumentException("Segment does not exist!");

            _Segments.Insert(index, newSegment);
            SegmentsChanged();
        }

        /// <summary>
        /// Add segment after the specified segment.
        /// </summary>
        /// <param name="seg">Already existing segment.</param>
        /// <param name="newSegment">New inserted segment.</param>
        public void InsertAfter(PipeSegment seg, PipeSegment newSegment)
        {
            int index = _Segments.IndexOf(seg);

            if (index == -1)
                throw new ArgumentException("Segment does not exist!");

            _Segments.Insert(index + 1, newSegment);
            SegmentsChanged();
        }

        public void Replace(PipeSegment old, PipeSegment newSegment)
        {
            int index = _Segments.IndexOf(old);

            if (index == -1)
                throw new ArgumentException("Segment does not exist!");

            // Remove also matches by Equals, so it drops the first equal segment, which is the one
            // at index.
            _Segments.Remove(old);
            _Segments.Insert(index, newSegment);
            SegmentsChanged();
        }

        /// <summary>
        /// Clears the pipe path.
        /// </summary>
        public void ClearPipeSegments()
        {
            _Segments.Clear();
            SegmentsChanged();
        }

        /// <summary>
        /// Removes segment from list.
        /// </summary>
        /// <param name="seg"></param>
        public void RemovePipeSegment(PipeSegment seg)
        {
            int index = _Segments.IndexOf(seg);

            // A segment that is not in the list is ignored.
            if (index == -1)
                return;

            _Segments.Remove(seg);

            // The remaining neighbour is stretched over the gap. Example: removing B from A, B, C
            // sets C.Start to B.Start, while removing C sets B.End to C.End.
            if (_Segments.Count > 0)
            {
                if (index == _Segments.Count) // was the last one
                    _Segments[index - 1].End = seg.End;
                else
                    _Segments[index].Start = seg.Start;
            }

            SegmentsChanged();
        }

        /// <summary>
        /// Return range of pipe segments.
        /// </summary>
        /// <param name="startIndex">Starting index of the list.</param>
        /// <param name="count">Number of items in the list.</param>
        /// <returns>List of <see cref="PipeSegment"/></returns>
        public IEnumerable<PipeSegment> GetRange(int startIndex = 0, int count = 0)
        {
            // count 0 means up to the end. A negative count, or a start at or past the end, gives
            // an empty result. A too-large count is clipped. Example: with 5 segments, GetRange(3,
            // 10) returns items 3 and 4. The returned list is new but holds the same segment
            // objects.
            if (count < 0)
                return new PipeSegment[] { };

            count = count > 0 ? count : _Segments.Count;

            if (startIndex >= _Segments.Count)
                return new PipeSegment[] { };

            if (startIndex + count > _Segments.Count)
                count = _Segments.Count - startIndex;

            return _Segments.GetRange(startIndex, count);
        }

        /// <summary>
        /// Removes <see cref="PipeSegment"/> and all of the segments
        /// from the array.
        /// </summary>
        /// <param name="seg">The segment from where other segments will be deleted.</param>
        public void RemovePipeSegmentToEnd(PipeSegment seg)
        {
            // check if segment exists
            int index = _Segments.IndexOf(seg);

            if (index == -1)
                return;

            // get pipe count
            int c = _Segments.Count;

            // Removing at the same index c - index times drops seg and everything after it.
            for (int i = index; i < c; i++)
                this._Segments.RemoveAt(index);

            SegmentsChanged();
        }

        /// <summary>
        /// Method is triggered when pipe segments, either added or removed so that
        /// Length and Slope properties are recalculated.
        /// </summary>
        private void SegmentsChanged()
        {
            // Totals are plain sums of segment lengths, so an empty pipe gives 0.
            Length2d = _Segments.Sum(x => x.Length2d);
            Length3d = _Segments.Sum(x => x.Length3d);

            for (int i = 1; i < _Segments.Count; ++i)
            {
                PipeSegment seg_prev = _Segments[i - 1];
                PipeSegment seg = _Segments[i];

                var dist = seg_prev.End.GetVectorTo(seg.Start);
                if (dist.Length > presicion)
                {
                    // not continuous
                }
            }

            // Slope comes only from the pipe's Start and End, so intermediate point heights do not
            // change it.
            Slope = PipeSlope.CreateFromPoints(Start, End).SlopePercent;
        }

        /// <summary>
        /// Change the pipe's start point.
        /// </summary>
        /// <param name="newStart"></param>
        public void ChangeStartPoint(Point3d newStart)
        {
            if (_Segments.Count == 0)
                throw new MyExceptions.NullReferenceException("Pipe segment must exist to change StartPoint");

            // Unlike ChangeEndPoint, the bulge is kept as it is, so an arced first segment takes a
            // different curve over its new chord.
            _Segments.First().Start = newStart;
            SegmentsChanged();
        }

        /// <summary>
        /// Change the endpoint of the pipe.
        /// </summary>
        /// <param name="newEnd"></param>
        public void ChangeEndPoint(Point3d newEnd)
        {
            if (_Segments.Count == 0)
                throw new MyExceptions.NullReferenceException("Pipe segment must exist to change EndPoint");

            PipeSegment last_seg = _Segments.Last();
            // The midpoint is read before End changes so the arc can be refitted through that same
            // point with the new end.
            var arc_point = last_seg.GetMiddlePoint();

            last_seg.End = newEnd;
            if (last_seg.IsArc)
            {
                last_seg.SetArcPoint(arc_point);
            }

            SegmentsChanged();
        }

        #endregion

        /// <summary>
        /// Translates the pipe path in all dimensions.
        /// </summary>
        /// <param name="translate">Direction and distance of the translate.</param>
        public void Translate(Vector3d translate)
        {
            // Moving every point by one vector leaves lengths and slope unchanged, so the totals
            // are not recomputed.
            foreach(var seg in _Segments)
                seg.Translate(translate);
        }

        public void AdjustEndHeightToSlope(double slope)
        {
            // A slope within 0.00001 of zero leaves the pipe untouched.
            if (DoubleHelper.AreEqual(slope, 0, 0.00001))
                return;

            // slope is a ratio falling toward the end, and only the end height moves. Example:
            // 0.01 on a 50 m pipe puts the end 0.5 m below the start.
            double z = Start.Z - slope * Length2d;
            ChangeEndPoint(End.GetOnZ(z));
        }

        /// <summary>
        /// Gets Slope ratio.
        /// </summary>
        /// <returns></returns>
        public double GetCurrentSlopeRatio()
        {
            return PipeSlope.CreateFromPoints(Start, End).SlopeRatio;
        }

        /// <summary>
        /// Checks if pipe is sould be displayed as vertical pipe
        /// </summary>
        /// <returns></returns>
        public bool IsVertical()
        {
            // Only a single straight segment whose ends lie within 0.0001 m in plan counts as
            // vertical. Its heights may differ.
            if (_Segments.Count != 1)
                return false;

            var seg = _Segments[0];
            if (seg.IsArc)
                return false;

            if (seg.Start.GetVectorTo(seg.End).GetAs2d().Length < presicion)
                return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            // Equality is by value: base name and material, diameter, lengths, min slope, ends,
            // then every segment in order.
            if (!(obj is Pipe))
                return false;
            else if (obj == null)
                return false;
            else if (this == obj)
                return true;

            Pipe p = obj as Pipe;
            if (!base.Equals(obj))
                return false;

            Pipe p1 = this;
            Pipe p2 = p;

            if (!p1.Diameter.AreEqual(p2.Diameter))
                return false;
            if (!p1.Length2d.AreEqual(p2.Length2d))
                return false;
            if (!p1.Length3d.AreEqual(p2.Length3d))
                return false;
            if (!p1.MinSlope.AreEqual(p2.MinSlope))
                return false;
            if (p1.Start != p2.Start)
                return false;
            if (p1.End != p2.End)
                return false;
            if (p1._Segments.Count != p2._Segments.Count)
                return false;

            for (int i = 0; i < p1._Segments.Count; ++i)
            {
                // Uses PipeSegment's ==, which compares by value, not identity.
                if (p1._Segments[i] != p2._Segments[i])
                    return false;
            }

            return true;
        }

        public static bool operator ==(Pipe p1, Pipe p2)
        {
            // Two nulls are equal. A null and a non-null are not.
            if (ReferenceEquals(p1, null))
                return ReferenceEquals(p1, p2);

            return p1.Equals(p2);
        }

        public static bool operator !=(Pipe p1, Pipe p2)
        {
            return !(p1 == p2);
        }

        public override int GetHashCode()
        {
            // Equal pipes have the same name and material, so the hash follows those.
            return base.GetHashCode();
        }
    }
}
