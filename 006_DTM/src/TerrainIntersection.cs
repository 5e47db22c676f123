/*
 * Finds where two terrain meshes cross and draws each crossing as a red polyline on a layer named
 * after both meshes. CreateIntersection first drops triangles whose three corners also form a
 * triangle of the other mesh. It then tests every remaining pair, skipping pairs with parallel
 * planes, pairs that share an edge while lying on each other's surface, and pairs whose plan-view
 * footprints do not overlap. The remaining pairs go to a Möller triangle-triangle test that yields
 * a segment, and the segments are chained end to end into polylines. Progress is printed in tenths
 * through instance counters that each call resets, while other helpers project points onto a mesh
 * through its grid to sort vertices above or below it and build split meshes from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Teigha.Geometry;
using Teigha.Colors;

namespace DTM;

public class TerrainIntersection
{
    /// <summary>
    /// Product of both triangle counts, taken before any triangles are removed; it is the
    /// denominator for the progress percentage.
    /// </summary>
    private int _totalNumberOfChecks;

    /// <summary>
    /// Pair checks counted so far in the current call, advanced only by UpdateLoading.
    /// </summary>
    private int _currentCounter;

    /// <summary>
    /// Last tenth of progress already printed (0 to 10), so each 10% message appears once.
    /// </summary>
    private int _currentStep;

    public void CreateIntersection(DtmObject firstDtm, DtmObject secondDtm)
    {
        _totalNumberOfChecks = firstDtm.Triangles.Count * secondDtm.Triangles.Count;
        _currentCounter = 0;
        _currentStep = 0;

        // Copies the dictionaries into lists so entries can be removed by position without
        // touching the DTM objects' own dictionaries.
        List<KeyValuePair<int, TriangleDtm>> triList1 = firstDtm.Triangles.ToList();
        List<KeyValuePair<int, TriangleDtm>> triList2 = secondDtm.Triangles.ToList();

        List<int> removedIndexes1 = new List<int>();
        List<int> removedIndexes2 = new List<int>();

        // Records pairs whose three corners all coincide. Because of the break, each i records
        // only its first matching j.
        for (int i = 0; i < triList1.Count; i++)
        {
            for (int j = 0; j < triList2.Count; j++)
            {
                if (NumOfSharedPointsBetweenTriangles(triList1[i].Value, triList2[j].Value) == 3)
                {
                    removedIndexes1.Add(i);
                    removedIndexes2.Add(j);
                    break;
                }
            }
        }
        // Distinct drops a j recorded for several i. Descending order keeps pending indexes valid:
        // removing 7 then 3 leaves 3 on the same entry, while removing 3 first would shift old 7
        // to 6.
        removedIndexes1 = removedIndexes1.Distinct().OrderByDescending(e => e).ToList();
        removedIndexes2 = removedIndexes2.Distinct().OrderByDescending(e => e).ToList();
        foreach (var ind in removedIndexes1)
        {
            triList1.RemoveAt(ind);
        }
        foreach (var ind in removedIndexes2)
        {
            triList2.RemoveAt(ind);
        }

        // One test object is created here and reused for every pair.
        var tri_tri = new MollerTriToTriIntersection();

        // The layer name is rebuilt from the same parts in the drawing call at the end, so both
        // strings must stay identical.
        Helper.CreateAndAssignALayer("123_Gelände_Schnittlinien_" + "(" + firstDtm.Name + "_" + secondDtm.Name + ")",
            Color.FromRgb(255, 0, 0));

        List<LineInfo3D> intersectionLineList = new List<LineInfo3D>();

        // Working copy for the chaining step; segments are removed from it as they are attached to
        // polylines.
        List<LineInfo3D> orderedIntersectionLineList = new List<LineInfo3D>();

        foreach (var tri1 in triList1)
        {
            foreach (var tri2 in triList2)
            {
                // Counted before the filters, so skipped pairs also advance the progress.
                UpdateLoading();
                // Edge neighbours where each triangle's interior sample point lies at the other
                // mesh's height are skipped, so their shared edge is not reported as a crossing.
                if (NumOfSharedPointsBetweenTriangles(tri1.Value, tri2.Value) == 2)
                {
                    if (IsTriangleSameLevelAsDtm(tri1.Value, secondDtm) && IsTriangleSameLevelAsDtm(tri2.Value, firstDtm))
                    {
                        continue;
                    }
                }

                // Parallel or opposite normals mean parallel planes; such pairs, including
                // coplanar ones, are skipped before the costlier test.
                if (AreTrianglesNormalSame(tri1.Value, tri2.Value))
                {
                    continue;
                }
                
                // If two triangles meet in 3D, their XY projections overlap too, so no overlap in
                // plan rules the pair out.
                if (!Helper.DoesTrianglesIntersect2d(Helper.ToPoint2d_Em(tri1.Value.Point0), Helper.ToPoint2d_Em(tri1.Value.Point1), Helper.ToPoint2d_Em(tri1.Value.Point2), Helper.ToPoint2d_Em(tri2.Value.Point0), Helper.ToPoint2d_Em(tri2.Value.Point1), Helper.ToPoint2d_Em(tri2.Value.Point2)))
                {
                    continue;
                }

                // The Möller routine takes each corner as a double[3] of X, Y, Z.
                double[] point10 = new double[3] { tri1.Value.Point0.X, tri1.Value.Point0.Y, tri1.Value.Point0.Z };
                double[] point11 = new double[3] { tri1.Value.Point1.X, tri1.Value.Point1.Y, tri1.Value.Point1.Z };
                double[] point12 = new double[3] { tri1.Value.Point2.X, tri1.Value.Point2.Y, tri1.Value.Point2.Z };
                double[] point20 = new double[3] { tri2.Value.Point0.X, tri2.Value.Point0.Y, tri2.Value.Point0.Z };
                double[] point21 = new double[3] { tri2.Value.Point1.X, tri2.Value.Point1.Y, tri2.Value.Point1.Z };
                double[] point22 = new double[3] { tri2.Value.Point2.X, tri2.Value.Point2.Y, tri2.Value.Point2.Z };

                int coplanar = 0;
                double[] isectpt1 = new double[3];
                double[] isectpt2 = new double[3];
                bool flag = false;

                // Below, only flag decides whether isectpt1 and isectpt2 hold a segment.
                var num = tri_tri.tri_tri_intersect_with_isectline(point10, point11, point12, point20, point21, point22, ref coplanar, isectpt1, isectpt2, ref flag);
                if (flag)
                {
                    // Identical endpoints, and endpoints closer than 1e-7, are both dropped, so
                    // touches at a single point add no zero-length segments.
                    if (isectpt1[0] == isectpt2[0] && isectpt1[1] == isectpt2[1] && isectpt1[2] == isectpt2[2])
                    {
                        continue;
                    }
                    if (Helper.DistanceBetween3dPoints(new Point3d(isectpt1[0], isectpt1[1], isectpt1[2]),
                            new Point3d(isectpt2[0], isectpt2[1], isectpt2[2])) < 0.0000001)
                    {
                        continue;
                    }
                    intersectionLineList.Add(new LineInfo3D(new Point3d(isectpt1[0], isectpt1[1], isectpt1[2]),
                        new Point3d(isectpt2[0], isectpt2[1], isectpt2[2])));
                    orderedIntersectionLineList.Add(new LineInfo3D(new Point3d(isectpt1[0], isectpt1[1], isectpt1[2]),
                        new Point3d(isectpt2[0], isectpt2[1], isectpt2[2])));
                }
            }
        }
        
        // With no segments nothing is drawn, but the layer created above stays.
        if (orderedIntersectionLineList.Count == 0)
        {
            return;
        }
        
        // Greedy chaining starts a polyline from the first segment, then attaches any segment
        // whose endpoint equals the polyline's first or last point. When none fits, a new polyline
        // starts from the next segment. Example: [(0,0),(1,0)] plus segment (2,0)-(1,0) matches
        // the last point, so (2,0) is appended.
        List<List<Point3d>> polylineList = new List<List<Point3d>>();
        int currentPolylineIndex = 0;

        polylineList.Add(new List<Point3d>());
        LineInfo3D firstLine = orderedIntersectionLineList.First();
        orderedIntersectionLineList.RemoveAt(0);
        polylineList[0].Add(firstLine.StartPoint);
        polylineList[0].Add(firstLine.EndPoint);
        while (true)
        {
            if (orderedIntersectionLineList.Count == 0)
            {
                break;
            }

            // Only the first fitting segment is taken per pass, and it is removed after the loop
            // so the loop index stays valid.
            bool isChanged = false;
            int removeIndex = 0;
            for (int i = 0; i < orderedIntersectionLineList.Count; i++)
            {
                bool isOnEnd;
                Point3d tempPoint;
                if (DoesLinesConnect(polylineList[currentPolylineIndex], orderedIntersectionLineList[i], out tempPoint, out isOnEnd))
                {
                    isChanged = true;
                    removeIndex = i;
                    // isOnEnd false means the match was at the front, so the new point goes to
                    // index 0 and the point order stays continuous along the chain.
                    if (isOnEnd)
                    {
                        polylineList[currentPolylineIndex].Add(tempPoint);
                        
                    }
                    else
                    {
                        polylineList[currentPolylineIndex].Insert(0, tempPoint);
                    }
                    break;
                }
            }

            if (isChanged)
            {
                orderedIntersectionLineList.RemoveAt(removeIndex);
            }
            else
            {
                // The current polyline cannot grow any further. Each pass removes exactly one
                // segment, so the loop always ends.
                LineInfo3D tempLine = orderedIntersectionLineList.First();
                orderedIntersectionLineList.RemoveAt(0);
                currentPolylineIndex++;
                polylineList.Add(new List<Point3d>());
                polylineList[currentPolylineIndex].Add(tempLine.StartPoint);
                polylineList[currentPolylineIndex].Add(tempLine.EndPoint);
            }
        }

        foreach (var polyline in polylineList)
        {
            Helper.DrawPolyline(polyline, "123_Gelände_Schnittlinien_" + "(" + firstDtm.Name + "_" + secondDtm.Name + ")",
                Color.FromRgb(255, 0, 0));
        }
    }

    /// <summary>
    /// Prints a message when progress enters a new tenth; with 200 checks, the 20th call gives
    /// (int)(20/200*10) = 1 &gt; 0 and prints "Loading: 10%". It advances at most one step per
    /// call.
    /// </summary>
    private void UpdateLoading()
    {
        _currentCounter++;

        double num1 = _currentCounter;
        double num2 = _totalNumberOfChecks;
        int num3 = (int)(num1 / num2 * 10.0);

        if (num3 <= _currentStep)
          return;
        ++_currentStep;
        Helper.editor.WriteMessage("\nLoading: " + _currentStep.ToString() + "0%");
    }

    /// <summary>
    /// Samples the midpoint of Point0 and the midpoint of Point1–Point2, looks up its grid cell and
    /// takes the first triangle containing it in plan. True only when the heights differ by less
    /// than 1e-7; an out-of-range cell throws and is caught as false, and no containing triangle
    /// also gives false.
    /// </summary>
    private bool IsTriangleSameLevelAsDtm(TriangleDtm triangleDtm, DtmObject dtmObject)
    {
        var midPoint =
            Helper.GetLineMidPoint3d(triangleDtm.Point0, Helper.GetLineMidPoint3d(triangleDtm.Point1, triangleDtm.Point2));
        try
        {
            var triangleIndexes = dtmObject.TriangleGrid[
                (int)((midPoint.X - dtmObject.xMin) / dtmObject.GridCellSize),
                (int)((midPoint.Y - dtmObject.yMin) / dtmObject.GridCellSize)];
            foreach (int index in triangleIndexes)
            {
                var tri = dtmObject.Triangles[index];
                if (Helper.PointInTriangle(Helper.ToPoint2d_Em(midPoint), Helper.ToPoint2d_Em(tri.Point0),
                        Helper.ToPoint2d_Em(tri.Point1), Helper.ToPoint2d_Em(tri.Point2)))
                {
                    var projectPoint = ProjectPointToTriangle(tri, midPoint);
                    if (Math.Abs(midPoint.Z - projectPoint.Z) < 0.0000001)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Counts corners of triangle1 that equal any corner of triangle2 under Point3d equality,
    /// giving 0 to 3.
    /// </summary>
    private int NumOfSharedPointsBetweenTriangles(TriangleDtm triangle1, TriangleDtm triangle2)
    {
        var func = (Point3d point, TriangleDtm triangle) =>
        {
            if (point == triangle.Point0)
            {
                return true;
            }
            else if (point == triangle.Point1)
            {
                return true;
            }
            else if (point == triangle.Point2)
            {
                return true;
            }
            return false;
        };

        int result = 0;
        if (func(triangle1.Point0, triangle2))
        {
            result++;
        }
        if (func(triangle1.Point1, triangle2))
        {
            result++;
        }
        if (func(triangle1.Point2, triangle2))
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// Normalises both plane normals and returns true when they match, or match after negating the
    /// second, within 1e-8, which means the planes are parallel.
    /// </summary>
    private bool AreTrianglesNormalSame(TriangleDtm triangle1, TriangleDtm triangle2)
    {
        Vector3d vector1t1 = triangle1.Point1 - triangle1.Point0;
        Vector3d vector2t1 = triangle1.Point2 - triangle1.Point0;
        Vector3d vectorTri1 = vector1t1.CrossProduct(vector2t1);
        vectorTri1 = vectorTri1.GetNormal();

        Vector3d vector1t2 = triangle2.Point1 - triangle2.Point0;
        Vector3d vector2t2 = triangle2.Point2 - triangle2.Point0;
        Vector3d vectorTri2 = vector1t2.CrossProduct(vector2t2);
        vectorTri2 = vectorTri2.GetNormal();

        var threshold = 0.00000001;
        var position = new Point3d(0, 0, 0);
        if (Helper.DistanceBetween3dPoints(position + vectorTri1, position + vectorTri2) < threshold)
        {
            return true;
        }

        vectorTri2 = vectorTri2.Negate();
        vectorTri2 = vectorTri2.GetNormal();
        if (Helper.DistanceBetween3dPoints(position + vectorTri1, position + vectorTri2) < threshold)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the polyline's front before its back and returns the line's other endpoint, with
    /// onEnd saying which side it belongs on. If both ends match, as when a chain closes into a
    /// loop, the front wins.
    /// </summary>
    private bool DoesLinesConnect(List<Point3d> polyline, LineInfo3D line, out Point3d newPoint, out bool onEnd)
    {
        if (polyline.Count == 0)
        {
            newPoint = new Point3d();
            onEnd = false;
            return false;
        }

        if (polyline.First() == line.StartPoint)
        {
            newPoint = line.EndPoint;
            onEnd = false;
            return true;
        }
        if (polyline.First() == line.EndPoint)
        {
            newPoint = line.StartPoint;
            onEnd = false;
            return true;
        }
        if (polyline.Last() == line.StartPoint)
        {
            newPoint = line.EndPoint;
            onEnd = true;
            return true;
        }
        if (polyline.Last() == line.EndPoint)
        {
            newPoint = line.StartPoint;
            onEnd = true;
            return true;
        }

        newPoint = new Point3d();
        onEnd = false;
        return false;
    }

    /// <summary>
    /// Sorts firstDtm's vertices as above or below secondDtm, then draws every polyline on both the
    /// "Intersection-Up" and "Intersection-Down" layers with the matching points. A vertex at
    /// exactly the surface height counts as below.
    /// </summary>
    private void SeparateLayersUpAndDown(DtmObject firstDtm, DtmObject secondDtm, List<List<Point3d>> polylineList)
    {
        List<Point3d> belowPoints = new List<Point3d>();
        List<Point3d> abovePoints = new List<Point3d>();
        foreach (var point in firstDtm.Vertices)
        {
            if (IsPointUp(secondDtm, point.Value))
            {
                abovePoints.Add(point.Value);
            }
            else
            {
                belowPoints.Add(point.Value);
            }
        }

        foreach (var polyline in polylineList)
        {
            Helper.DrawPolyline(polyline, "Intersection-Up", Color.FromRgb(100, 0, 0));
        }

        foreach (var point in abovePoints)
        {
            Helper.DrawPoint(point, "Intersection-Up", Color.FromRgb(100, 0, 0));
        }

        foreach (var polyline in polylineList)
        {
            Helper.DrawPolyline(polyline, "Intersection-Down", Color.FromRgb(100, 100, 0));
        }

        foreach (var point in belowPoints)
        {
            Helper.DrawPoint(point, "Intersection-Down", Color.FromRgb(100, 100, 0));
        }
    }

    /// <summary>
    /// Triangulates two new DTMs from the above and below vertex sets, using the intersection
    /// segments as breaklines in both, and registers them. They share one suffix, chosen by
    /// checking only names of the dtm-up form.
    /// </summary>
    private void CreateDtmsUpAndDown(DtmObject firstDtm, DtmObject secondDtm, List<LineInfo3D> intersectionLineList)
    {

        List<Point3d> belowPoints = new List<Point3d>();
        List<Point3d> abovePoints = new List<Point3d>();
        foreach (var point in firstDtm.Vertices)
        {
            if (IsPointUp(secondDtm, point.Value))
            {
                abovePoints.Add(point.Value);
            }
            else
            {
                belowPoints.Add(point.Value);
            }
        }

        var freeDtmNameIndex = GetFreeNameIndex("dtm-up");
        
        var upDtm = new DtmObject();
        upDtm.Name = "dtm-up" + freeDtmNameIndex;
        upDtm.SelectedPointsList = abovePoints;
        upDtm.SelectedBreaklinesList = intersectionLineList;
        upDtm.DelaunayTriangulation();
        DtmManager.Instance.AddDtm(upDtm);
        
        var downDtm = new DtmObject();
        downDtm.Name = "dtm-down" + freeDtmNameIndex;
        downDtm.SelectedPointsList = belowPoints;
        downDtm.SelectedBreaklinesList = intersectionLineList;
        downDtm.DelaunayTriangulation();
        DtmManager.Instance.AddDtm(downDtm);
    }

    /// <summary>
    /// Returns "" if the base name is free, otherwise the smallest n ≥ 1 with base+n free. Example:
    /// with "dtm-up" and "dtm-up1" present it returns "2". The DTM list is read once, before the
    /// loop.
    /// </summary>
    private string GetFreeNameIndex(string upDtmName)
    {
        var index = 0;
        var dtmListInfo = DtmManager.Instance.GetDtmListInfo();
        while (true)
        {
            var isSameName = false;
            foreach (var dtmInfo in dtmListInfo)
            {
                if (index == 0)
                {
                    if (dtmInfo.Name == upDtmName)
                    {
                        isSameName = true;
                        break;
                    }
                }
                else
                {
                    if (dtmInfo.Name == upDtmName + index)
                    {
                        isSameName = true;
                        break;
                    }
                }
            }

            if (isSameName)
            {
                index++;
            }
            else
            {
                if (index == 0)
                {
                    return "";
                }
                return $"{index}";
            }
        }
    }
    
    /// <summary>
    /// Finds the first triangle in the point's grid cell that contains it in plan and compares
    /// heights strictly, so equal height counts as below. If the cell lookup throws or no triangle
    /// contains the point, it falls back to the vertex nearest in 3D and compares against that
    /// vertex's Z.
    /// </summary>
    private bool IsPointUp(DtmObject dtmObject, Point3d point)
    {
        try
        {
            var triangleIndexes = dtmObject.TriangleGrid[
                (int)((point.X - dtmObject.xMin) / dtmObject.GridCellSize),
                (int)((point.Y - dtmObject.yMin) / dtmObject.GridCellSize)];
            foreach (int index in triangleIndexes)
            {
                var tri = dtmObject.Triangles[index];
                if (Helper.PointInTriangle(Helper.ToPoint2d_Em(point), Helper.ToPoint2d_Em(tri.Point0),
                        Helper.ToPoint2d_Em(tri.Point1), Helper.ToPoint2d_Em(tri.Point2)))
                {
                    var projectPoint = ProjectPointToTriangle(tri, point);
                    if (point.Z > projectPoint.Z)
                    {
                        return true;
                    }

                    return false;
                }
            }
        }
        catch (Exception e)
        {

        }

        var closestPoint = dtmObject.Vertices.First().Value;
        var smallestDist = Helper.DistanceBetween3dPoints(closestPoint, point);
        foreach (var vertice in dtmObject.Vertices)
        {
            if (Helper.DistanceBetween3dPoints(vertice.Value, point) < smallestDist)
            {
                smallestDist = Helper.DistanceBetween3dPoints(vertice.Value, point);
                closestPoint = vertice.Value;
            }
        }
        if (point.Z > closestPoint.Z)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Solves the plane equation a(x−x0)+b(y−y0)+c(z−z0)=0 for z, with (a,b,c) the cross product of
    /// two edge vectors; the normal's sign cancels out. For a flat triangle at z=2, a=b=0 and z=2.
    /// A triangle vertical in plan has c=0, and the double division gives infinity or NaN.
    /// </summary>
    private Point3d ProjectPointToTriangle(TriangleDtm triangle, Point3d point)
    {
        var line01 = new LineInfo3D(triangle.Point1, triangle.Point0);
        var line02 = new LineInfo3D(triangle.Point2, triangle.Point0);

        Vector3d vector01 = line01.GetVector3d();
        Vector3d vector02 = line02.GetVector3d();

        Vector3d crossVector = vector01.CrossProduct(vector02);

        var a = crossVector.X;
        var b = crossVector.Y;
        var c = crossVector.Z;

        var x0 = triangle.Point0.X;
        var y0 = triangle.Point0.Y;
        var z0 = triangle.Point0.Z;

        var x = point.X;
        var y = point.Y;

        var z = z0 - (a * (x - x0) + b * (y - y0)) / c;

        return new Point3d(point.X, point.Y, z);
    }

    /// <summary>
    /// Runs the Möller routine on a triangle lying in z=0 and one spanning z from −5 to 5 over it;
    /// the result is not inspected.
    /// </summary>
    private void TestIntersection()
    {
        var tri_tri = new MollerTriToTriIntersection();

        double[] point10 = new double[3] { 0, 0, 0 };
        double[] point11 = new double[3] { 5, 5, 0 };
        double[] point12 = new double[3] { 5, 0, 0 };

        double[] point20 = new double[3] { 3, 2, -5 };
        double[] point21 = new double[3] { 2, 1, 5 };
        double[] point22 = new double[3] { 4, 3, 5 };

        int coplanar = 0;
        double[] isectpt1 = new double[3];
        double[] isectpt2 = new double[3];
        bool flag = false;

        var num = tri_tri.tri_tri_intersect_with_isectline(point10, point11, point12, point20, point21, point22, ref coplanar, isectpt1, isectpt2, ref flag);
    }
}
