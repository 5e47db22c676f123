/*
 * Reads the vertex points of lightweight Polyline, Polyline2d and Polyline3d entities from
 * Helper.database and turns them into point lists. Each typed reader opens its own transaction and
 * returns null when the entity is not of its type. It reports closedness through an out flag and
 * drops repeated points with Distinct. Straight vertex runs are read directly, while curved shapes
 * are sampled at 0.5 spacing: along the length for fitted 2D and 3D polylines, and by chord for
 * arcs in lightweight polylines. ReadAnyPolyline tries the three readers in turn, and the Points2d
 * variants convert each result through Helper.ToPoint2d_Em.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace Utility
{
    public class PolylineReader
    {

        #region polyline 3d


        /// <summary>
        /// Convenience overload that calls the two-argument reader and discards its closed flag.
        /// </summary>
        public static List<Point3d> ReadPolyline3d(ObjectId objectId)
        {


            bool polylineIsClosed;
            return ReadPolyline3d(objectId, out polylineIsClosed);
        }

        public static List<Point3d> ReadPolyline3d(ObjectId objectId, out bool isClosed)
        {
            isClosed = false;

            // The transaction is only read from and is disposed without Commit, so nothing is
            // written back to the drawing.
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                // If the object is not a Polyline3d, both casts give null, the branch is skipped,
                // and the method returns null, which ReadAnyPolyline uses to try the next type.
                Entity entity = tr.GetObject(objectId, OpenMode.ForRead) as Entity;


                // 3dPolyline polyline   // not used usually
                Polyline3d entityAsPl3d = entity as Polyline3d;
                if (entityAsPl3d != null)
                {


                    if (entityAsPl3d.PolyType == Poly3dType.SimplePoly) // not curve
                    {
                        // Points are gathered in vertex order. Distinct at the end then drops
                        // every later copy of an equal point, so a repeated closing point
                        // disappears along with any other repeat, and first occurrences keep their
                        // order.
                        List<Point3d> pts = new List<Point3d>();
                        foreach (ObjectId id in entityAsPl3d)
                        {
                            PolylineVertex3d pl3dVertex = (PolylineVertex3d)id.GetObject(OpenMode.ForRead);
                            pts.Add(pl3dVertex.Position);
                        }

                        // Is closed
                        // 是否有重複的開始和結束點, 如果有  (除非是closed polyline 不需要在開頭重複一次)
                        // IsClosed : Polyline3d.Closed
                        if (entityAsPl3d.Closed == true)
                        {
                            // The Closed flag wins. An open polyline still counts as closed when
                            // its first and last points are equal, and this check runs before
                            // Distinct removes that repeat.
                            isClosed = true;
                        }
                        else if (pts.First() == pts.Last())
                        {
                            isClosed = true;
                        }


                        // removee repeat point and ignore repeat start and end point
                        return pts.Distinct().ToList();
                    }
                    else // has curve
                    {
                        // 現場不會用到
                        // 此時開始點和結束點是不重複的
                        // https://adndevblog.typepad.com/autocad/2012/06/use-arcs-in-2dpolylines-for-flood-control-system.html


                        // tplef : 20
                        // tprig : 40
                        // 0.5 -> tprig 40 (Perimeter 160)
                        // 0.8 -> tprig 38.64 (Perimeter 154.56)


                        // 每隔v距離取一個x,y

                        double perimeter = 0.5;// 0.5, 160m:  17.894s , 62/100, (20:19,40:21)
                                               //0.8, 154:26.94s, 40s
                        double startDist = 0;
                        // Samples the curve every 0.5 units of length from 0, and clamps the final
                        // step to the exact Length. For a Length of 1.2 the distances are 0, 0.5,
                        // 1.0 and 1.2, giving four points.
                        List<Point3d> pts15 = new List<Point3d>();
                        while (true)
                        {
                            pts15.Add(entityAsPl3d.GetPointAtDist(startDist));

                            // This exact equality is reliable because the clamp below assigns
                            // Length itself. With a Length of 0 the loop adds one point and stops.
                            if (startDist == entityAsPl3d.Length)
                                break;

                            if (startDist + perimeter > entityAsPl3d.Length)
                                startDist = entityAsPl3d.Length;
                            else
                                startDist += perimeter;

                        }

                        // Is closed
                        // 是否有重複的開始和結束點, 如果有  (除非是closed polyline 不需要在開頭重複一次)
                        // IsClosed : Polyline3d.Closed
                        if (entityAsPl3d.Closed == true)
                        {
                            // Same closedness rule as the simple branch, applied to the sampled
                            // points before Distinct.
                            isClosed = true;
                        }
                        else if (pts15.First() == pts15.Last())
                        {
                            isClosed = true;
                        }


                        // removee repeat point and ignore repeat start and end point
                        return pts15.Distinct().ToList();
                    }
                }
                else
                {

                }

            }


            return null;
        }

        /// <summary>
        /// A null from the 3D reader passes straight through, so a non-Polyline3d gives null rather
        /// than an empty list.
        /// </summary>
        public static List<Point2d> ReadPolyline3dPoints2d(ObjectId objectId)
        {


            var pts3d = ReadPolyline3d(objectId);


            if (pts3d == null)
                return null;

            var res= pts3d.Select(p => Helper.ToPoint2d_Em(p)).ToList();


            return res;

        }
        #endregion



        #region polyline

        /// <summary>
        /// Convenience overload that calls the two-argument reader and discards its closed flag.
        /// </summary>
        public static List<Point3d> ReadPolyline(ObjectId objectId)
        {


            bool polylineIsClosed;
            return ReadPolyline(objectId, out polylineIsClosed);
        }

        public static List<Point3d> ReadPolyline(ObjectId objectId, out bool isClosed)
        {
            // Polyline Structure:
            // 1. 開始點             pt1                            
            // 2. 第一個 Line/Arc 的結束點   
            // 3. 第二個 Line/Arc 的結束點
            // 4. ...
            // ->       結束點重複！！
            // ->       如果 closed polyline:
            //             開始點+Line/Arc+...+Line/Arc+第一個Line/Arc的開始點
            //             結束點重複！！

            // Note: 下述不考慮結束點重複的case
            // Note: pt1-pt2-pt3-pt1 (edge: pt1-pt2, pt2-pt3, pt3-pt1)




            isClosed = false;

            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                Entity entity = tr.GetObject(objectId, OpenMode.ForRead) as Entity;



                // polyline plEntity (light weight)
                Polyline entityAsPl = entity as Polyline;
                if (entityAsPl != null)
                {

                    // An open polyline has one segment fewer than its vertices, while a closed one
                    // has an extra closing segment back to the start. Four vertices therefore give
                    // 3 segments when open and 4 when closed.
                    int numberOfVertices = entityAsPl.NumberOfVertices;
                    if (entityAsPl.Closed == false)
                        numberOfVertices--;


                    List<Point3d> pts = new List<Point3d>();
                    // These entities are always sequential line and arc
                    for (int i = 0; i < numberOfVertices; i++)
                    {
                        // Each line adds both ends, so every shared vertex appears twice in the
                        // list until Distinct removes the copy.
                        if (entityAsPl.GetSegmentType(i) == SegmentType.Line)
                        {
                            LineSegment3d lineSegment = entityAsPl.GetLineSegmentAt(i);
                            pts.Add(lineSegment.StartPoint);
                            pts.Add(lineSegment.EndPoint);
                        }
                        else if (entityAsPl.GetSegmentType(i) == SegmentType.Arc)
                        {
                            CircularArc3d arcSegment = entityAsPl.GetArcSegmentAt(i);
                            // Skips an arc whose start and end convert to the same 2D point, so no
                            // points come from that segment.
                            if (Helper.ToPoint2d_Em(arcSegment.StartPoint) == Helper.ToPoint2d_Em(arcSegment.EndPoint))// this may happen
                                continue;


                            // middle points (divide with same gap)
                            // e.g. pt x gap = arc x span, 0.5m                            

                            Vector2d normalStartToCenter = Helper.ToPoint2d_Em( arcSegment.StartPoint) - Helper.ToPoint2d_Em( arcSegment.Center);

                            normalStartToCenter = normalStartToCenter.GetNormal();

                            // The sweep direction comes from the 2D form of the same segment
                            // index.
                            bool isClockWise = entityAsPl.GetArcSegment2dAt(i).IsClockWise;


                            // start+(gap)*normalStartToCenter
                            // start+(gap)*2*normalStartToCenter
                            double gap = 0.5;
                            double radius = arcSegment.Radius;
                            // This is the angle between samples, in radians, so that the chord
                            // between samples is the gap: chord² = 2r²(1 - cos θ). Radius 10 gives
                            // acos(1 - 0.25/200) = acos(0.99875), about 0.05 rad. The Max keeps
                            // the acos argument at -1 or above when the radius is small, giving a
                            // step of pi.
                            double betweenDeg = Math.Acos(Math.Max(-1, 1 -gap * gap / (2 * radius * radius)));
                            // Angles of the center-to-start and center-to-end directions measured
                            // from the X axis. Their difference is the counterclockwise sweep.
                            double startDeg = normalStartToCenter.Angle;
                            double endDeg = (Helper.ToPoint2d_Em(arcSegment.EndPoint) - Helper.ToPoint2d_Em(arcSegment.Center)).Angle;

                            // startDeg~endDeg
                            double degSpan = endDeg - startDeg;
                            // Wraps a negative difference into a positive sweep by adding a full
                            // turn. A clockwise arc instead sweeps the rest of the turn: with
                            // start at 0 and end at a quarter turn, the counterclockwise sweep is
                            // a quarter turn and the clockwise sweep is three quarters.
                            if (degSpan < 0)
                                degSpan += Helper.DegreeToRad(360);
                            if (isClockWise)
                                degSpan = Helper.DegreeToRad(360) - degSpan;


                            // Samples are placed at count times the step for as long as that angle
                            // stays within the sweep. A sweep of 0.12 with a step of 0.05 gives
                            // counts 0, 1 and 2, then stops at 3 because 0.15 exceeds 0.12.
                            for (int count = 0; true; count++)
                            {
                                // Samples start at the arc start point. The arc end point is added
                                // after the loop; if a sample already hit it, Distinct removes the
                                // copy.
                                if (degSpan < count * betweenDeg) // non-included end point
                                    break;
                                
                                // Every sample takes the arc start point's Z, so the arc's sampled
                                // points share one elevation.
                                Point2d newPt = Helper.ToPoint2d_Em( arcSegment.Center) + normalStartToCenter * radius;
                                pts.Add(new Point3d(newPt.X,newPt.Y, arcSegment.StartPoint.Z));

                                // Rotates by the step in the arc's own sense: negative for
                                // clockwise arcs and positive otherwise.
                                if (isClockWise)
                                    normalStartToCenter = normalStartToCenter.RotateBy(-1* betweenDeg);
                                else
                                    normalStartToCenter = normalStartToCenter.RotateBy(betweenDeg);

                            }
                            // The exact end point is appended with its own coordinates, and it
                            // becomes the next segment's start.
                            pts.Add(arcSegment.EndPoint);





                        }
                        else
                        {
                        }
                    }

                    // An empty list is returned as is, with isClosed still false, before First and
                    // Last are used. This happens when there are no segments or every arc was
                    // skipped.
                    if (pts.Count == 0)
                        return pts;

                    // Is closed
                    // 是否有重複的開始和結束點, 如果有  (除非是closed polyline 不需要在開頭重複一次)
                    // IsClosed : Polyline.Closed
                    if (entityAsPl.Closed == true)
                    {
                        // For a closed polyline the closing segment ends at the first vertex, so
                        // the list ends where it began until Distinct drops that copy.
                        isClosed = true;
                    }
                    else if (pts.First() == pts.Last())
                    {
                        isClosed = true;
                    }


    

                    // removee repeat point and ignore repeat start and end point
                    return pts.Distinct().ToList();


                }


            }


            return null;
        }

        /// <summary>
        /// Null means the entity was not a lightweight Polyline. An empty list means it had no
        /// usable segments.
        /// </summary>
        public static List<Point2d> ReadPolylinePoints2d(ObjectId objectId)
        {


            var pts = ReadPolyline(objectId);


            if (pts == null)
                return null;

            var res = pts.Select(p => Helper.ToPoint2d_Em(p)).ToList();


            return res;

        }
        #endregion


        #region polyline2d

        /// <summary>
        /// Convenience overload that calls the two-argument reader and discards its closed flag.
        /// </summary>
        public static List<Point3d> ReadPolyline2d(ObjectId objectId)
        {


            bool polylineIsClosed;
            return ReadPolyline2d(objectId, out polylineIsClosed);
        }

        public static List<Point3d> ReadPolyline2d(ObjectId objectId, out bool isClosed)
        {
            isClosed = false;

            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                Entity entity = tr.GetObject(objectId, OpenMode.ForRead) as Entity;


                // 2dPolyline polyline  // light weight polyline // usually        
                Polyline2d entityAsPl2d = entity as Polyline2d;
                if (entityAsPl2d != null)
                {


                    // A simple 2D polyline is read from its vertex objects, and the segment shapes
                    // between vertices are not sampled.
                    if (entityAsPl2d.PolyType == Poly2dType.SimplePoly) // not curve
                    {
                        List<Point3d> pts = new List<Point3d>();
                        foreach (ObjectId id in entityAsPl2d)
                        {
                            // Each vertex id is cast to Vertex2d and only its Position is kept.
                            Vertex2d pl2dVertex = (Vertex2d)id.GetObject(OpenMode.ForRead);
                            pts.Add(pl2dVertex.Position);
                        }

                        // Is closed
                        // 是否有重複的開始和結束點, 如果有  (除非是closed polyline 不需要在開頭重複一次)
                        // IsClosed : Polyline2d.Closed
                        if (entityAsPl2d.Closed == true)
                        {
                            isClosed = true;
                        }
                        else if (pts.First() == pts.Last())
                        {
                            isClosed = true;
                        }


                        // removee repeat point and ignore repeat start and end point
                        return pts.Distinct().ToList();
                    }
                    else // quadric B-spline or cubic
                    {
                        // 現場不會用到
                        // 此時開始點和結束點是不重複的
                        // https://adndevblog.typepad.com/autocad/2012/06/use-arcs-in-2dpolylines-for-flood-control-system.html


                        // tplef : 20
                        // tprig : 40
                        // 0.5 -> tprig 40 (Perimeter 160)
                        // 0.8 -> tprig 38.64 (Perimeter 154.56)


                        // 每隔v距離取一個x,y

                        double perimeter = 0.5;// 0.5, 160m:  17.894s , 62/100, (20:19,40:21)
                                               //0.8, 154:26.94s, 40s
                        double startDist = 0;
                        // Fitted and spline 2D polylines are sampled by length exactly as in the
                        // Polyline3d reader: every 0.5 units, with the last step clamped to
                        // Length.
                        List<Point3d> pts15 = new List<Point3d>();
                        while (true)
                        {
                            pts15.Add(entityAsPl2d.GetPointAtDist(startDist));

                            if (startDist == entityAsPl2d.Length)
                                break;

                            if (startDist + perimeter > entityAsPl2d.Length)
                                startDist = entityAsPl2d.Length;
                            else
                                startDist += perimeter;

                        }

                        // Is closed
                        // 是否有重複的開始和結束點, 如果有  (除非是closed polyline 不需要在開頭重複一次)
                        // IsClosed : Polyline2d.Closed
                        if (entityAsPl2d.Closed == true)
                        {
                            // Same closedness rule as the simple branch, applied before Distinct.
                            isClosed = true;
                        }
                        else if (pts15.First() == pts15.Last())
                        {
                            isClosed = true;
                        }


                        // removee repeat point and ignore repeat start and end point
                        return pts15.Distinct().ToList();
                    }
                }
                else
                {

                }

            }


            return null;
        }

        /// <summary>
        /// A null from ReadPolyline2d passes straight through to the caller.
        /// </summary>
        public static List<Point2d> ReadPolyline2dPoints2d(ObjectId objectId)
        {


            var pts = ReadPolyline2d(objectId);


            if (pts == null)
                return null;

            var res = pts.Select(p => Helper.ToPoint2d_Em(p)).ToList();


            return res;

        }
        #endregion




        /// <summary>
        /// Reports true only for the three polyline kinds the readers handle. Meshes, other
        /// entities and a non-Entity object all fall to default and give false.
        /// </summary>
        public static bool IsAnyPolyline(ObjectId objectId)
        {
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
            {
                Entity entity = tr.GetObject(objectId, OpenMode.ForRead) as Entity;
                bool r = false;

                // polymesh skip
                switch (entity)
                {
                    case Polyline entityAsPl:
                    case Polyline2d entityAsPl2d:
                    case Polyline3d entityAsPl3d:
                        r = true;
                        break;
                    default:
                        break;
                }
                return r;
            }
           

           
        }

        public static List<Point3d> ReadAnyPolyline(ObjectId objectId)
        {


            bool polylineIsClosed;
            return ReadAnyPolyline(objectId, out polylineIsClosed);
        }

        /// <summary>
        /// Tries the lightweight, then the 3D, then the 2D reader, and each opens its own
        /// transaction. Every reader returns null for a type that is not its own, so at most one
        /// matches. Each attempt overwrites isClosed, so the flag is reset to false when none
        /// match.
        /// </summary>
        public static List<Point3d> ReadAnyPolyline(ObjectId objectId, out bool isClosed)
        {

            var pts3 = ReadPolyline(objectId, out isClosed);
            if (pts3 != null)
                return pts3;

            var pts3_incurved = ReadPolyline3d(objectId, out isClosed);
            if (pts3_incurved != null)
                return pts3_incurved;

            var pts2 = ReadPolyline2d(objectId, out isClosed);
            if (pts2 != null)
                return pts2;

            isClosed = false;
            return null;
        }

        /// <summary>
        /// Uses whichever reader matched, and gives null when the entity is none of the three
        /// polyline types.
        /// </summary>
        public static List<Point2d> ReadAnyPolylinePoints2d(ObjectId objectId)
        {


            var pts = ReadAnyPolyline(objectId);


            if (pts == null)
                return null;

            var res = pts.Select(p => Helper.ToPoint2d_Em(p)).ToList();


            return res;

        }




    }






}
