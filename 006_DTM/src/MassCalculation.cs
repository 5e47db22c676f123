/*
 * Computes earthwork volumes and areas between two triangulated terrain models, or the areas of a
 * single model. It draws each classified region as a colored solid in model space, and writes an
 * optional text report and an on-drawing info panel. CreateIntersection drives the two-model path:
 * it sets _zMinGlobal as a common datum, takes the outer boundary of the second model, removes
 * triangles both models share exactly, and for each remaining first-model triangle compares prism
 * volumes above the datum against the second model's triangles that overlap it in plan. Crossings
 * between the surfaces split a triangle into pieces, and each piece is counted as fill, cut or
 * zero. Two-dimensional clipping runs in Clipper's integer space through a shifted, decimal-scaled
 * coordinate transform, and its results are snapped back onto exact source points so that later
 * equality tests hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;
using System.Text;
using Teigha.Colors;
using TriangleNet.Geometry;

namespace DTM {
    /// <summary>
    /// Per-run state lives in instance fields that each public entry point overwrites, so one
    /// instance should serve one calculation at a time. The three static fields are shared by every
    /// instance.
    /// </summary>
    public class MassCalculation {
        /// <summary>
        /// Destination of the text report; File.WriteAllText replaces any existing file at this
        /// path on each report.
        /// </summary>
        public static string FilePath;
        /// <summary>
        /// When false, only the drawing output and the info panel are produced; no file is written.
        /// </summary>
        public static bool ReportFile;
        /// <summary>
        /// Handed unchanged to CreateDTMAndTriangles when CreateIntersection finishes.
        /// </summary>
        public static global::DTM.DTM.CreateDTM.CreateDTMData DTMParams;

        /// <summary>
        /// Ordered outer loop of the second model's vertices in plan, set by CreateIntersection;
        /// FindTriangleElevationDifferences reads it, so it must be filled before that method runs.
        /// </summary>
        private List<Point3d> _dtm2Boundary;
        /// <summary>
        /// Point picked by the user; the info panel lays out its text, swatches and frames at fixed
        /// offsets from it.
        /// </summary>
        private Point2d _infoPosition;
        /// <summary>
        /// Model names used to build every layer name, so the output of different model pairs lands
        /// on separate layers.
        /// </summary>
        private string _dtmName1;
        private string _dtmName2;

        /// <summary>
        /// One shared instance of the triangle-triangle intersection routine, reused for every pair
        /// that IntersectTwoTriangles tests.
        /// </summary>
        private MollerTriToTriIntersection _intersectionAlgorithm = new MollerTriToTriIntersection();
        /// <summary>
        /// Datum for every prism volume: each triangle's volume is its plan area times its mean
        /// vertex height above this value. Comparing two models only makes sense when both use the
        /// same datum, which CalculateZMinGlobal supplies.
        /// </summary>
        private double _zMinGlobal = 0;
        /// <summary>
        /// When true, intermediate split polygons and triangle faces are drawn for visual
        /// inspection; the sub-triangle loop resets it to false after its first drawing.
        /// </summary>
        private bool TestOn = false;
        /// <summary>
        /// Every triangle passed to DrawSolidFromTriangle is recorded here, in drawing order, so
        /// the classified mesh can be rebuilt as a new model at the end of CreateIntersection.
        /// </summary>
        private List<TriangleDtm> solidTriangles = new List<TriangleDtm>();

        /// <summary>
        /// Single-model path: it sums the plan and true 3D areas of all triangles and draws each
        /// one as a solid. Any volume here is measured from whatever _zMinGlobal already holds: 0
        /// on a fresh instance, or the value left by PrepareMiddleHeightCalculation or an earlier
        /// CreateIntersection.
        /// </summary>
        public void CreateSignleDtmReports(DtmObject firstDtm) {
            _infoPosition = Utility.ObjectSelector.SelectPoint();
            _dtmName1 = firstDtm.Name;

            double surface2D = 0;
            double surface3D = 0;
            double volume = 0;
            // Triangles is enumerated as key/value pairs, so each triangle is reached through
            // .Value.
            foreach (var triangle in firstDtm.Triangles) {
                double triangleMidHeight, triangleSurface2D, triangleSurface3D, triangleVolume;
                CalculateTriangleMassReport(triangle.Value, out triangleMidHeight, out triangleSurface2D, out triangleSurface3D, out triangleVolume);
                surface2D += triangleSurface2D;
                surface3D += triangleSurface3D;
                volume += triangleVolume;
                DrawSolidFromTriangleSingleDtm(triangle.Value);
            }

            // The reports take only the area totals; the text report recomputes per-triangle
            // values itself.
            CreateSingleDtmReports(firstDtm, surface2D, surface3D);
        }

        /// <summary>
        /// Sets the shared datum from two models without running the intersection, so later
        /// per-triangle heights and volumes are measured from the lower of the two surfaces.
        /// </summary>
        public void PrepareMiddleHeightCalculation(DtmObject dtm1, DtmObject dtm2) {
            var triangles1 = dtm1.Triangles.ToList();
            var triangles2 = dtm2.Triangles.ToList();

            CalculateZMinGlobal(triangles1, triangles2);
        }

        /// <summary>
        /// Scans every vertex of both lists for the lowest Z. For example, minima of 102.4 in the
        /// first list and 99.8 in the second give 99.8, so no vertex of either model lies below the
        /// datum and all prism heights are non-negative.
        /// </summary>
        private void CalculateZMinGlobal(List<KeyValuePair<int, TriangleDtm>> triangleList1, List<KeyValuePair<int, TriangleDtm>> triangleList2) {
            // Seeds the minimum with the first vertex, so an empty first list throws here; an
            // empty second list is fine.
            _zMinGlobal = triangleList1.First().Value.Point0.Z;
            foreach (var tri in triangleList1) {
                if (tri.Value.Point0.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point0.Z;
                if (tri.Value.Point1.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point1.Z;
                if (tri.Value.Point2.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point2.Z;
            }
            foreach (var tri in triangleList2) {
                if (tri.Value.Point0.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point0.Z;
                if (tri.Value.Point1.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point1.Z;
                if (tri.Value.Point2.Z < _zMinGlobal)
                    _zMinGlobal = tri.Value.Point2.Z;
            }
        }

        /// <summary>
        /// Runs the full fill/cut comparison of the first model against the second and finishes by
        /// building a new model from the drawn triangles. Order matters: the datum and the boundary
        /// must be set before any triangle is classified, because every volume and every clipping
        /// step reads them.
        /// </summary>
        public void CreateIntersection(DtmObject firstDtm, DtmObject secondDtm) {

            // The same instance may run several comparisons; without clearing, triangles from an
            // earlier run would end up in the rebuilt model.
            solidTriangles.Clear();

            _infoPosition = Utility.ObjectSelector.SelectPoint();
            _dtmName1 = firstDtm.Name;
            _dtmName2 = secondDtm.Name;
            var triangles1 = firstDtm.Triangles.ToList();
            var triangles2 = secondDtm.Triangles.ToList();

            // Only the second model's outline is needed, because each first-model triangle is
            // clipped against it. This call throws "No boundary!" when no edge belongs to exactly
            // one triangle.
            _dtm2Boundary = GetTrianglesBoundaryNew(triangles2.Select(t => t.Value).ToList());

            // Both models must share one datum so that their prism volumes over the same footprint
            // can be subtracted.
            CalculateZMinGlobal(triangles1, triangles2);

            //find and extract similar triangles
            List<int> sameIndexes1 = new List<int>();
            List<int> sameIndexes2 = new List<int>();

            double sameSurface2DForCheck = 0;
            double sameSurface3DForCheck = 0;
            // Pairs of triangles with identical vertex sets have no height difference, so they are
            // counted as zero area straight away and removed before the expensive per-triangle
            // work. The nested scan costs n times m equality tests.
            for (int i = 0; i < triangles1.Count; i++) {
                for (int j = 0; j < triangles2.Count; j++) {
                    // Three matches means that every vertex of the first triangle equals some
                    // vertex of the second, whatever their order.
                    if (NumOfSharedPointsBetweenTriangles(triangles1[i].Value, triangles2[j].Value) == 3) {
                        sameIndexes1.Add(i);
                        sameIndexes2.Add(j);
                        double sharedSurface2D, sharedSurface3D;
                        CalculateTriangleMass(triangles1[i].Value, out sharedSurface2D, out sharedSurface3D);
                        sameSurface2DForCheck += sharedSurface2D;
                        sameSurface3DForCheck += sharedSurface3D;

                        // Passing zero cut and zero fill puts the shared triangle on the
                        // zero-difference layer and records it in solidTriangles.
                        DrawSolidFromTriangle(triangles1[i].Value, 0, 0);

                        // Each first-model triangle is matched at most once; the scan moves on to
                        // the next i.
                        break;
                    }
                }
            }

            // Distinct drops a second-model index that several first-model triangles matched, and
            // descending order lets RemoveAt run without shifting indices that are still pending.
            // Removing 2 and then 5 in ascending order would delete the element that was
            // originally at 6.
            sameIndexes1 = sameIndexes1.Distinct().OrderByDescending(e => e).ToList();
            sameIndexes2 = sameIndexes2.Distinct().OrderByDescending(e => e).ToList();

            foreach (var si in sameIndexes1) {
                triangles1.RemoveAt(si);
            }
            foreach (var si in sameIndexes2) {
                triangles2.RemoveAt(si);
            }

            double fillMassForCheck = 0;
            double cutMassForCheck = 0;
            double fillSurface2DForCheck = 0, fillSurface3DForCheck = 0, cutSurface2DForCheck = 0, cutSurface3DForCheck = 0;
            // Each remaining first-model triangle is processed on its own, and its fill, cut and
            // zero totals are added to the run totals.
            foreach (var t1 in triangles1) {
                //find all triangles that could be intersected, to optimize
                List<TriangleDtm> selectedSecondDtmTriangles = new List<TriangleDtm>();
                foreach (var t2 in triangles2) {
                    // Plan-overlap prefilter: only second-model triangles that intersect this
                    // triangle in 2D can affect its volume, which keeps the later clipping and 3D
                    // tests to a few candidates.
                    if (Helper.DoesTrianglesIntersect2d(t1.Value.Point0.ToPoint2d_Em(), t1.Value.Point1.ToPoint2d_Em(), t1.Value.Point2.ToPoint2d_Em(), t2.Value.Point0.ToPoint2d_Em(), t2.Value.Point1.ToPoint2d_Em(), t2.Value.Point2.ToPoint2d_Em()))
                        selectedSecondDtmTriangles.Add(t2.Value);
                }
                double fillMass, cutMass, fillSurface2D, fillSurface3D, cutSurface2D, cutSurface3D, sameSurface2D, sameSurface3D;

                // Fills all eight totals for this triangle and draws its classified pieces as a
                // side effect.
                FindTriangleElevationDifferences(t1.Value, selectedSecondDtmTriangles, out fillMass, out cutMass, out fillSurface2D, out fillSurface3D, out cutSurface2D, out cutSurface3D, out sameSurface2D, out sameSurface3D);
                fillMassForCheck += fillMass;
                cutMassForCheck += cutMass;
                fillSurface2DForCheck += fillSurface2D;
                fillSurface3DForCheck += fillSurface3D;
                cutSurface2DForCheck += cutSurface2D;
                cutSurface3DForCheck += cutSurface3D;
                sameSurface2DForCheck += sameSurface2D;
                sameSurface3DForCheck += sameSurface3D;
            }

            // Totals are echoed to the editor command line before the reports are drawn.
            Utility.Helper.editor.WriteMessage("\nAuftragsvolumen: " + fillMassForCheck.ToString());
            Utility.Helper.editor.WriteMessage("\nAbtragsvolumen: " + cutMassForCheck.ToString());

            var allTri1 = firstDtm.Triangles.Select(t => t.Value).ToList();
            var allTri2 = secondDtm.Triangles.Select(t => t.Value).ToList();

            // Total prism volume of each complete model above the shared datum, printed for
            // comparison with the fill and cut totals; the shared triangles removed above are
            // included again here.
            double checkVolume1 = CalculateTrianglesMass(allTri1);
            double checkVolume2 = CalculateTrianglesMass(allTri2);

            Utility.Helper.editor.WriteMessage("\n" + firstDtm.Name + " massen: " + checkVolume1.ToString());
            Utility.Helper.editor.WriteMessage("\n" + secondDtm.Name + " massen: " + checkVolume2.ToString());

            // The info panel and, if enabled, the text file receive the accumulated totals.
            CreateReports(firstDtm, secondDtm, fillMassForCheck, cutMassForCheck, fillSurface2DForCheck, fillSurface3DForCheck, cutSurface2DForCheck, cutSurface3DForCheck, sameSurface2DForCheck, sameSurface3DForCheck);
            // The recorded solids become a new model built from the first model's name together
            // with the second model and the shared creation parameters.
            global::DTM.DTM.CreateDTM.CreateFromTriangles.CreateDTMAndTriangles(solidTriangles, _dtmName1, secondDtm, DTMParams);
        }

        /// <summary>
        /// Counts how many vertices of triangle1 coincide with any vertex of triangle2, using
        /// Point3d equality; the result is 0 to 3.
        /// </summary>
        private int NumOfSharedPointsBetweenTriangles(TriangleDtm triangle1, TriangleDtm triangle2) {
            Func<Point3d, TriangleDtm, bool> pointIsInTriangle = (point, triangle) => {
                if (point == triangle.Point0)
                    return true;
                if (point == triangle.Point1)
                    return true;
                if (point == triangle.Point2)
                    return true;
                return false;
            };
            int num = 0;
            if (pointIsInTriangle(triangle1.Point0, triangle2))
                num++;
            if (pointIsInTriangle(triangle1.Point1, triangle2))
                num++;
            if (pointIsInTriangle(triangle1.Point2, triangle2))
                num++;

            return num;
        }

        /// <summary>
        /// Tests whether a segment can extend the polyline at either end. newPoint is the segment
        /// end that does not touch, and onEnd tells the caller to append it (true) or insert it at
        /// the front (false). The front is tested first, so a segment touching both ends is
        /// prepended, which closes a loop with its first point equal to its last.
        /// </summary>
        private bool DoesLinesConnect(List<Point3d> polyline, LineInfo3D line, out Point3d newPoint, out bool onEnd) {
            if (polyline.Count == 0) {
                newPoint = new Point3d();
                onEnd = false;
                return false;
            }
            if (polyline.First() == line.StartPoint) {
                newPoint = line.EndPoint;
                onEnd = false;
                return true;
            }
            if (polyline.First() == line.EndPoint) {
                newPoint = line.StartPoint;
                onEnd = false;
                return true;
            }
            if (polyline.Last() == line.StartPoint) {
                newPoint = line.EndPoint;
                onEnd = true;
                return true;
            }
            if (polyline.Last() == line.EndPoint) {
                newPoint = line.StartPoint;
                onEnd = true;
                return true;
            }
            newPoint = new Point3d();
            onEnd = false;
            return false;
        }

        /// <summary>
        /// Lifts a plan point onto the plane through the triangle. The normal (A, B, C) comes from
        /// the cross product of two edges, and the plane equation is solved for z. For the triangle
        /// (0,0,0), (1,0,1), (0,1,0) the normal is ±(-1, 0, 1), and the point (0.5, 0.3) gets z = 0
        /// - (-1·0.5)/1 = 0.5.
        /// </summary>
        private Point3d ProjectPointToTriangle(TriangleDtm triangle, Point3d point) {
            Vector3d u = new LineInfo3D(triangle.Point1, triangle.Point0).GetVector3d();
            Vector3d v = new LineInfo3D(triangle.Point2, triangle.Point0).GetVector3d();
            Vector3d normal = u.CrossProduct(v);

            double A = normal.X;
            double B = normal.Y;
            double C = normal.Z;
            double x1 = triangle.Point0.X;
            double y1 = triangle.Point0.Y;
            double z1 = triangle.Point0.Z;

            double x = point.X;
            double y = point.Y;
            // The sign of the normal cancels in the division. A vertical triangle gives C = 0, so
            // the division yields an infinite or NaN height.
            double z = z1 - (A * (x - x1) + B * (y - y1)) / C;

            return new Point3d(point.X, point.Y, z);
        }

        /// <summary>
        /// Classifies one first-model triangle. If it lies wholly within the second model's
        /// outline, or its overlap with that outline is empty, it is processed as a whole.
        /// Otherwise each overlap polygon is processed separately and the results are summed, so
        /// parts outside the second model add nothing.
        /// </summary>
        private void FindTriangleElevationDifferences(TriangleDtm triangle, List<TriangleDtm> secondDtmTriangleList, out double fillMass, out double cutMass, out double fillSurface2D, out double fillSurface3D, out double cutSurface2D, out double cutSurface3D, out double sameSurface2D, out double sameSurface3D) {
            // With no overlapping second-model triangle, all outputs are zero and nothing is
            // drawn, so the triangle also stays out of solidTriangles.
            if (secondDtmTriangleList.Count == 0) {
                fillMass = 0;
                cutMass = 0;
                fillSurface2D = 0;
                fillSurface3D = 0;
                cutSurface2D = 0;
                cutSurface3D = 0;
                sameSurface2D = 0;
                sameSurface3D = 0;
                return;
            }
            double mFillMass = 0;
            double mCutMass = 0;
            double mFillSurface2D = 0, mFillSurface3D = 0, mCutSurface2D = 0, mCutSurface3D = 0, mSameSurface2D = 0, mSameSurface3D = 0;

            List<List<Point3d>> clippedTrianglesTo2d = null;

            // The clipping is only run when the boundary test fails; a triangle fully inside keeps
            // clippedTrianglesTo2d as null.
            if (!IsTriangleInBoundary(triangle, _dtm2Boundary))
                clippedTrianglesTo2d = PolygonToTriangleIntersection(_dtm2Boundary, triangle);

            if (clippedTrianglesTo2d == null) {
                // triangle is fully inside or outside
                double fM, cM, fS2, fS3, cS2, cS3, sS2, sS3;
                // A null figure tells the next method to use the full triangle as the area being
                // split.
                FindTriangleElevationDifferencesForSingleFigure(triangle, secondDtmTriangleList, null, out fM, out cM, out fS2, out fS3, out cS2, out cS3, out sS2, out sS3);
                mFillMass += fM;
                mCutMass += cM;
                mFillSurface2D += fS2;
                mFillSurface3D += fS3;
                mCutSurface2D += cS2;
                mCutSurface3D += cS3;
                mSameSurface2D += sS2;
                mSameSurface3D += sS3;
            }
            else {
                // The clipped points come back with plan coordinates only. Projecting them onto
                // the triangle's plane gives them the first surface's heights, which the later
                // volume and crossing tests need.
                foreach (var polygon in clippedTrianglesTo2d) {
                    // triangle is intersecting
                    var triangleProjection = polygon.Select(p => ProjectPointToTriangle(triangle, p)).ToList();

                    double fM, cM, fS2, fS3, cS2, cS3, sS2, sS3;
                    FindTriangleElevationDifferencesForSingleFigure(triangle, secondDtmTriangleList, triangleProjection, out fM, out cM, out fS2, out fS3, out cS2, out cS3, out sS2, out sS3);

                    mFillMass += fM;
                    mCutMass += cM;
                    mFillSurface2D += fS2;
                    mFillSurface3D += fS3;
                    mCutSurface2D += cS2;
                    mCutSurface3D += cS3;
                    mSameSurface2D += sS2;
                    mSameSurface3D += sS3;
                }
            }

            // The out parameters are assigned only here, after both branches have accumulated into
            // local totals.
            fillMass = mFillMass;
            cutMass = mCutMass;
            fillSurface2D = mFillSurface2D;
            fillSurface3D = mFillSurface3D;
            cutSurface2D = mCutSurface2D;
            cutSurface3D = mCutSurface3D;
            sameSurface2D = mSameSurface2D;
            sameSurface3D = mSameSurface3D;
        }

        /// <summary>
        /// Splits one figure, either the whole triangle or a clipped polygon inside it, along the
        /// lines where the first surface crosses the second. Each resulting piece is then
        /// triangulated and classified. Intersection segments are collected, cleared of those lying
        /// on the figure's own edges, chained into polylines, broken at triangle vertices and
        /// filtered, and then used to cut the figure into pieces, some possibly with islands.
        /// </summary>
        private void FindTriangleElevationDifferencesForSingleFigure(TriangleDtm triangle, List<TriangleDtm> secondDtmTriangleList, List<Point3d>? clipedTrianglePolygon, out double fillMass, out double cutMass, out double fillSurface2D, out double fillSurface3D, out double cutSurface2D, out double cutSurface3D, out double sameSurface2D, out double sameSurface3D) {

            var intersectionLines = new List<LineInfo3D>();
            // IntersectTwoTriangles returns the 3D segment where the two triangle planes meet
            // inside both triangles, or null when they do not cross.
            foreach (var triangle2 in secondDtmTriangleList) {

                var intersectionLine = IntersectTwoTriangles(triangle, triangle2);

                if (intersectionLine != null) {
                    if (clipedTrianglePolygon != null) {
                        // A segment is kept for a clipped figure only when both of its ends lie
                        // inside the polygon or within 1e-8 of its border in plan. Crossings
                        // outside the clipped area would otherwise split pieces that are not being
                        // measured.
                        var convertedClipedTrianglePolygon = clipedTrianglePolygon.Select(p => p.ToPoint2d_Em()).ToList();
                        double tol = 1e-8;
                        if (Helper.IsPointInPolygon(convertedClipedTrianglePolygon, intersectionLine.StartPoint.ToPoint2d_Em()) || Helper.MinDistanceFromPointToPolygonBorder(convertedClipedTrianglePolygon, intersectionLine.StartPoint.ToPoint2d_Em()) < tol)
                            if (Helper.IsPointInPolygon(convertedClipedTrianglePolygon, intersectionLine.EndPoint.ToPoint2d_Em()) || Helper.MinDistanceFromPointToPolygonBorder(convertedClipedTrianglePolygon, intersectionLine.EndPoint.ToPoint2d_Em()) < tol)
                                intersectionLines.Add(intersectionLine);
                    }
                    else
                        intersectionLines.Add(intersectionLine);
                }
            }

            // The full triangle as a three-point ring, used for the overlap removal, for the
            // vertex breaks and for the inside test in the filter below.
            List<Point3d> trianglePolygon = new List<Point3d>();
            trianglePolygon.Add(triangle.Point0);
            trianglePolygon.Add(triangle.Point1);
            trianglePolygon.Add(triangle.Point2);

            // Segments lying along the figure's own edges would produce zero-width pieces, so they
            // are removed before chaining.
            RemoveOverlapingLines(trianglePolygon, intersectionLines, clipedTrianglePolygon);

            // Chaining removes items from intersectionLines, so that list is empty afterwards; the
            // result is null when nothing was left to chain.
            var sortedIntersections = SortIntersectionList(intersectionLines);

            // A chain that passes through a triangle vertex is cut there, so each part ends on the
            // figure's border and can split it.
            sortedIntersections = SplitIntersectionListOnTrianglePoints(sortedIntersections, trianglePolygon);

            //remove short lines + lines outside the triangle
            if (sortedIntersections != null && sortedIntersections.Count > 0) {
                // A polyline with a plan length under 1e-6 is dropped, and so is one with any
                // point outside the triangle by more than 1e-8. A single stray point is enough to
                // discard the whole polyline.
                sortedIntersections = sortedIntersections.Where(l => {
                    double sum = 0;
                    for (int i = 0; i < l.Count - 1; i++)
                        sum += l[i].ToPoint2d_Em().GetDistanceTo(l[i + 1].ToPoint2d_Em());
                    if (sum < 0.000001)
                        return false;

                    bool redundant = false;
                    foreach (var point in l) {
                        // This test still uses the full triangle in the clipped case, because
                        // trianglePolygon is only replaced by the clipped polygon further down.
                        if (!trianglePolygon.Select(p => p.ToPoint2d_Em()).ToList().IsPointInPolygon(point.ToPoint2d_Em())) {
                            if (trianglePolygon.Select(p => p.ToPoint2d_Em()).ToList().MinDistanceFromPointToPolygonBorder(point.ToPoint2d_Em()) > 0.00000001)
                                redundant = true;
                        }
                    }
                    if (redundant)
                        return false;

                    return true;
                }).ToList();
            }

            // The whole-triangle shortcut applies only when no crossing survived and no clipped
            // polygon was given. A clipped polygon with no crossings takes the other branch, where
            // the splitter returns it unchanged as a single piece.
            if ((sortedIntersections == null || sortedIntersections.Count == 0) && clipedTrianglePolygon == null) { //если нет пересечения
                double surface2D, surface3D;
                // vol1 is the triangle's own prism and vol2 the second surface's prism over the
                // same footprint; their difference becomes either fill or cut.
                FindSingleTriangleElevationDifferences(triangle, secondDtmTriangleList, out fillMass, out cutMass, out surface2D, out surface3D);

                // Both are exactly 0 only when the two volumes agree within 1e-8, so the area
                // counts as zero-difference. Otherwise the area goes wholly to the larger side.
                if (fillMass == 0 && cutMass == 0) {
                    fillSurface2D = 0;
                    fillSurface3D = 0;
                    cutSurface2D = 0;
                    cutSurface3D = 0;
                    sameSurface2D = surface2D;
                    sameSurface3D = surface3D;
                }
                else if (fillMass > cutMass) {
                    fillSurface2D = surface2D;
                    fillSurface3D = surface3D;
                    cutSurface2D = 0;
                    cutSurface3D = 0;
                    sameSurface2D = 0;
                    sameSurface3D = 0;
                }
                else {
                    fillSurface2D = 0;
                    fillSurface3D = 0;
                    cutSurface2D = surface2D;
                    cutSurface3D = surface3D;
                    sameSurface2D = 0;
                    sameSurface3D = 0;
                }

                // Draws the whole triangle on the layer that matches its class and records it for
                // the rebuilt model.
                DrawSolidFromTriangle(triangle, cutMass, fillMass);
            }
            else {
                // From here on the clipped polygon, not the full triangle, is what gets cut into
                // pieces.
                if (clipedTrianglePolygon != null)
                    trianglePolygon = clipedTrianglePolygon;

                // Each result holds one piece of the figure, plus any closed crossing loops that
                // lie inside that piece as islands.
                var polygonList = SplitPyligonWithPolylines(trianglePolygon, sortedIntersections);

                if (TestOn && sortedIntersections != null) {
                    foreach (var splt in polygonList) {
                        var polyline = splt.Polygon.Select(p => p).ToList();
                        polyline.Add(polyline.First());
                        polyline.DrawPolyline();
                    }
                }

                double fOnlyTri, cOnlyTri, s2dOT, s3dOT;
                FindSingleTriangleElevationDifferences(triangle, secondDtmTriangleList, out fOnlyTri, out cOnlyTri, out s2dOT, out s3dOT);

                fillMass = 0;
                cutMass = 0;
                fillSurface2D = 0;
                fillSurface3D = 0;
                cutSurface2D = 0;
                cutSurface3D = 0;
                sameSurface2D = 0;
                sameSurface3D = 0;
                // Holds the class of the most recent sub-triangle, so island corrections take area
                // from the class of the piece they sit in. It stays 0 until a sub-triangle has
                // been classified and is not reset between pieces.
                int signDtm1SmallerThanDtm2SameTriangle = 0; // 1 - same, 2 - fill, 3 - cut
                // Every piece lies wholly on one side of the crossings, so the sub-triangles of
                // one piece normally share a class.
                foreach (var poly in polygonList) {
                    // Piece rings can be concave after splitting, so they are triangulated with
                    // constraints rather than fanned.
                    var triangles = TriangulatePolygon(poly.Polygon);

                    // Forces every vertex onto the first triangle's plane, so each sub-triangle's
                    // prism is exactly that part of the first surface.
                    ProjectTrianglePointsToTriangle(triangles, triangle);

                    foreach (var tri in triangles) {
                        double f, c, s2d, s3d;
                        // Each sub-triangle is compared with all overlapping second-model
                        // triangles, not only those that cross it.
                        FindSingleTriangleElevationDifferences(tri, secondDtmTriangleList, out f, out c, out s2d, out s3d);
                        fillMass += f;
                        cutMass += c;
                        if (f == 0 && c == 0) {
                            sameSurface2D += s2d;
                            sameSurface3D += s3d;
                            signDtm1SmallerThanDtm2SameTriangle = 1;
                        }
                        else if (f > c) {
                            fillSurface2D += s2d;
                            fillSurface3D += s3d;
                            signDtm1SmallerThanDtm2SameTriangle = 2;
                        }
                        else {
                            cutSurface2D += s2d;
                            cutSurface3D += s3d;
                            signDtm1SmallerThanDtm2SameTriangle = 3;
                        }

                        // Every sub-triangle becomes its own solid on the fill, cut or zero layer
                        // and is recorded for the rebuilt model.
                        DrawSolidFromTriangle(tri, c, f);
                    }

                    // Islands are closed crossing loops inside a piece. The piece's triangles
                    // already cover them, so their areas must be moved from the piece's class into
                    // their own.
                    if (poly.Islands != null) {
                        foreach (var island in poly.Islands) {
                            var islandTriangles = TriangulatePolygon(island);
                            ProjectTrianglePointsToTriangle(islandTriangles, triangle);

                            foreach (var tri in islandTriangles) {
                                double f, c, s2d, s3d;
                                FindSingleTriangleElevationDifferences(tri, secondDtmTriangleList, out f, out c, out s2d, out s3d);
                                // The piece's own triangles cover the island too, so the
                                // island's volume was already netted against the piece. Adding
                                // it to both totals restores the piece's class and counts the
                                // island in its own.
                                fillMass += f;
                                fillMass += c;
                                cutMass += f;
                                cutMass += c;
                                if (f == 0 && c == 0) {
                                    sameSurface2D += s2d;
                                    sameSurface3D += s3d;
                                }
                                else if (f > c) {
                                    fillSurface2D += s2d;
                                    fillSurface3D += s3d;
                                }
                                else {
                                    cutSurface2D += s2d;
                                    cutSurface3D += s3d;
                                }

                                // Example: a piece classed as fill with 10 m² of plan area
                                // contains a cut island of 2 m². The piece's sub-triangles added
                                // 10 to fill, the branch above adds 2 to cut, and this step takes
                                // 2 back from fill, so fill ends at 8 and cut at 2.
                                if (signDtm1SmallerThanDtm2SameTriangle == 1) {
                                    sameSurface2D -= s2d;
                                    sameSurface3D -= s3d;
                                }
                                else if (signDtm1SmallerThanDtm2SameTriangle == 2) {
                                    fillSurface2D -= s2d;
                                    fillSurface3D -= s3d;
                                }
                                else if (signDtm1SmallerThanDtm2SameTriangle == 3) {
                                    cutSurface2D -= s2d;
                                    cutSurface3D -= s3d;
                                }
                            }
                        }
                    }

                    // Debug drawing of the first piece's sub-triangles only, since the flag is
                    // cleared straight after.
                    if (TestOn) {
                        foreach (var tri in triangles)
                            Helper.DrawFace(tri.Point0, tri.Point1, tri.Point2);
                        TestOn = false;
                    }
                }
            }
        }

        /// <summary>
        /// Intersects the boundary polygon with the triangle in plan using Clipper. It returns null
        /// when they do not overlap, or else one point ring per overlap region. Each ring's points
        /// are snapped onto exact input points, such as boundary vertices, triangle vertices and
        /// edge crossings, so later equality and distance tests match them.
        /// </summary>
        private List<List<Point3d>> PolygonToTriangleIntersection(List<Point3d> polygon, TriangleDtm triangle2) {
            // The capacity covers all boundary points plus the three triangle vertices, which are
            // all used to choose a shared shift and decimal scale.
            var xValues = new List<double>(polygon.Count + 3);
            var yValues = new List<double>(polygon.Count + 3);

            foreach (var point in polygon) {
                xValues.Add(point.X);
                yValues.Add(point.Y);
            }
            xValues.Add(triangle2.Point0.X);
            xValues.Add(triangle2.Point1.X);
            xValues.Add(triangle2.Point2.X);
            yValues.Add(triangle2.Point0.Y);
            yValues.Add(triangle2.Point1.Y);
            yValues.Add(triangle2.Point2.Y);

            int transformValueX, transformValueY;

            // Clipper works on 64-bit integers, so every coordinate is shifted by the integer mean
            // and multiplied by 10^factor. The back conversion below uses the same factor and
            // shifts.
            int factor = OptimalScalingFactorToInt64WithTransform(xValues, yValues, out transformValueX, out transformValueY);

            // The inner capacity of 3 is only an initial size; the boundary ring grows as large as
            // needed.
            List<List<ClipperLib.IntPoint>> polygon1 = new List<List<ClipperLib.IntPoint>>(1);
            polygon1.Add(new List<ClipperLib.IntPoint>(3));
            foreach (var point in polygon) {
                polygon1[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(point.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(point.Y, factor, transformValueY)));
            }

            List<List<ClipperLib.IntPoint>> polygon2 = new List<List<ClipperLib.IntPoint>>(1);
            polygon2.Add(new List<ClipperLib.IntPoint>(3));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point0.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point0.Y, factor, transformValueY)));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point1.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point1.Y, factor, transformValueY)));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point2.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point2.Y, factor, transformValueY)));

            List<List<ClipperLib.IntPoint>> trianglesList = new List<List<ClipperLib.IntPoint>>();

            var clipper = new ClipperLib.Clipper();
            clipper.AddPaths(polygon1, ClipperLib.PolyType.ptSubject, true);
            clipper.AddPaths(polygon2, ClipperLib.PolyType.ptClip, true);
            // Both inputs are single simple rings, so even-odd filling gives the ordinary area
            // intersection.
            clipper.Execute(ClipperLib.ClipType.ctIntersection, trianglesList, ClipperLib.PolyFillType.pftEvenOdd, ClipperLib.PolyFillType.pftEvenOdd);

            // No output path means that the triangle and the boundary share no area in plan.
            if (trianglesList.Count == 0) {
                return null;
            }

            List<List<Point3d>> triangleList = new List<List<Point3d>>();

            foreach (var triangleIntList in trianglesList) {
                // Points come back from integer space with Z = 0; their heights are assigned
                // later, by snapping and by projection in the caller.
                var triangle = triangleIntList.Select(el => new Point3d(ScaleInt64ToDoubleWithTransform(el.X, factor, transformValueX), ScaleInt64ToDoubleWithTransform(el.Y, factor, transformValueY), 0)).ToList();
                // These crossing points do not depend on the current output ring, so they are the
                // same on every pass of this loop.
                var intersectPoints = GetPolygonAndTriangleIntersectionPoints(polygon, triangle2);
                List<Point3d> intersectPoints2 = new List<Point3d>();

                double tol = 0.00000005;

                // A crossing within 5e-8 of a boundary vertex is left out, because that vertex
                // already reaches the candidates through the boundary-in-triangle test.
                foreach (var ip in intersectPoints) {
                    bool re = false;
                    foreach (var e in polygon) {
                        if (Math.Abs(ip.X - e.X) <= tol && Math.Abs(ip.Y - e.Y) <= tol) {
                            re = true;
                            break;
                        }
                    }
                    if (!re)
                        intersectPoints2.Add(ip);
                }

                // Replaces each rounded ring point with the nearest unused exact candidate,
                // undoing the integer rounding.
                CorrectAllPointsInList(polygon, triangle2, intersectPoints2, triangle);

                triangleList.Add(triangle);
            }

            return triangleList;
        }

        /// <summary>
        /// Builds the list of exact points that can appear on the overlap of a polygon and a
        /// triangle: triangle vertices inside or on the polygon, polygon vertices inside or on the
        /// triangle, and the given edge crossings. It then snaps each point of retPoints, in place,
        /// onto the nearest unused one. Duplicate candidates are possible when a vertex is shared
        /// by both shapes.
        /// </summary>
        private void CorrectAllPointsInList(List<Point3d> polygon, TriangleDtm triangle, List<Point3d> intersectionPoints, List<Point3d> retPoints) {
            List<Point3d> triPoints = new List<Point3d>();
            triPoints.Add(triangle.Point0);
            triPoints.Add(triangle.Point1);
            triPoints.Add(triangle.Point2);

            //if point is in polygon, mark as polygon point
            var polygon2D = polygon.Select(p => p.ToPoint2d_Em()).ToList();
            var triPoints2D = triPoints.Select(p => p.ToPoint2d_Em()).ToList();

            List<Point3d> pointsInPolygon = new List<Point3d>();
            // The 1e-8 border distance lets vertices that lie on the outline count as inside,
            // where a strict inside test could miss them.
            foreach (var triPoint in triPoints) {
                double tol = 0.00000001;
                if (Helper.IsPointInPolygon(polygon2D, triPoint.ToPoint2d_Em()) || Helper.MinDistanceFromPointToPolygonBorder(polygon2D, triPoint.ToPoint2d_Em()) < tol) {
                    pointsInPolygon.Add(triPoint);
                }
            }

            //so does it reverse
            foreach (var poly in polygon) {
                double tol = 0.00000001;
                if (Helper.IsPointInPolygon(triPoints2D, poly.ToPoint2d_Em()) || Helper.MinDistanceFromPointToPolygonBorder(triPoints2D, poly.ToPoint2d_Em()) < tol) {
                    pointsInPolygon.Add(poly);
                }
            }

            // Crossings come last, so for equal distances a vertex candidate found earlier is
            // preferred.
            pointsInPolygon.AddRange(intersectionPoints);

            // Snapping runs from the rounded points to the candidates, so each rounded point picks
            // its nearest unused candidate in turn.
            CorrectAllPointsInListFromPointsList2(pointsInPolygon, retPoints);
        }

        /// <summary>
        /// The opposite matching direction: for each polygon point, the nearest points entry that
        /// has not been claimed yet is overwritten with that polygon point. Entries no polygon
        /// point chose keep their values.
        /// </summary>
        private void CorrectAllPointsInListFromPointsList(List<Point3d> polygon, List<Point3d> points) {
            List<int> indexes = new List<int>();
            foreach (var po in polygon) {
                double minDist = 100000000;
                int minPointIndex = -1;
                for (int i = 0; i < points.Count; i++) {
                    if (indexes.Contains(i))
                        continue;
                    if (points[i].ToPoint2d_Em().GetDistanceTo(po.ToPoint2d_Em()) < minDist) {
                        minDist = points[i].ToPoint2d_Em().GetDistanceTo(po.ToPoint2d_Em());
                        minPointIndex = i;
                    }
                }

                if (minPointIndex == -1) {
                    continue;
                }
                points[minPointIndex] = new Point3d(po.X, po.Y, po.Z);
                indexes.Add(minPointIndex);
            }
        }

        /// <summary>
        /// Greedy nearest matching in point order. Each point takes the closest candidate that no
        /// earlier point has taken, with no distance limit, so a point is replaced even when its
        /// match is far away. With three points and two candidates, the third point finds nothing
        /// unused and keeps its value.
        /// </summary>
        private void CorrectAllPointsInListFromPointsList2(List<Point3d> polygon, List<Point3d> points) {
            List<int> indexes = new List<int>();
            for (int j = 0; j < points.Count; j++) {
                // The starting minimum ignores candidates more than 1e8 away in plan.
                double minDist = 100000000;
                int minPointIndex = -1;
                for (int i = 0; i < polygon.Count; i++) {
                    if (indexes.Contains(i))
                        continue;
                    if (points[j].ToPoint2d_Em().GetDistanceTo(polygon[i].ToPoint2d_Em()) < minDist) {
                        minDist = points[j].ToPoint2d_Em().GetDistanceTo(polygon[i].ToPoint2d_Em());
                        minPointIndex = i;
                    }
                }
                if (minPointIndex == -1) {
                    continue;
                }
                points[j] = new Point3d(polygon[minPointIndex].X, polygon[minPointIndex].Y, polygon[minPointIndex].Z);
                indexes.Add(minPointIndex);
            }
        }

        /// <summary>
        /// Collects, in plan, each crossing of a closed polygon edge (the last vertex wraps to the
        /// first) with the three triangle edges. The result can hold up to three points per polygon
        /// edge, and duplicates where crossings fall on shared vertices.
        /// </summary>
        private List<Point3d> GetPolygonAndTriangleIntersectionPoints(List<Point3d> polygon, TriangleDtm triangle) {
            List<Point3d> intersectionPoints = new List<Point3d>();

            for (int i = 0; i < polygon.Count; i++) {
                var line1 = new LineSegment2d(polygon[i].ToPoint2d_Em(), polygon[(i + 1) % polygon.Count].ToPoint2d_Em());

                //check intersection for all lines of triangle
                var intersection = LineSegmentsIntersection(line1, new LineSegment2d(triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em()));
                if (intersection != null)
                    intersectionPoints.Add(intersection.Value);

                intersection = LineSegmentsIntersection(line1, new LineSegment2d(triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()));
                if (intersection != null)
                    intersectionPoints.Add(intersection.Value);

                intersection = LineSegmentsIntersection(line1, new LineSegment2d(triangle.Point2.ToPoint2d_Em(), triangle.Point0.ToPoint2d_Em()));
                if (intersection != null)
                    intersectionPoints.Add(intersection.Value);
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Returns the first plan intersection of two segments. Collinear pairs are treated as not
        /// crossing, so overlapping collinear edges add no point.
        /// </summary>
        private Point3d? LineSegmentsIntersection(LineSegment2d ls1, LineSegment2d ls2) {
            if (ls1.IsColinearTo(ls2))
                return null;
            var intersection = ls1.IntersectWith(ls2);
            if (intersection == null || intersection.Length == 0)
                return null;
            return intersection[0].ToPoint3d_Em();
        }

        /// <summary>
        /// Crossings between triangle1's edges and triangle2's edges. Exact duplicates are merged,
        /// and points equal in plan to a vertex of either triangle are dropped, because vertices
        /// enter the snapping candidates through the inside tests instead.
        /// </summary>
        private List<Point3d> GetTrianglesIntersectionPoints(TriangleDtm triangle1, TriangleDtm triangle2) {
            List<Point3d> intersectionPoints = new List<Point3d>();

            var intersections = GetLineAndTriangleIntersectionPoints(new LineSegment2d(triangle1.Point0.ToPoint2d_Em(), triangle1.Point1.ToPoint2d_Em()), triangle2);
            if (intersections != null)
                intersectionPoints.AddRange(intersections);

            intersections = GetLineAndTriangleIntersectionPoints(new LineSegment2d(triangle1.Point1.ToPoint2d_Em(), triangle1.Point2.ToPoint2d_Em()), triangle2);
            if (intersections != null)
                intersectionPoints.AddRange(intersections);

            intersections = GetLineAndTriangleIntersectionPoints(new LineSegment2d(triangle1.Point2.ToPoint2d_Em(), triangle1.Point0.ToPoint2d_Em()), triangle2);
            if (intersections != null)
                intersectionPoints.AddRange(intersections);

            // Distinct merges only exactly equal points; near-equal crossings from adjacent edges
            // both remain.
            intersectionPoints = intersectionPoints.Distinct().ToList();

            // A crossing at a shared vertex would duplicate that vertex in the candidate list, so
            // it is filtered out here.
            intersectionPoints = intersectionPoints.Where(p => {
                if (p.ToPoint2d_Em() == triangle1.Point0.ToPoint2d_Em() || p.ToPoint2d_Em() == triangle1.Point1.ToPoint2d_Em() || p.ToPoint2d_Em() == triangle1.Point2.ToPoint2d_Em())
                    return false;
                if (p.ToPoint2d_Em() == triangle2.Point0.ToPoint2d_Em() || p.ToPoint2d_Em() == triangle2.Point1.ToPoint2d_Em() || p.ToPoint2d_Em() == triangle2.Point2.ToPoint2d_Em())
                    return false;
                return true;
            }).ToList();

            return intersectionPoints;
        }

        /// <summary>
        /// The three possible plan crossings of one segment with the triangle's edges, in edge
        /// order 0-1, 1-2, 2-0.
        /// </summary>
        private List<Point3d> GetLineAndTriangleIntersectionPoints(LineSegment2d ls1, TriangleDtm triangle) {
            List<Point3d> intersectionPoints = new List<Point3d>();

            var intersection = LineSegmentsIntersection(ls1, new LineSegment2d(triangle.Point0.ToPoint2d_Em(), triangle.Point1.ToPoint2d_Em()));
            if (intersection != null)
                intersectionPoints.Add(intersection.Value);

            intersection = LineSegmentsIntersection(ls1, new LineSegment2d(triangle.Point1.ToPoint2d_Em(), triangle.Point2.ToPoint2d_Em()));
            if (intersection != null)
                intersectionPoints.Add(intersection.Value);

            intersection = LineSegmentsIntersection(ls1, new LineSegment2d(triangle.Point2.ToPoint2d_Em(), triangle.Point0.ToPoint2d_Em()));
            if (intersection != null)
                intersectionPoints.Add(intersection.Value);

            return intersectionPoints;
        }

        /// <summary>
        /// Snaps each point onto any polygon point within 1e-7 in plan. If several lie within
        /// tolerance, the last one in polygon order wins.
        /// </summary>
        private void CorrectPointsInListPolygon(List<Point3d> polygon, List<Point3d> points) {
            double tol = 0.0000001;
            for (int i = 0; i < points.Count; i++) {
                foreach (var p in polygon) {
                    if (points[i].ToPoint2d_Em().GetDistanceTo(p.ToPoint2d_Em()) < tol) {
                        points[i] = new Point3d(p.X, p.Y, p.Z);
                    }
                }
            }
        }

        /// <summary>
        /// For each polygon point, the nearest entry in points is overwritten, so one entry can be
        /// overwritten by several polygon points. An empty points list throws at points[0].
        /// </summary>
        private void CorrectPointsInListPolygonIntersection(List<Point3d> polygon, List<Point3d> points) {
            foreach (var polyPoint in polygon) {
                var minDist = points[0].ToPoint2d_Em().GetDistanceTo(polyPoint.ToPoint2d_Em());
                int correctIndex = 0;
                for (int i = 0; i < points.Count; i++) {
                    if (points[i].ToPoint2d_Em().GetDistanceTo(polyPoint.ToPoint2d_Em()) < minDist) {
                        minDist = points[i].ToPoint2d_Em().GetDistanceTo(polyPoint.ToPoint2d_Em());
                        correctIndex = i;
                    }
                }
                points[correctIndex] = new Point3d(polyPoint.X, polyPoint.Y, polyPoint.Z);
            }
        }

        /// <summary>
        /// The triangle counts as inside only if all six tests pass, each with a tolerance of 1e-6.
        /// Its vertices and edge midpoints must be inside or on the boundary, no boundary vertex
        /// may sit strictly inside the triangle, and no triangle edge may cross the boundary twice
        /// between points that are off the border.
        /// </summary>
        private bool IsTriangleInBoundary(TriangleDtm triangle, List<Point3d> boundary) { //boundary without overlaping points
            var convertedBoundary = boundary.Select(p => p.ToPoint2d_Em()).ToList();

            double tol = 0.000001;
            // Vertices on the boundary itself pass through the distance test, so triangles along
            // the outline still count as inside.
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point0.ToPoint2d_Em())) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point0.ToPoint2d_Em()) > tol) {
                    return false;
                }
            }
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point1.ToPoint2d_Em())) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point1.ToPoint2d_Em()) > tol) {
                    return false;
                }
            }
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point2.ToPoint2d_Em())) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point2.ToPoint2d_Em()) > tol) {
                    return false;
                }
            }

            // Midpoints catch a concave boundary: with all three vertices inside a U-shaped
            // outline, an edge spanning the gap has its midpoint outside.
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point0.ToPoint2d_Em().GetMidDistancePoint(triangle.Point1.ToPoint2d_Em()))) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point0.ToPoint2d_Em().GetMidDistancePoint(triangle.Point1.ToPoint2d_Em())) > tol) {
                    return false;
                }
            }
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point1.ToPoint2d_Em().GetMidDistancePoint(triangle.Point2.ToPoint2d_Em()))) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point1.ToPoint2d_Em().GetMidDistancePoint(triangle.Point2.ToPoint2d_Em())) > tol) {
                    return false;
                }
            }
            if (!Helper.IsPointInPolygon(convertedBoundary, triangle.Point2.ToPoint2d_Em().GetMidDistancePoint(triangle.Point0.ToPoint2d_Em()))) {
                if (Helper.MinDistanceFromPointToPolygonBorder(convertedBoundary, triangle.Point2.ToPoint2d_Em().GetMidDistancePoint(triangle.Point0.ToPoint2d_Em())) > tol) {
                    return false;
                }
            }

            List<Point2d> convertedTriangle = new List<Point2d>();
            convertedTriangle.Add(triangle.Point0.ToPoint2d_Em());
            convertedTriangle.Add(triangle.Point1.ToPoint2d_Em());
            convertedTriangle.Add(triangle.Point2.ToPoint2d_Em());

            // A boundary vertex strictly inside the triangle means that the outline dents into it,
            // so the triangle is only partly covered.
            foreach (var point in boundary) {
                if (convertedTriangle.IsPointInPolygon(point.ToPoint2d_Em())) {
                    if (convertedTriangle.MinDistanceFromPointToPolygonBorder(point.ToPoint2d_Em()) > tol) {
                        return false;
                    }
                }
            }

            // Covers a boundary spike that crosses an edge without reaching a vertex, the
            // midpoint, or the triangle's interior.
            if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(convertedBoundary, new LineInfo3D(triangle.Point0, triangle.Point1)))
                return false;
            if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(convertedBoundary, new LineInfo3D(triangle.Point1, triangle.Point2)))
                return false;
            if (DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(convertedBoundary, new LineInfo3D(triangle.Point2, triangle.Point0)))
                return false;

            return true;
        }

        /// <summary>
        /// Counts the boundary edges that cross the triangle edge. Two or more crossings, with
        /// neither end of the edge on the border, mean that the outline passes through the edge and
        /// back out. A single crossing, or crossings at an endpoint lying on the border, return
        /// false.
        /// </summary>
        private bool DoesBoundaryIntersectsTriangleEdgeAndIsNotOnPoint(List<Point2d> boundary, LineInfo3D lineInfo) {
            double tol = 0.000001;
            int num = 0;
            for (int i = 0; i < boundary.Count; i++) {
                Point2d startPoint = boundary[i];
                Point2d endPoint = boundary[(i + 1) % boundary.Count];
                if (Helper.DoLineSegmentsIntersect(startPoint, endPoint, lineInfo.StartPoint2D, lineInfo.EndPoint2D)) {
                    num++;
                }
            }
            // Crossings at an endpoint on the border are contact, not leaving and re-entering,
            // hence the endpoint checks.
            if (num > 1) {
                if (boundary.MinDistanceFromPointToPolygonBorder(lineInfo.StartPoint2D) > tol) {
                    if (boundary.MinDistanceFromPointToPolygonBorder(lineInfo.EndPoint2D) > tol) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An edge used by exactly one triangle lies on the outline, and the chained edges give the
        /// boundary vertex order. This variant expects a single loop: SortBoundaryEdges throws when
        /// the edges form more than one.
        /// </summary>
        private List<Point3d> GetTrianglesBoundary(List<TriangleDtm> triangles) {
            List<EdgeDtm> edgeList = new List<EdgeDtm>();
            Dictionary<int, Point3d> pointsIdDictionary = new Dictionary<int, Point3d>();

            foreach (var triangle in triangles) {
                if (!pointsIdDictionary.ContainsKey(triangle.P0)) {
                    pointsIdDictionary.Add(triangle.P0, triangle.Point0);
                }
                if (!pointsIdDictionary.ContainsKey(triangle.P1)) {
                    pointsIdDictionary.Add(triangle.P1, triangle.Point1);
                }
                if (!pointsIdDictionary.ContainsKey(triangle.P2)) {
                    pointsIdDictionary.Add(triangle.P2, triangle.Point2);
                }

                // Each GetEdgeCount call scans all triangles, so building the edges costs time
                // proportional to the triangle count squared.
                if (GetEdgeCount(triangles, triangle.P0, triangle.P1) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point0, triangle.Point1, triangle.P0, triangle.P1));
                if (GetEdgeCount(triangles, triangle.P1, triangle.P2) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point1, triangle.Point2, triangle.P1, triangle.P2));
                if (GetEdgeCount(triangles, triangle.P2, triangle.P0) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point2, triangle.Point0, triangle.P2, triangle.P0));
            }

            // The chain returns to its starting vertex; that repeated index is removed by Distinct
            // inside the sort.
            var pointIndexes = SortBoundaryEdges(edgeList);

            var returnList = pointIndexes.Select(b => pointsIdDictionary[b]).ToList();
            return returnList;
        }

        /// <summary>
        /// Same edge collection as GetTrianglesBoundary, but it tolerates several loops, such as an
        /// outer edge plus holes, and keeps the longest one. CreateIntersection uses this variant
        /// for the second model's outline.
        /// </summary>
        private List<Point3d> GetTrianglesBoundaryNew(List<TriangleDtm> triangles) {
            List<EdgeDtm> edgeList = new List<EdgeDtm>();
            Dictionary<int, Point3d> pointsIdDictionary = new Dictionary<int, Point3d>();

            foreach (var triangle in triangles) {
                if (!pointsIdDictionary.ContainsKey(triangle.P0)) {
                    pointsIdDictionary.Add(triangle.P0, triangle.Point0);
                }
                if (!pointsIdDictionary.ContainsKey(triangle.P1)) {
                    pointsIdDictionary.Add(triangle.P1, triangle.Point1);
                }
                if (!pointsIdDictionary.ContainsKey(triangle.P2)) {
                    pointsIdDictionary.Add(triangle.P2, triangle.Point2);
                }

                if (GetEdgeCount(triangles, triangle.P0, triangle.P1) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point0, triangle.Point1, triangle.P0, triangle.P1));
                if (GetEdgeCount(triangles, triangle.P1, triangle.P2) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point1, triangle.Point2, triangle.P1, triangle.P2));
                if (GetEdgeCount(triangles, triangle.P2, triangle.P0) == 1)
                    edgeList.Add(new EdgeDtm(triangle.Point2, triangle.Point0, triangle.P2, triangle.P0));
            }

            // The dictionary is passed so that loop lengths can be measured in 3D.
            var pointIndexes = SortBoundaryEdgesNew(edgeList, pointsIdDictionary);

            var returnList = pointIndexes.Select(b => pointsIdDictionary[b]).ToList();
            return returnList;
        }

        /// <summary>
        /// Chains the boundary edges into as many loops as needed and returns the vertex indices of
        /// the one with the longest 3D perimeter, without its repeated closing index. The edge list
        /// is consumed. For example, an outer loop of 400 m and a hole of 40 m return the outer
        /// loop.
        /// </summary>
        private List<int> SortBoundaryEdgesNew(List<EdgeDtm> edgeList, Dictionary<int, Point3d> pointDict) {
            if (edgeList.Count == 0) {
                throw new Exception("No boundary!");
            }

            List<List<int>> polygons = new List<List<int>>();
            int index = 0;

            polygons.Add(new List<int>());
            var firstEdge = edgeList.First();
            edgeList.RemoveAt(0);
            polygons[0].Add(firstEdge.P1);
            polygons[0].Add(firstEdge.P2);

            // Each pass attaches one matching edge to the current loop; when none matches, the
            // loop is treated as finished and a new one starts from the next remaining edge.
            // Earlier loops are never extended again.
            while (true) {
                if (edgeList.Count == 0) {
                    break;
                }
                bool found = false;
                int index2 = 0;
                for (int i = 0; i < edgeList.Count; i++) {
                    int newPoint;
                    bool onEnd;
                    if (DoesEdgeLinesConnect(polygons[index], edgeList[i], out newPoint, out onEnd)) {
                        found = true;
                        index2 = i;
                        if (onEnd) {
                            polygons[index].Add(newPoint);
                        }
                        else {
                            polygons[index].Insert(0, newPoint);
                        }
                        break;
                    }
                }
                if (found) {
                    edgeList.RemoveAt(index2);
                    continue;
                }
                // The new loop starts from whichever edge is first in the list.
                var newFirstEdge = edgeList.First();
                edgeList.RemoveAt(0);
                index++;
                polygons.Add(new List<int>());
                polygons[index].Add(newFirstEdge.P1);
                polygons[index].Add(newFirstEdge.P2);
            }

            double maxLength = 0.0;
            int polyToReturn = -1;

            // The wrap-around term closes each loop; for a loop whose last index repeats its
            // first, that closing segment has length 0.
            for (int i = 0; i < polygons.Count; i++) {
                double currentMaxLength = 0;
                for (int j = 0; j < polygons[i].Count; j++) {
                    // Distances are 3D, so steep outline segments weigh more than their plan
                    // length.
                    currentMaxLength += Helper.DistanceBetween3dPoints(pointDict[polygons[i][j]], pointDict[polygons[i][(j + 1) % polygons[i].Count]]);
                }
                if (currentMaxLength > maxLength) {
                    maxLength = currentMaxLength;
                    polyToReturn = i;
                }
            }

            if (polyToReturn == -1) {
                throw new Exception("Cant find boundary line!");
            }

            // Distinct removes the repeated closing index, keeping the first occurrence, so the
            // ring is implicitly closed.
            return polygons[polyToReturn].Distinct().ToList();
        }

        /// <summary>
        /// The index counterpart of DoesLinesConnect. On failure newPoint is 0, which is also a
        /// valid vertex index, so the returned bool must be checked.
        /// </summary>
        private bool DoesEdgeLinesConnect(List<int> polyline, EdgeDtm line, out int newPoint, out bool onEnd) {
            if (polyline.Count == 0) {
                newPoint = 0;
                onEnd = false;
                return false;
            }
            if (polyline.First() == line.P1) {
                newPoint = line.P2;
                onEnd = false;
                return true;
            }
            if (polyline.First() == line.P2) {
                newPoint = line.P1;
                onEnd = false;
                return true;
            }
            if (polyline.Last() == line.P1) {
                newPoint = line.P2;
                onEnd = true;
                return true;
            }
            if (polyline.Last() == line.P2) {
                newPoint = line.P1;
                onEnd = true;
                return true;
            }
            newPoint = 0;
            onEnd = false;
            return false;
        }

        /// <summary>
        /// Counts the triangles that contain both indices: 1 marks an outline edge, 2 an interior
        /// edge.
        /// </summary>
        private int GetEdgeCount(List<TriangleDtm> triangles, int p1, int p2) {
            int num = 0;
            foreach (var triangle in triangles) {
                if (triangle.P0 == p1 || triangle.P1 == p1 || triangle.P2 == p1) {
                    if (triangle.P0 == p2 || triangle.P1 == p2 || triangle.P2 == p2) {
                        num++;
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Grows a single chain from the first edge by attaching, at either end, any edge that
        /// shares the current end index. It returns the vertex indices in order along the outline.
        /// </summary>
        private List<int> SortBoundaryEdges(List<EdgeDtm> edgeList) {
            if (edgeList.Count == 0) {
                throw new Exception("No boundary!");
            }

            List<int> pointIndexes = new List<int>();

            EdgeDtm firstDtm = edgeList.First();
            edgeList.RemoveAt(0);
            pointIndexes.Add(firstDtm.P1);
            pointIndexes.Add(firstDtm.P2);

            while (true) {
                if (edgeList.Count == 0) {
                    break;
                }
                bool found = false;
                int index = -1;
                for (int i = 0; i < edgeList.Count; i++) {
                    if (edgeList[i].P1 == pointIndexes.Last()) {
                        pointIndexes.Add(edgeList[i].P2);
                        found = true;
                        index = i;
                        break;
                    }
                    else if (edgeList[i].P2 == pointIndexes.Last()) {
                        pointIndexes.Add(edgeList[i].P1);
                        found = true;
                        index = i;
                        break;
                    }
                    else if (edgeList[i].P1 == pointIndexes.First()) {
                        pointIndexes.Insert(0, edgeList[i].P2);
                        found = true;
                        index = i;
                        break;
                    }
                    else if (edgeList[i].P2 == pointIndexes.First()) {
                        pointIndexes.Insert(0, edgeList[i].P1);
                        found = true;
                        index = i;
                        break;
                    }
                }
                if (found) {
                    edgeList.RemoveAt(index);
                }
                else {
                    // Thrown as soon as no remaining edge touches either end, for example when the
                    // outline has a hole or separate parts.
                    throw new Exception("Boundary edge problem");
                }
            }

            // Distinct drops the repeated start index once the chain has closed.
            return pointIndexes.Distinct().ToList();
        }

        /// <summary>
        /// Overwrites each vertex's Z in place with the height of the given triangle's plane at
        /// that plan point; X and Y are kept.
        /// </summary>
        private void ProjectTrianglePointsToTriangle(List<TriangleDtm> splitTrianglesList, TriangleDtm triangle) {
            foreach (var triD in splitTrianglesList) {
                triD.Point0 = ProjectPointToTriangle(triangle, triD.Point0);
                triD.Point1 = ProjectPointToTriangle(triangle, triD.Point1);
                triD.Point2 = ProjectPointToTriangle(triangle, triD.Point2);
            }
        }

        /// <summary>
        /// Triangulates a plan ring. Three points are used as they are; larger rings go through a
        /// constrained Triangle.Net mesh whose segments follow the ring. Triangles lying outside a
        /// concave ring are then removed, and the resulting vertices carry the mesh's coordinates.
        /// </summary>
        private List<TriangleDtm> TriangulatePolygon(List<Point3d> polygon) {
            if (polygon.Count < 3)
                throw new Exception("Polygos has less than 3 points");

            List<TriangleDtm> returnTriangleList;

            // Vertex indices 0, 1 and 2 are placeholders; callers use only the Point fields.
            if (polygon.Count == 3) {
                returnTriangleList = new List<TriangleDtm>();
                TriangleDtm td = new TriangleDtm(0, 1, 2);
                td.Point0 = polygon[0];
                td.Point1 = polygon[1];
                td.Point2 = polygon[2];

                returnTriangleList.Add(td);
            }
            else {
                // Every ring edge, including the closing edge from the last vertex back to the
                // first, becomes a segment, so the mesh keeps the ring's edges.
                TriangleNet.Geometry.InputGeometry input = new InputGeometry(polygon.Count);
                foreach (var point in polygon) {
                    input.AddPoint(point.X, point.Y, point.Z);
                }
                for (int i = 0; i < polygon.Count; i++) {
                    input.AddSegment(i, (i + 1) % polygon.Count);
                }

                var mesh = new TriangleNet.Mesh();
                // Sweep-line triangulation over the points and constraint segments.
                mesh.Behavior.Algorithm = TriangleNet.TriangulationAlgorithm.SweepLine;
                mesh.Triangulate(input);

                // The mesh returns index triangles, so each one's points are looked up in the
                // mesh's vertex dictionary.
                returnTriangleList = mesh.TrianglesDictonary.Select(t => t.Value.ToTriangleDtm_Em()).ToList();
                foreach (var tri in returnTriangleList) {
                    tri.Point0 = mesh.VerticesDictionary[tri.P0].ToPoint3d_Em();
                    tri.Point1 = mesh.VerticesDictionary[tri.P1].ToPoint3d_Em();
                    tri.Point2 = mesh.VerticesDictionary[tri.P2].ToPoint3d_Em();
                }

                List<int> indexesToRemove = new List<int>();

                var polygon2D = polygon.Select(p => p.ToPoint2d_Em()).ToList();

                int ind = 0;
                // The mesh also covers concave bays between ring and hull. A triangle with any
                // edge midpoint more than 1e-6 outside the ring lies in such a bay; for an
                // L-shaped ring, the triangle across the notch is removed.
                foreach (var tri in returnTriangleList) {
                    double tol =  0.000001;

                    if (!polygon2D.IsPointInPolygon(tri.Point0.ToPoint2d_Em().GetMidDistancePoint(tri.Point1.ToPoint2d_Em())))
                        if (polygon2D.MinDistanceFromPointToPolygonBorder(tri.Point0.ToPoint2d_Em().GetMidDistancePoint(tri.Point1.ToPoint2d_Em())) > tol)
                            indexesToRemove.Add(ind);

                    if (!polygon2D.IsPointInPolygon(tri.Point1.ToPoint2d_Em().GetMidDistancePoint(tri.Point2.ToPoint2d_Em())))
                        if (polygon2D.MinDistanceFromPointToPolygonBorder(tri.Point1.ToPoint2d_Em().GetMidDistancePoint(tri.Point2.ToPoint2d_Em())) > tol)
                            indexesToRemove.Add(ind);

                    if (!polygon2D.IsPointInPolygon(tri.Point2.ToPoint2d_Em().GetMidDistancePoint(tri.Point0.ToPoint2d_Em())))
                        if (polygon2D.MinDistanceFromPointToPolygonBorder(tri.Point2.ToPoint2d_Em().GetMidDistancePoint(tri.Point0.ToPoint2d_Em())) > tol)
                            indexesToRemove.Add(ind);

                    ind++;
                }

                // One triangle can be listed by up to three midpoints; Distinct keeps one entry,
                // and the descending order lets RemoveAt run without shifting pending indices.
                indexesToRemove = indexesToRemove.OrderByDescending(n => n).Distinct().ToList();

                foreach (var ind2 in indexesToRemove) {
                    returnTriangleList.RemoveAt(ind2);
                }

            }

            return returnTriangleList;
        }

        /// <summary>
        /// Removes crossing segments that lie along an edge of the figure, the clipped polygon when
        /// one is given and the triangle otherwise. Each segment is compared with every figure
        /// edge, including the closing one.
        /// </summary>
        private void RemoveOverlapingLines(List<Point3d> trianglePolygon, List<LineInfo3D> lineList, List<Point3d>? clipedTrianglePolygon){
            if (lineList == null || lineList.Count == 0) 
                return;

            var pointList = trianglePolygon;
            if (clipedTrianglePolygon != null)
                pointList = clipedTrianglePolygon;

            List<int> removeList = new List<int>();

            for (int i = 0; i < lineList.Count; i++) {
                for (int j = 0; j < pointList.Count; j++) {
                    // AreLinesOverlaping tests against the infinite line through the edge, so a
                    // segment on that line outside the edge's extent is removed too.
                    if (AreLinesOverlaping(lineList[i], new LineInfo3D(pointList[j], pointList[(j + 1) % pointList.Count]))){
                        removeList.Add(i);
                        break;
                    }
                }
            }
            if (removeList.Count > 0) { 
                // Descending order keeps pending indices valid while removing.
                removeList = removeList.OrderByDescending(n => n).ToList();
            }
            foreach (int index in removeList) {
                lineList.RemoveAt(index);
            }

            return;
        }

        /// <summary>
        /// Cuts a ring into pieces along open polylines, one at a time, and attaches closed
        /// polylines as islands of the pieces that contain them. With no polylines, the ring is
        /// returned as the only piece.
        /// </summary>
        private List<PolygonWithIslands> SplitPyligonWithPolylines(List<Point3d> polygon, List<List<Point3d>> polylines) {
            List<List<Point3d>> splittedPolygons = new List<List<Point3d>>();
            splittedPolygons.Add(polygon);

            if (polylines == null || polylines.Count == 0)
                return splittedPolygons.Select(r => new PolygonWithIslands() { Polygon = r }).ToList();

            // Open chains split the ring; Point3d equality decides whether a chain is open or
            // closed.
            var divisionPolylines = polylines.Where(p => p.First() != p.Last()).ToList();
            // A closed chain needs more than three points, meaning at least three distinct
            // vertices, to count as an island; a closed chain of exactly three points is neither
            // split nor island.
            var islandsPolylines = polylines.Where(p => p.First() == p.Last() && p.Count > 3).ToList();


            foreach (var polyline in divisionPolylines) {
                int indexToRemove = -1;
                List<List<Point3d>> returnedPoligonList = null;
                for (int i = 0; i < splittedPolygons.Count; i++) {
                    // The piece to cut is found by the midpoint of the polyline's first segment,
                    // which keeps end points that lie on shared borders from deciding the choice.
                    if(Helper.IsPointInPolygon(splittedPolygons[i].Select(p=>p.ToPoint2d_Em()).ToList(), polyline[0].ToPoint2d_Em().GetMidDistancePoint(polyline[1].ToPoint2d_Em()))){
                        indexToRemove = i;
                        returnedPoligonList = SplitPyligonWithPolyline(splittedPolygons[i], polyline);
                        break;
                    }
                }
                // Before throwing, the ring and the stray polyline are drawn so that the failing
                // geometry is visible in the drawing.
                if (indexToRemove == -1) {
                    polygon.DrawPolyline();
                    polyline.DrawPolyline();
                    throw new Exception("Polyline not intersecting polygons!");
                }
                splittedPolygons.RemoveAt(indexToRemove);
                splittedPolygons.AddRange(returnedPoligonList);
            }

            var islandAddingPolygonList = splittedPolygons.Select(r => new PolygonWithIslands() { Polygon = r }).ToList();

            // Island polylines are changed in place: their repeated closing point is removed,
            // leaving a plain ring for TriangulatePolygon.
            if (islandsPolylines.Count > 0) {
                foreach (var polyline in islandsPolylines) {
                    polyline.RemoveAt(polyline.Count - 1);
                    // The point halfway between the midpoint of edge 0-1 and vertex 2 lies inside
                    // the triangle of the first three points, so it marks a point inside the
                    // island when that triangle lies within the loop. The island goes to every
                    // piece that contains this point.
                    var midPoint = polyline[0].ToPoint2d_Em().GetMidDistancePoint(polyline[1].ToPoint2d_Em()).GetMidDistancePoint(polyline[2].ToPoint2d_Em());
                    foreach (var polygon2 in islandAddingPolygonList) {
                        if (polygon2.Polygon.Select(p => p.ToPoint2d_Em()).ToList().IsPointInPolygon(midPoint)) {
                            if (polygon2.Islands == null)
                                polygon2.Islands = new List<List<Point3d>>();
                            polygon2.Islands.Add(polyline);
                        }
                    }
                }
            }

            return islandAddingPolygonList;
        }

        /// <summary>
        /// Repeats the endpoint search of SplitPyligonWithPolyline with a looser tolerance of 5e-7.
        /// It starts again from a fresh copy of the original polyline, so snaps made by the strict
        /// pass are discarded.
        /// </summary>
        private void TryToFindIndexWithLessAccuracy(List<Point3d> polygon, List<Point3d> polylineOrig, ref int firstIndex, ref int secondIndex, ref List<Point3d> polyline) {
            double tol = 0.0000005;
            firstIndex = -1;
            secondIndex = -1;
            polyline = polylineOrig.Select(p => p).ToList();

            for (int i = 0; i < polygon.Count; i++) {
                var distToFirstPointOfPoly = Helper.DistanceFromPointToLineSegment(polygon[i].ToPoint2d_Em(), polygon[(i + 1) % polygon.Count].ToPoint2d_Em(), polyline.First().ToPoint2d_Em());
                var distToLastPointOfPoly = Helper.DistanceFromPointToLineSegment(polygon[i].ToPoint2d_Em(), polygon[(i + 1) % polygon.Count].ToPoint2d_Em(), polyline.Last().ToPoint2d_Em());
                if (distToFirstPointOfPoly < tol) {
                    firstIndex = i;
                    if (polygon[i].ToPoint2d_Em().GetDistanceTo(polyline.First().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(0);
                        polyline.Insert(0, polygon[i]);
                    }
                    if (polygon[(i + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.First().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(0);
                        polyline.Insert(0, polygon[(i + 1) % polygon.Count]);
                    }
                }
                if (distToLastPointOfPoly < tol) {
                    secondIndex = i;
                    if (polygon[i].ToPoint2d_Em().GetDistanceTo(polyline.Last().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(polyline.Count - 1);
                        polyline.Add(polygon[i]);
                    }
                    if (polygon[(i + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.Last().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(polyline.Count - 1);
                        polyline.Add(polygon[(i + 1) % polygon.Count]);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts a ring into two along a polyline whose ends lie on its edges. Example: a square
        /// v0..v3 with a polyline from P on edge v0-v1 to Q on edge v2-v3 gives P..Q,v2,v1 and
        /// P..Q,v3,v0. If either part is left with only two distinct points, the ring is returned
        /// uncut.
        /// </summary>
        private List<List<Point3d>> SplitPyligonWithPolyline(List<Point3d> polygon, List<Point3d> polylineOrig) {
            double tol = 0.00000001;
            int firstIndex = -1;
            int secondIndex = -1;
            var polyline = polylineOrig.Select(p => p).ToList();

            // For each end, the edge i→i+1 lying within 1e-8 is recorded. When several edges
            // qualify, such as the two edges at a vertex, the last one in ring order wins, and an
            // end near a vertex is replaced by that exact vertex.
            for (int i = 0; i < polygon.Count; i++) {
                var distToFirstPointOfPoly = Helper.DistanceFromPointToLineSegment(polygon[i].ToPoint2d_Em(), polygon[(i + 1) % polygon.Count].ToPoint2d_Em(), polyline.First().ToPoint2d_Em());
                var distToLastPointOfPoly = Helper.DistanceFromPointToLineSegment(polygon[i].ToPoint2d_Em(), polygon[(i + 1) % polygon.Count].ToPoint2d_Em(), polyline.Last().ToPoint2d_Em());
                if (distToFirstPointOfPoly < tol) {
                    firstIndex = i;
                    if (polygon[i].ToPoint2d_Em().GetDistanceTo(polyline.First().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(0);
                        polyline.Insert(0, polygon[i]);
                    }
                    if (polygon[(i + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.First().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(0);
                        polyline.Insert(0, polygon[(i + 1) % polygon.Count]);
                    }
                }
                if (distToLastPointOfPoly < tol) {
                    secondIndex = i;
                    if (polygon[i].ToPoint2d_Em().GetDistanceTo(polyline.Last().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(polyline.Count - 1);
                        polyline.Add(polygon[i]);
                    }
                    if (polygon[(i + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.Last().ToPoint2d_Em()) < tol) {
                        polyline.RemoveAt(polyline.Count - 1);
                        polyline.Add(polygon[(i + 1) % polygon.Count]);
                    }
                }
            }

            // Both ends must touch the ring; the looser search is tried once before giving up.
            if (firstIndex == -1 || secondIndex == -1) {
                TryToFindIndexWithLessAccuracy(polygon, polylineOrig, ref firstIndex, ref secondIndex, ref polyline);

                if (firstIndex == -1 || secondIndex == -1) {
                    throw new Exception("Intersection line is not close to triangle!");
                }
            }

            // Both parts start from the same polyline; each then continues along a different arc
            // of the ring back to the start.
            List<Point3d> firstPart = polyline.Select(p => p).ToList();
            List<Point3d> secondPart = polyline.Select(p => p).ToList();

            List<Point3d> section = new List<Point3d>();
            // Collects the ring vertices from firstIndex+1 up to secondIndex; the last vertex is
            // dropped below and the list reversed, so the first part runs back from the second end
            // to the first. When both ends lie on the same edge, nothing is collected.
            int currentIndex = firstIndex;
            while (true) {
                if (firstIndex == secondIndex) {
                    break;
                }
                section.Add(polygon[(currentIndex + 1) % polygon.Count]);
                if (currentIndex == secondIndex) {
                    break;
                }
                currentIndex = (currentIndex + 1) % polygon.Count;
            }

            // In the square example, this leaves [v1, v2], which is reversed to [v2, v1].
            if (firstIndex != secondIndex)
                section.RemoveAt(section.Count - 1);

            section.Reverse();
            firstPart.AddRange(section);
            firstPart = firstPart.Distinct().ToList();

            List<Point3d> secondSection = new List<Point3d>();

            // Walks on from the second end's edge around to the first end's edge. In the square
            // example, this collects v3, v0, v1 and then drops v1. When both ends share one edge,
            // the walk goes all the way around the ring.
            currentIndex = secondIndex;
            while (true) {
                secondSection.Add(polygon[(currentIndex + 1) % polygon.Count]);
                if (currentIndex == firstIndex && firstIndex != secondIndex) {
                    break;
                }
                if (currentIndex == firstIndex && (firstIndex == secondIndex && secondSection.Count > 1)) {
                    break;
                }
                currentIndex = (currentIndex + 1) % polygon.Count;
            }

            secondSection.RemoveAt(secondSection.Count - 1);

            // On a shared edge, the walk's order must start from the vertex nearer the polyline's
            // last point, and the nearer-end test reverses it when that is not so.
            if (firstIndex == secondIndex) {
                if (polygon[(secondIndex + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.First().ToPoint2d_Em()) < polygon[(secondIndex + 1) % polygon.Count].ToPoint2d_Em().GetDistanceTo(polyline.Last().ToPoint2d_Em())) {
                    secondSection.Reverse();
                }
            }

            secondPart.AddRange(secondSection);
            secondPart = secondPart.Distinct().ToList();

            List<List<Point3d>> result = new List<List<Point3d>>();
            result.Add(firstPart);
            result.Add(secondPart);

            // A two-point part has no area, which happens when the polyline runs along the ring;
            // keeping the ring whole avoids an empty piece.
            if (result[0].Count == 2 || result[1].Count == 2)
                return new List<List<Point3d>>() { polygon };

            return result;
        }

        /// <summary>
        /// Compares the first surface over one triangle with the second surface over the same
        /// footprint. The difference of the two prism volumes above the datum is reported as fill
        /// when the first is higher, and as cut otherwise. Example: 12.5 against 10.0 gives fill
        /// 2.5 and cut 0.
        /// </summary>
        private void FindSingleTriangleElevationDifferences(TriangleDtm triangle, List<TriangleDtm> secondDtmTriangleList, out double fillMass, out double cutMass, out double surface2D, out double surface3D) {

            // Also returns the triangle's plan and 3D areas, which the caller assigns to the class
            // found here.
            double vol1 = CalculateTriangleMass(triangle, out surface2D, out surface3D);
            double vol2 = 0;
            foreach (var second in secondDtmTriangleList) {
                // Each overlap polygon is lifted onto the second triangle's plane and
                // triangulated, so its prism is the second surface's volume over that part of the
                // footprint.
                var intersectionFigure = GetIntersectedFigureTriangles(triangle, second);

                if (intersectionFigure == null)
                    continue;

                double check = CalculateTrianglesMass(intersectionFigure);

                vol2 += check;

                if (TestOn) {
                    foreach (var tri in intersectionFigure)
                        Helper.DrawFace(tri.Point0, tri.Point1, tri.Point2);
                }
            }

            // Differences under 1e-8 count as equal, which makes the area zero-difference. If
            // either volume is NaN, every comparison is false and both masses end as 0 through the
            // last branch.
            if (vol1 == vol2 || Math.Abs(vol1 - vol2) < 0.00000001) {
                fillMass = 0;
                cutMass = 0;
            }
            else if (vol1 > vol2) {
                fillMass = Math.Abs(vol1 - vol2);
                cutMass = 0;
            }
            else if (vol1 < vol2) {
                fillMass = 0;
                cutMass = Math.Abs(vol2 - vol1);
            }
            else {
                fillMass = 0;
                cutMass = 0;
            }
        }

        /// <summary>
        /// Returns the plan overlap of two triangles as triangles lying on triangle2's plane, or
        /// null when the overlap has fewer than three points.
        /// </summary>
        private List<TriangleDtm> GetIntersectedFigureTriangles(TriangleDtm triangle1, TriangleDtm triangle2) {
            var intersectedFigurePoints = GetIntersectedFigure(triangle1, triangle2);

            if (intersectedFigurePoints == null)
                return null;

            // Heights come from the second triangle's plane, because this figure stands for the
            // second surface.
            var projectedFigurePoints = intersectedFigurePoints.Select(p => ProjectPointToTriangle(triangle2, p)).ToList();

            List<TriangleDtm> triList = null;
            if (projectedFigurePoints.Count < 3) {
                return null;
            }
            if (projectedFigurePoints.Count == 3) {
                triList = new List<TriangleDtm>();
                TriangleDtm td = new TriangleDtm(0, 1, 2);
                td.Point0 = projectedFigurePoints[0];
                td.Point1 = projectedFigurePoints[1];
                td.Point2 = projectedFigurePoints[2];

                triList.Add(td);
            }
            else {
                var input = new InputGeometry(projectedFigurePoints.Count);
                foreach (var point in projectedFigurePoints) {
                    input.AddPoint(point.X, point.Y, point.Z);
                }

                var mesh = new TriangleNet.Mesh();
                // The overlap of two triangles is convex, so a convex triangulation of its points
                // covers it exactly without constraint segments.
                mesh.Behavior.Convex = true;
                mesh.Triangulate(input);

                triList = mesh.TrianglesDictonary.Select(t => t.Value.ToTriangleDtm_Em()).ToList();
                foreach (var tr in triList) {
                    tr.Point0 = mesh.VerticesDictionary[tr.P0].ToPoint3d_Em();
                    tr.Point1 = mesh.VerticesDictionary[tr.P1].ToPoint3d_Em();
                    tr.Point2 = mesh.VerticesDictionary[tr.P2].ToPoint3d_Em();
                }
            }

            return triList;
        }
        
        /// <summary>
        /// Clips two triangles in plan with Clipper and returns the overlap ring, snapped onto
        /// exact vertices and edge crossings, or null when they do not overlap.
        /// </summary>
        private List<Point3d> GetIntersectedFigure(TriangleDtm triangle1, TriangleDtm triangle2) {
            var xValues = new List<double>(6);
            var yValues = new List<double>(6);
            xValues.Add(triangle1.Point0.X);
            xValues.Add(triangle1.Point1.X);
            xValues.Add(triangle1.Point2.X);
            yValues.Add(triangle1.Point0.Y);
            yValues.Add(triangle1.Point1.Y);
            yValues.Add(triangle1.Point2.Y);
            xValues.Add(triangle2.Point0.X);
            xValues.Add(triangle2.Point1.X);
            xValues.Add(triangle2.Point2.X);
            yValues.Add(triangle2.Point0.Y);
            yValues.Add(triangle2.Point1.Y);
            yValues.Add(triangle2.Point2.Y);

            int transformValueX, transformValueY;

            // The shift and scale are chosen from the six vertices only, so precision adapts to
            // each pair.
            int factor = OptimalScalingFactorToInt64WithTransform(xValues, yValues, out transformValueX, out transformValueY);

            List<List<ClipperLib.IntPoint>> polygon1 = new List<List<ClipperLib.IntPoint>>(1);
            polygon1.Add(new List<ClipperLib.IntPoint>(3));
            polygon1[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle1.Point0.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle1.Point0.Y, factor, transformValueY)));
            polygon1[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle1.Point1.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle1.Point1.Y, factor, transformValueY)));
            polygon1[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle1.Point2.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle1.Point2.Y, factor, transformValueY)));

            List<List<ClipperLib.IntPoint>> polygon2 = new List<List<ClipperLib.IntPoint>>(1);
            polygon2.Add(new List<ClipperLib.IntPoint>(3));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point0.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point0.Y, factor, transformValueY)));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point1.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point1.Y, factor, transformValueY)));
            polygon2[0].Add(new ClipperLib.IntPoint(ScaleDoubleToInt64WithTransform(triangle2.Point2.X, factor, transformValueX), ScaleDoubleToInt64WithTransform(triangle2.Point2.Y, factor, transformValueY)));

            List<List<ClipperLib.IntPoint>> trianglesList = new List<List<ClipperLib.IntPoint>>();

            var clipper = new ClipperLib.Clipper();
            clipper.AddPaths(polygon1, ClipperLib.PolyType.ptSubject, true);
            clipper.AddPaths(polygon2, ClipperLib.PolyType.ptClip, true);
            clipper.Execute(ClipperLib.ClipType.ctIntersection, trianglesList, ClipperLib.PolyFillType.pftEvenOdd, ClipperLib.PolyFillType.pftEvenOdd);

            // An empty result means the triangles share no area in plan.
            if (trianglesList.Count == 0) {
                return null;
            }


            // The overlap of two convex shapes is a single polygon, so only the first path is
            // used; its points come back with Z = 0.
            var triangle = trianglesList[0].Select(el => new Point3d(ScaleInt64ToDoubleWithTransform(el.X, factor, transformValueX), ScaleInt64ToDoubleWithTransform(el.Y, factor, transformValueY), 0)).ToList();
            triangle = RemoveSimilarPoints(triangle);

            // Edge crossings are added to the candidates, together with each triangle's vertices
            // that lie inside the other.
            var intersectPoints = GetTrianglesIntersectionPoints(triangle1, triangle2);
            List<Point3d> triPoints = new List<Point3d>();
            triPoints.Add(triangle1.Point0);
            triPoints.Add(triangle1.Point1);
            triPoints.Add(triangle1.Point2);
            // triangle1's vertices are passed in the polygon role and triangle2 in the triangle
            // role, so vertices of both triangles become candidates.
            CorrectAllPointsInList(triPoints, triangle2, intersectPoints, triangle);

            return triangle;
        }

        /// <summary>
        /// Keeps the first of any group of points lying within 1e-8 of each other in 3D. It
        /// compares every pair, which is fine for the few points of a clipped triangle.
        /// </summary>
        private List<Point3d> RemoveSimilarPoints(List<Point3d> points) {
            var newPointList = new List<Point3d>();

            foreach (var point in points) {
                bool found = false;
                foreach (var newPoint in newPointList) {
                    if(Helper.DistanceBetween3dPoints(point, newPoint) < 0.00000001) {
                        found = true;
                        break;
                    }
                }
                if (!found) {
                    newPointList.Add(point);
                }
            }

            return newPointList;
        }

        /// <summary>
        /// Snaps each point onto any vertex within 1e-7 in plan, taking that vertex's height. The
        /// checks run in order, so a later vertex can override an earlier snap.
        /// </summary>
        private void CorrectPointsInList(TriangleDtm triangle, List<Point3d> points) {
            double tol = 0.0000001;
            for (int i = 0; i < points.Count; i++) {
                if (points[i].ToPoint2d_Em().GetDistanceTo(triangle.Point0.ToPoint2d_Em()) < tol) {
                    points[i] = new Point3d(triangle.Point0.X, triangle.Point0.Y, triangle.Point0.Z);
                }
                if (points[i].ToPoint2d_Em().GetDistanceTo(triangle.Point1.ToPoint2d_Em()) < tol) {
                    points[i] = new Point3d(triangle.Point1.X, triangle.Point1.Y, triangle.Point1.Z);
                }
                if (points[i].ToPoint2d_Em().GetDistanceTo(triangle.Point2.ToPoint2d_Em()) < tol) {
                    points[i] = new Point3d(triangle.Point2.X, triangle.Point2.Y, triangle.Point2.Z);
                }
            }
        }

        /// <summary>
        /// Chooses a power of ten that keeps the most fractional digits while the largest scaled
        /// value stays within 12 digits. Example: values 12.345 and 7.5 give 3 fractional digits,
        /// and 12345 has 5 digits, so the factor is 3.
        /// </summary>
        private int OptimalScalingFactorToInt64(List<double> numbers) {
            int maxFracLen = 0;
            foreach (var number in numbers) {
                double num = Math.Abs(number);
                int intPartLen = num.ToStringInvariant().Length;
                int fracLen = 0;
                var strRepOfNum = num.ToStringInvariant();
                if (strRepOfNum.Contains(".")) {
                    intPartLen--;
                    // The fraction length is taken from ToStringInvariant's text: for "12.345",
                    // the length of 6 less the dot is 5, and 5 minus the dot position 2 gives 3.
                    fracLen = intPartLen - strRepOfNum.IndexOf('.');
                }
                if (fracLen > maxFracLen) {
                    maxFracLen = fracLen;
                }
            }
            // Fractional digits are capped at 12 before the integer-length check.
            int wantedLength = 12;
            int factor = maxFracLen;
            if (maxFracLen > wantedLength) {
                factor = wantedLength;
            }

            int maxIntLen = 0;
            foreach (var number in numbers) {
                double num = Math.Abs(number) * Math.Pow(10, factor);
                int intPartLen = num.ToStringInvariant().Length;
                var strRepOfNum = num.ToStringInvariant();
                if (strRepOfNum.Contains(".")) {
                    intPartLen--;
                }
                if (intPartLen > maxIntLen) {
                    maxIntLen = intPartLen;
                }
            }

            // Each digit of overflow reduces the factor by one, and it never goes below 0.
            if (maxIntLen > wantedLength) {
                factor -= (maxIntLen - wantedLength);
                if (factor < 0)
                    factor = 0;
            }
            return factor;
        }

        /// <summary>
        /// The cast truncates toward zero after scaling.
        /// </summary>
        private long ScaleDoubleToInt64(double num, int factor) {
            return (long)(num * Math.Pow(10, factor));
        }

        private double ScaleInt64ToDouble(long num, int factor) {
            return num / Math.Pow(10, factor);
        }

        /// <summary>
        /// Same factor search as OptimalScalingFactorToInt64, run on coordinates shifted by the
        /// integer mean of each axis. Large world coordinates become small offsets, which leaves
        /// more of the 12 digits for the fraction.
        /// </summary>
        private int OptimalScalingFactorToInt64WithTransform(List<double> numbersX, List<double> numbersY, out int TransformValueX, out int TransformValueY) {
            // The sum is cast to int before the integer division. Example: 100.5, 101.25 and
            // 102.75 sum to 304.5, which casts to 304 and divides to 101.
            int TransformValueXTemp = (int)numbersX.Sum() / numbersX.Count;
            int TransformValueYTemp = (int)numbersY.Sum() / numbersY.Count;

            TransformValueX = TransformValueXTemp;
            TransformValueY = TransformValueYTemp;

            // X and Y offsets share one factor, so both axes keep the same scale inside Clipper.
            // In the example, the offsets -0.5, 0.25 and 1.75 give a factor of 2.
            List<double> numbers = numbersX.Select(n => n - TransformValueXTemp).ToList();
            numbers.AddRange(numbersY.Select(n => n - TransformValueYTemp).ToList());

            int maxFracLen = 0;
            foreach (var number in numbers) {
                double num = Math.Abs(number);
                int intPartLen = num.ToStringInvariant().Length;
                int fracLen = 0;
                var strRepOfNum = num.ToStringInvariant();
                if (strRepOfNum.Contains(".")) {
                    intPartLen--;
                    fracLen = intPartLen - strRepOfNum.IndexOf('.');
                }
                if (fracLen > maxFracLen) {
                    maxFracLen = fracLen;
                }
            }
            int wantedLength = 12;
            int factor = maxFracLen;
            if (maxFracLen > wantedLength) {
                factor = wantedLength;
            }

            int maxIntLen = 0;
            foreach (var number in numbers) {
                double num = Math.Abs(number) * Math.Pow(10, factor);
                int intPartLen = num.ToStringInvariant().Length;
                var strRepOfNum = num.ToStringInvariant();
                if (strRepOfNum.Contains(".")) {
                    intPartLen--;
                }
                if (intPartLen > maxIntLen) {
                    maxIntLen = intPartLen;
                }
            }

            if (maxIntLen > wantedLength) {
                factor -= (maxIntLen - wantedLength);
                if (factor < 0)
                    factor = 0;
            }
            return factor;
        }

        /// <summary>
        /// Example: 100.5 with shift 101 and factor 2 gives (100.5 - 101)·100 = -50.
        /// </summary>
        private long ScaleDoubleToInt64WithTransform(double num, int factor, int transformValue) {
            return (long)((num - transformValue) * Math.Pow(10, factor));
        }

        /// <summary>
        /// Inverse of the scaling: -50 with factor 2 and shift 101 gives -0.5 + 101 = 100.5.
        /// </summary>
        private double ScaleInt64ToDoubleWithTransform(long num, int factor, int transformValue) {
            return num / Math.Pow(10, factor) + transformValue;
        }

        /// <summary>
        /// Sum of the triangles' prism volumes above _zMinGlobal; an empty list gives 0.
        /// </summary>
        private double CalculateTrianglesMass(List<TriangleDtm> triangles) {
            double volume = 0;
            foreach (var triangle in triangles) {
                double threePointVolume = CalculateTriangleMass(triangle);

                volume += threePointVolume;
            }
            return volume;
        }

        /// <summary>
        /// Volume of the prism between the triangle and the datum plane: plan area times the mean
        /// of the vertex heights above _zMinGlobal. For a planar triangle this is exact. Example:
        /// area 10 with Z values 5, 6 and 7 and datum 3 gives (18 - 9)/3 = 3, so the volume is 30.
        /// </summary>
        private double CalculateTriangleMass(TriangleDtm triangle) {
            double minZ = triangle.Point0.Z;
            double maxZ = triangle.Point0.Z;

            if (triangle.Point1.Z < minZ)
                minZ = triangle.Point1.Z;
            if (triangle.Point2.Z < minZ)
                minZ = triangle.Point2.Z;
            if (triangle.Point1.Z > maxZ)
                maxZ = triangle.Point1.Z;
            if (triangle.Point2.Z > maxZ)
                maxZ = triangle.Point2.Z;

            double surface = TriangleAreaByPoints(triangle.Point0, triangle.Point1, triangle.Point2);
            // Vertices below the datum give negative heights, so such parts reduce the volume.
            double middleHeight = (triangle.Point0.Z + triangle.Point1.Z + triangle.Point2.Z - 3 * _zMinGlobal) / 3;

            return surface * middleHeight;
        }

        /// <summary>
        /// Same prism volume as the overload above, and also returns the plan area and the true
        /// sloped area.
        /// </summary>
        private double CalculateTriangleMass(TriangleDtm triangle, out double surface2D, out double surface3D) {
            double minZ = triangle.Point0.Z;
            double maxZ = triangle.Point0.Z;

            if (triangle.Point1.Z < minZ)
                minZ = triangle.Point1.Z;
            if (triangle.Point2.Z < minZ)
                minZ = triangle.Point2.Z;
            if (triangle.Point1.Z > maxZ)
                maxZ = triangle.Point1.Z;
            if (triangle.Point2.Z > maxZ)
                maxZ = triangle.Point2.Z;

            double surface = TriangleAreaByPoints(triangle.Point0, triangle.Point1, triangle.Point2);
            double middleHeight = (triangle.Point0.Z + triangle.Point1.Z + triangle.Point2.Z - 3 * _zMinGlobal) / 3;

            surface2D = surface;
            // The 3D area is at least the plan area, and the two are equal only for a level
            // triangle.
            surface3D = TriangleAreaByPoints3D(triangle.Point0, triangle.Point1, triangle.Point2);


            return surface * middleHeight;
        }

        /// <summary>
        /// Finds the 3D segment where two triangles cross. It returns null when they do not cross,
        /// or when the crossing is a single point or shorter than 1e-7. The segment's ends are then
        /// moved onto the points where triangle1's edges pierce triangle2.
        /// </summary>
        private LineInfo3D IntersectTwoTriangles(TriangleDtm triangle1, TriangleDtm triangle2) {
            double[] P0 = { triangle1.Point0.X, triangle1.Point0.Y, triangle1.Point0.Z };
            double[] P1 = { triangle1.Point1.X, triangle1.Point1.Y, triangle1.Point1.Z };
            double[] P2 = { triangle1.Point2.X, triangle1.Point2.Y, triangle1.Point2.Z };
            double[] Q0 = { triangle2.Point0.X, triangle2.Point0.Y, triangle2.Point0.Z };
            double[] Q1 = { triangle2.Point1.X, triangle2.Point1.Y, triangle2.Point1.Z };
            double[] Q2 = { triangle2.Point2.X, triangle2.Point2.Y, triangle2.Point2.Z };

            int coplanar = 0;
            double[] intersectionSegment1 = new double[3];
            double[] intersectionSegment2 = new double[3];
            bool isectsegIsTrue = false;

            // The routine fills the two endpoint arrays and sets isectsegIsTrue when it produced a
            // segment; coplanar is returned as well.
            _intersectionAlgorithm.tri_tri_intersect_with_isectline(P0, P1, P2, Q0, Q1, Q2, ref coplanar, intersectionSegment1, intersectionSegment2, ref isectsegIsTrue);

            if (isectsegIsTrue) {
                // An exact single point is rejected first; the distance test below also catches
                // near-degenerate segments.
                if (intersectionSegment1[0] == intersectionSegment2[0] && intersectionSegment1[1] == intersectionSegment2[1] && intersectionSegment1[2] == intersectionSegment2[2])
                    return null;
                if (Helper.DistanceBetween3dPoints(new Point3d(intersectionSegment1[0], intersectionSegment1[1], intersectionSegment1[2]), new Point3d(intersectionSegment2[0], intersectionSegment2[1], intersectionSegment2[2])) < 0.0000001)
                    return null;

                var line = new LineInfo3D(new Point3d(intersectionSegment1[0], intersectionSegment1[1], intersectionSegment1[2]), new Point3d(intersectionSegment2[0], intersectionSegment2[1], intersectionSegment2[2]));

                // Snapping puts the ends exactly on triangle1's edges, so chaining and the piece
                // splitter find them on the figure's border.
                SnapLinePointsTriangleIntersection(triangle1, triangle2, line);
                return line;
            }

            return null;
        }

        /// <summary>
        /// For each edge of triangle1 that hits triangle2, the segment end nearer the hit point is
        /// replaced with it. The line object is changed in place, and a later edge can move an end
        /// set by an earlier one.
        /// </summary>
        private void SnapLinePointsTriangleIntersection(TriangleDtm triangle1, TriangleDtm triangle2, LineInfo3D line) {
            Point3d intersectionPoint;
            if (LineSegmentAndTriangleIntersection(triangle2, new LineInfo3D(triangle1.Point0, triangle1.Point1), out intersectionPoint)) {
                if (Helper.DistanceBetween3dPoints(line.StartPoint, intersectionPoint) < Helper.DistanceBetween3dPoints(line.EndPoint, intersectionPoint)) {
                    line.StartPoint = intersectionPoint;
                }
                else {
                    line.EndPoint = intersectionPoint;
                }
            }

            if (LineSegmentAndTriangleIntersection(triangle2, new LineInfo3D(triangle1.Point1, triangle1.Point2), out intersectionPoint)) {
                if (Helper.DistanceBetween3dPoints(line.StartPoint, intersectionPoint) < Helper.DistanceBetween3dPoints(line.EndPoint, intersectionPoint)) {
                    line.StartPoint = intersectionPoint;
                }
                else {
                    line.EndPoint = intersectionPoint;
                }
            }

            if (LineSegmentAndTriangleIntersection(triangle2, new LineInfo3D(triangle1.Point2, triangle1.Point0), out intersectionPoint)) {
                if (Helper.DistanceBetween3dPoints(line.StartPoint, intersectionPoint) < Helper.DistanceBetween3dPoints(line.EndPoint, intersectionPoint)) {
                    line.StartPoint = intersectionPoint;
                }
                else {
                    line.EndPoint = intersectionPoint;
                }
            }
        }

        /// <summary>
        /// Casts a ray from the segment's EndPoint along its unit vector and accepts a hit on the
        /// triangle no farther away than the segment's length. On a miss, the out point is a
        /// default Point3d and the result is false.
        /// </summary>
        private bool LineSegmentAndTriangleIntersection(TriangleDtm triangle, LineInfo3D lineSegment, out Point3d intersectionPoint) {
            Vector3d vector = lineSegment.GetVector3d().GetNormal();
            Point3d origin = lineSegment.EndPoint;
            Point3d vertex0 = triangle.Point0;
            Point3d vertex1 = triangle.Point1;
            Point3d vertex2 = triangle.Point2;

            double? distance;
            Helper.RayIntersectsTriangle(vector, origin, vertex0, vertex1, vertex2, out distance);

            if (!distance.HasValue) {
                intersectionPoint = new Point3d();
                return false;
            }

            double rayLength = distance.Value;

            double segmentLength = Helper.DistanceBetween3dPoints(lineSegment.StartPoint, lineSegment.EndPoint);

            // Hits beyond the segment's length fall outside the edge and are ignored.
            if (rayLength > segmentLength) {
                intersectionPoint = new Point3d();
                return false;
            }
            Point3d intersect = origin + vector * rayLength;

            intersectionPoint = intersect;
            return true;
        }

        /// <summary>
        /// Cuts each open polyline of three or more points at its first interior point that equals
        /// a triangle vertex in plan. Example: [A, V, B, C], with V a vertex, becomes [A, V] and
        /// [V, B, C]. Only the first such vertex is used, and closed loops and two-point lines pass
        /// through unchanged.
        /// </summary>
        private List<List<Point3d>> SplitIntersectionListOnTrianglePoints(List<List<Point3d>> intersectionLineList, List<Point3d> triangle) {
            if (intersectionLineList == null || intersectionLineList.Count == 0)
                return intersectionLineList;
            var retSplitedIntersectionList = new List<List<Point3d>>();

            foreach (var line in intersectionLineList) {
                if (line.Count < 3) {
                    retSplitedIntersectionList.Add(line);
                    continue;
                }
                if (line.First() == line.Last()) {
                    retSplitedIntersectionList.Add(line);
                    continue;
                }

                int breakPoint = -1;
                // End points are skipped, because a polyline already ending on a vertex needs no
                // cut.
                for (int i = 1; i < line.Count - 1; i++) {
                    if (line[i].ToPoint2d_Em() == triangle[0].ToPoint2d_Em() || line[i].ToPoint2d_Em() == triangle[1].ToPoint2d_Em() || line[i].ToPoint2d_Em() == triangle[2].ToPoint2d_Em()) {
                        breakPoint = i;
                        break;
                    }
                }

                if (breakPoint == -1) {
                    retSplitedIntersectionList.Add(line);
                    continue;
                }

                // Both parts keep the break point, so each one ends on the border.
                retSplitedIntersectionList.Add(line.GetRange(0, breakPoint + 1));
                retSplitedIntersectionList.Add(line.GetRange(breakPoint, line.Count - breakPoint));
            }

            return retSplitedIntersectionList;
        }

        /// <summary>
        /// Chains loose segments into polylines by exact endpoint equality and removes them from
        /// the input list as it goes. A chain is closed once no segment fits, and the next unused
        /// segment starts a new one. A ring of segments ends with its first point equal to its
        /// last, which the splitter treats as an island.
        /// </summary>
        private List<List<Point3d>> SortIntersectionList(List<LineInfo3D> intersectionLineList) {
            if (intersectionLineList.Count == 0)
                return null;

            List<List<Point3d>> sortedLines = new List<List<Point3d>>();

            int sortedLinesIndex = 0;

            sortedLines.Add(new List<Point3d>());
            var firstLine = intersectionLineList.First();
            intersectionLineList.RemoveAt(0);
            sortedLines[0].Add(firstLine.StartPoint);
            sortedLines[0].Add(firstLine.EndPoint);

            while (true) {
                if (intersectionLineList.Count == 0) {
                    break;
                }
                bool found = false;
                int index = 0;
                for (int i = 0; i < intersectionLineList.Count; i++) {
                    Point3d newPoint;
                    bool onEnd;
                    // Only the current chain is extended; chains already closed are never joined
                    // again, so a segment belonging to an earlier chain would start a new one.
                    if (DoesLinesConnect(sortedLines[sortedLinesIndex], intersectionLineList[i], out newPoint, out onEnd)) {
                        found = true;
                        index = i;
                        if (onEnd) {
                            sortedLines[sortedLinesIndex].Add(newPoint);
                        }
                        else {
                            sortedLines[sortedLinesIndex].Insert(0, newPoint);
                        }
                        break;
                    }
                }
                if (found) {
                    intersectionLineList.RemoveAt(index);
                    continue;
                }
                // The next chain starts from whichever segment remains first in the list.
                var newFirstLine = intersectionLineList.First();
                intersectionLineList.RemoveAt(0);
                sortedLinesIndex++;
                sortedLines.Add(new List<Point3d>());
                sortedLines[sortedLinesIndex].Add(newFirstLine.StartPoint);
                sortedLines[sortedLinesIndex].Add(newFirstLine.EndPoint);
            }

            return sortedLines;
        }

        /// <summary>
        /// Two lines overlap when their plan endpoints match within 1e-7 in either direction;
        /// otherwise the result falls back to Teigha's collinearity test on the infinite lines.
        /// </summary>
        public bool AreLinesOverlaping2(LineInfo3D line1, LineInfo3D line2) {
            double tol = 0.0000001;
            if (line1.StartPoint2D.GetDistanceTo(line2.StartPoint2D) < tol && line1.EndPoint2D.GetDistanceTo(line2.EndPoint2D) < tol) {
                return true;
            }
            if (line1.StartPoint2D.GetDistanceTo(line2.EndPoint2D) < tol && line1.EndPoint2D.GetDistanceTo(line2.StartPoint2D) < tol) {
                return true;
            }

            Line2d linestoEvaluate1 = new Line2d(line1.StartPoint2D, line1.EndPoint2D);
            Line2d linestoEvaluate2 = new Line2d(line2.StartPoint2D, line2.EndPoint2D);

            bool overlapped = linestoEvaluate1.IsColinearTo(linestoEvaluate2);

            return overlapped;
        }

        /// <summary>
        /// Overlap by area: the two triangles formed by each end of line1 with line2 must have a
        /// combined plan area under 5e-8. Coincident points are merged, and a set with fewer than
        /// three distinct points adds 0.
        /// </summary>
        public bool AreLinesOverlaping3(LineInfo3D line1, LineInfo3D line2) {
            double tol = 0.00000005;

            var triPoints = new List<Point2d>();
            triPoints.Add(line1.StartPoint2D);
            triPoints.Add(line2.StartPoint2D);
            triPoints.Add(line2.EndPoint2D);

            triPoints = triPoints.Distinct().ToList();

            double ar1 = 0;

            if (triPoints.Count == 3)
                ar1 = TriangleAreaByPoints(triPoints);

            triPoints.Clear();

            triPoints.Add(line1.EndPoint2D);
            triPoints.Add(line2.StartPoint2D);
            triPoints.Add(line2.EndPoint2D);

            triPoints = triPoints.Distinct().ToList();

            double ar2 = 0;

            if (triPoints.Count == 3)
                ar2 = TriangleAreaByPoints(triPoints);

            if (ar1 + ar2 < tol) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when both plan ends of line1 lie within 1e-8 of the infinite line through line2.
        /// Collinear segments that do not overlap also return true.
        /// </summary>
        public bool AreLinesOverlaping(LineInfo3D line1, LineInfo3D line2) {
            double tol = 0.00000001;

            Line2d line = new Line2d(line2.StartPoint2D, line2.EndPoint2D);
            double dist1 = line.GetDistanceTo(line1.StartPoint2D);
            double dist2 = line.GetDistanceTo(line1.EndPoint2D);

            if (dist1 < tol && dist2 < tol) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shoelace formula on three plan points. Example: (0,0), (4,0), (0,3) gives |0·(0-3) +
        /// 4·(3-0) + 0·(0-0)|/2 = 6.
        /// </summary>
        public double TriangleAreaByPoints(List<Point2d> points) {
            Point2d pt1 = points[0];
            Point2d pt2 = points[1];
            Point2d pt3 = points[2];

            return Math.Abs((pt1.X * (pt2.Y - pt3.Y) + pt2.X * (pt3.Y - pt1.Y) + pt3.X * (pt1.Y - pt2.Y)) / 2);
        }

        /// <summary>
        /// Same shoelace area, with heights ignored.
        /// </summary>
        public double TriangleAreaByPoints(Point3d p1, Point3d p2, Point3d p3) {
            Point2d pt1 = p1.ToPoint2d_Em();
            Point2d pt2 = p2.ToPoint2d_Em();
            Point2d pt3 = p3.ToPoint2d_Em();

            return Math.Abs((pt1.X * (pt2.Y - pt3.Y) + pt2.X * (pt3.Y - pt1.Y) + pt3.X * (pt1.Y - pt2.Y)) / 2);
        }
        /// <summary>
        /// True area as half the length of the cross product of two edges. Example: (0,0,0),
        /// (4,0,0), (0,3,3) gives (0, -12, 12), whose length is 12·√2, so the area is about 8.49,
        /// against a plan area of 6.
        /// </summary>
        public double TriangleAreaByPoints3D(Point3d p1, Point3d p2, Point3d p3) {
            Point3d pt1 = p1;
            Point3d pt2 = p2;
            Point3d pt3 = p3;

            var areaVector = pt1 - pt2;
            areaVector = areaVector.CrossProduct(pt1 - pt3);

            return areaVector.Length / 2;
        }

        /// <summary>
        /// Records the triangle for the rebuilt model, then draws it as a solid in model space on
        /// the zero, fill or cut layer for this model pair. Each call opens and commits its own
        /// transaction.
        /// </summary>
        private void DrawSolidFromTriangle(TriangleDtm triangle, double cut, double fill) {
            solidTriangles.Add(triangle);

            // Equal nonzero cut and fill pass neither comparison, so such a triangle also stays in
            // class 0.
            int type = 0; //no difference type
            
            if (cut == 0 && fill == 0)
                type = 0;

            if (fill > cut)
                type = 1; //so its fill
            if (cut > fill)
                type = 2; //so its cut

            using (Transaction tr = Helper.database.TransactionManager.StartTransaction()) {
                BlockTable bt = tr.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;

                // Open the Block table record Model space for write
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                OpenMode.ForWrite) as BlockTableRecord;
                using (Solid solid = new Solid()) {
                    solid.SetPointAt(0, triangle.Point0);
                    solid.SetPointAt(1, triangle.Point1);
                    solid.SetPointAt(2, triangle.Point2);
                    // The fourth corner repeats the third, which makes the four-point solid a
                    // triangle.
                    solid.SetPointAt(3, triangle.Point2);

                    if (type == 0) {
                        // The layer is created or reused on every call before it is assigned, so
                        // the first triangle of each class creates it.
                        Helper.CreateAndAssignALayer("123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen", Color.FromRgb(255, 241, 198));
                        solid.Layer = "123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen";
                    }
                    else if (type == 1) {
                        Helper.CreateAndAssignALayer("123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag", Color.FromRgb(228, 253, 213));
                        solid.Layer = "123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag";
                    }
                    else if (type == 2) {
                        Helper.CreateAndAssignALayer("123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag", Color.FromRgb(253, 209, 208));
                        solid.Layer = "123_DGM_Layout_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag";
                    }

                    btr.AppendEntity(solid);
                    tr.AddNewlyCreatedDBObject(solid, true);
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Single-model counterpart: every triangle goes onto one layer named after the model, and
        /// nothing is recorded in solidTriangles.
        /// </summary>
        private void DrawSolidFromTriangleSingleDtm(TriangleDtm triangle) {
            using (Transaction tr = Helper.database.TransactionManager.StartTransaction()) {
                BlockTable bt = tr.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;

                // Open the Block table record Model space for write
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace],
                                                OpenMode.ForWrite) as BlockTableRecord;
                using (Solid solid = new Solid()) {
                    solid.SetPointAt(0, triangle.Point0);
                    solid.SetPointAt(1, triangle.Point1);
                    solid.SetPointAt(2, triangle.Point2);
                    solid.SetPointAt(3, triangle.Point2);

                    Helper.CreateAndAssignALayer("123_DGM_Layout_" + _dtmName1 + "_Flächen", Color.FromRgb(253, 209, 208));
                    solid.Layer = "123_DGM_Layout_" + _dtmName1 + "_Flächen";

                    btr.AppendEntity(solid);
                    tr.AddNewlyCreatedDBObject(solid, true);
                }
                tr.Commit();
            }
        }
        /// <summary>
        /// The info panel is always drawn; the text file only when ReportFile is set.
        /// </summary>
        private void CreateSingleDtmReports(DtmObject firstDtm, double surface2D, double surface3D) {
            if (ReportFile) {
                CreateSignleTextReport(firstDtm);
            }

            CreateInfoPanelSingleDtm(surface2D, surface3D);
        }
        /// <summary>
        /// Writes the point list, the triangle list and the per-triangle areas for one model.
        /// Points are numbered from 1000001 upward.
        /// </summary>
        private void CreateSignleTextReport(DtmObject firstDtm) {
            StringBuilder sb = new StringBuilder();

            TextReportHeaderSingleDtm(sb);
            TextReportDtmPoints(firstDtm, "Horizont: " + firstDtm.Name, sb, 1000000);

            TextReportTrianglesHeader(sb);

            TextReportDtmTriangles(firstDtm, firstDtm.Name, sb, 1000000);

            TextReportTrianglesMassHeader(sb);

            TextReportDtmTrianglesMass(firstDtm, firstDtm.Name, sb, 1000000);

            string filePath = FilePath;

            // The whole report is built in memory first and then written in one call.
            File.WriteAllText(filePath, sb.ToString());
        }

        /// <summary>
        /// Same split as CreateSingleDtmReports: the file is optional, the panel always drawn.
        /// </summary>
        private void CreateReports(DtmObject firstDtm, DtmObject secondDtm, double fillMass, double cutMass, double fillSurface2D, double fillSurface3D, double cutSurface2D, double cutSurface3D, double sameSurface2D, double sameSurface3D) {
            if (ReportFile) {
                CreateTextReports(firstDtm, secondDtm, fillMass, cutMass, fillSurface2D, fillSurface3D, cutSurface2D, cutSurface3D, sameSurface2D, sameSurface3D);
            }

            CreateInfoPanel(fillMass, cutMass, fillSurface2D, fillSurface3D, cutSurface2D, cutSurface3D, sameSurface2D, sameSurface3D);
        }

        /// <summary>
        /// Both models are listed in the same layout, followed by the fill, cut and zero totals.
        /// </summary>
        private void CreateTextReports(DtmObject firstDtm, DtmObject secondDtm, double fillMass, double cutMass, double fillSurface2D, double fillSurface3D, double cutSurface2D, double cutSurface3D, double sameSurface2D, double sameSurface3D) {
            StringBuilder sb = new StringBuilder();

            TextReportHeader(sb);
            TextReportDtmPoints(firstDtm, "Horizont: " + firstDtm.Name, sb, 1000000);
            // The second model is numbered from 2000001, so its point numbers never collide with
            // the first model's while each has fewer than a million points.
            TextReportDtmPoints(secondDtm, secondDtm.Name, sb, 2000000);

            TextReportTrianglesHeader(sb);

            TextReportDtmTriangles(firstDtm, firstDtm.Name, sb, 1000000);
            TextReportDtmTriangles(secondDtm, secondDtm.Name, sb, 2000000);

            TextReportTrianglesMassHeader(sb);

            TextReportDtmTrianglesMass(firstDtm, firstDtm.Name, sb, 1000000);
            TextReportDtmTrianglesMass(secondDtm, secondDtm.Name, sb, 2000000);

            //Results
            TextReportResults(sb, fillMass, cutMass, fillSurface2D, fillSurface3D, cutSurface2D, cutSurface3D, sameSurface2D, sameSurface3D);

            string filePath = FilePath;

            File.WriteAllText(filePath, sb.ToString());
        }

        private void TextReportHeader(StringBuilder text) {
            text.Append("\tMassen und Oberflächen aus Prismen    * REB-VB 22.013 *" + "\r\n" + "\r\n" + "\tKoordinatenverzeichnis");
        }

        private void TextReportHeaderSingleDtm(StringBuilder text) {
            text.Append("\tOberflächen aus Prismen    * REB-VB 22.013 *" + "\r\n" + "\r\n" + "\tKoordinatenverzeichnis");
        }

        /// <summary>
        /// Lists the vertices as baseValue plus a running number from 1, two points per row, with Y
        /// printed before X and values rounded to three decimals.
        /// </summary>
        private void TextReportDtmPoints(DtmObject dtm, string name, StringBuilder text, int baseValue) {
            text.Append("\r\n" + "\r\n" + "\t" + name + "\r\n" + "\r\n" + "Punkt Nr." + "Y".PadLeft(14) + "X".PadLeft(14) + "Z".PadLeft(14) + "Punkt Nr.".PadLeft(14) + "Y".PadLeft(14) + "X".PadLeft(14) + "Z".PadLeft(14) + "\r\n" + "\r\n");

            int num = 1;
            foreach (var point in dtm.Vertices) {
                // A line break follows every second point, so an odd count leaves the last row
                // open.
                text.Append((baseValue + num).ToString().PadLeft(9) + DoubleHelper.ToStringInvariant(Math.Round(point.Value.Y, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(14) + DoubleHelper.ToStringInvariant(Math.Round(point.Value.X, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(14) + DoubleHelper.ToStringInvariant(Math.Round(point.Value.Z, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(14) + "     ");
                if (num % 2 == 0) {
                    text.Append("\r\n");
                }
                num++;
            }

        }

        private void TextReportTrianglesHeader(StringBuilder text) {
            text.Append("\r\n" + "\r\n" + "\r\n" + "\tDreiecksmaschen der Horizonte" + "\r\n" + "\r\n" + "KZ".PadLeft(4) + "Lfd.Nr.".PadLeft(8) + "Punkt 1".PadLeft(11) + "Punkt 2".PadLeft(11) + "Punkt 3".PadLeft(11) + "\r\n" + "\r\n");
        }

        /// <summary>
        /// Vertex columns print baseValue + index + 1. These match the point list only when
        /// Vertices enumerate in index order starting at 0.
        /// </summary>
        private void TextReportDtmTriangles(DtmObject dtm, string name, StringBuilder text, int baseValue) {
            int num = 1;
            foreach (var bindTriangle in dtm.Triangles) {
                text.Append(name.PadLeft(4) + num.ToString().PadLeft(8) + (baseValue + bindTriangle.Value.P0 + 1).ToString().PadLeft(11) + (baseValue + bindTriangle.Value.P1 + 1).ToString().PadLeft(11) + (baseValue + bindTriangle.Value.P2 + 1).ToString().PadLeft(11) + "\r\n");
                num++;
            }
        }

        private void TextReportTrianglesMassHeader(StringBuilder text) {
            text.Append("\r\n" + "\r\n" + "\tBerechnungsprotokoll/Ergebnisse" + "\r\n" + "\r\n");
        }

        /// <summary>
        /// Prints each triangle's mean height above the datum, plan area, 3D area and prism volume,
        /// followed by a row of totals.
        /// </summary>
        private void TextReportDtmTrianglesMass(DtmObject dtm, string name, StringBuilder text, int baseValue) {
            text.Append("\t" + "Horizont " + name + "\r\n" + "\r\n");

            text.Append("KZ".PadLeft(4) + "Lfd.Nr.".PadLeft(8) + "Punkt 1".PadLeft(11) + "Punkt 2".PadLeft(11) + "Punkt 3".PadLeft(11));

            text.Append("Mittl. Höhe".PadLeft(13) + "Grundfläche".PadLeft(15) + "Deckfläche".PadLeft(15) + "Volumen".PadLeft(20) + "\r\n" + "\r\n");

            double sumSurface2D = 0;
            double sumSurface3D = 0;
            double sumVolume = 0;

            int num = 1;
            foreach (var triangle in dtm.Triangles) {
                text.Append(name.PadLeft(4) + num.ToString().PadLeft(8) + (baseValue + triangle.Value.P0 + 1).ToString().PadLeft(11) + (baseValue + triangle.Value.P1 + 1).ToString().PadLeft(11) + (baseValue + triangle.Value.P2 + 1).ToString().PadLeft(11));

                double midHeight, surface2D, surface3D, volume;
                CalculateTriangleMassReport(triangle.Value, out midHeight, out surface2D, out surface3D, out volume);
                sumSurface2D += surface2D;
                sumSurface3D += surface3D;
                sumVolume += volume;

                text.Append(DoubleHelper.ToStringInvariant(Math.Round(midHeight, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(13) + DoubleHelper.ToStringInvariant(Math.Round(surface2D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(15) + DoubleHelper.ToStringInvariant(Math.Round(surface3D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(15) + DoubleHelper.ToStringInvariant(Math.Round(volume, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(20) + "\r\n");
                num++;
            }
            // The totals are summed from unrounded values, so they can differ from the sum of the
            // rounded rows in the last digit.
            text.Append("\r\n" + "Gesamt".PadLeft(58) + DoubleHelper.ToStringInvariant(Math.Round(sumSurface2D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(15) + DoubleHelper.ToStringInvariant(Math.Round(sumSurface3D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(15) + DoubleHelper.ToStringInvariant(Math.Round(sumVolume, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(20) + "\r\n" + "\r\n" + "\r\n");
        }

        /// <summary>
        /// Prints the fill, cut and zero results in one column, right-aligned to the widest
        /// formatted number.
        /// </summary>
        private void TextReportResults(StringBuilder text, double fillMass, double cutMass, double fillSurface2D, double fillSurface3D, double cutSurface2D, double cutSurface3D, double sameSurface2D, double sameSurface3D) {
            text.Append("\tErgebnisse" + "\r\n" + "\r\n");

            // The width is measured on the unrounded value formatted with three decimals, which
            // has the same length as the rounded output except where rounding adds a digit.
            int longestLabel = DoubleHelper.ToStringInvariant(fillMass, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(cutMass, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(cutMass, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(fillSurface2D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(fillSurface2D, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(fillSurface3D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(fillSurface3D, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(cutSurface2D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(cutSurface2D, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(cutSurface3D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(cutSurface3D, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(sameSurface2D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(sameSurface2D, "0.000").Length;
            if (longestLabel < DoubleHelper.ToStringInvariant(sameSurface3D, "0.000").Length)
                longestLabel = DoubleHelper.ToStringInvariant(sameSurface3D, "0.000").Length;

            text.Append("  Auftragsvolumen: " + DoubleHelper.ToStringInvariant(Math.Round(fillMass, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n");
            text.Append("  Deckfläche 3D:   " + DoubleHelper.ToStringInvariant(Math.Round(fillSurface3D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n");
            text.Append("  Grundfläche 2D:  " + DoubleHelper.ToStringInvariant(Math.Round(fillSurface2D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n" + "\r\n");

            text.Append("  Abtragsvolumen:  " + DoubleHelper.ToStringInvariant(Math.Round(cutMass, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n");
            text.Append("  Deckfläche 3D:   " + DoubleHelper.ToStringInvariant(Math.Round(cutSurface3D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n");
            text.Append("  Grundfläche 2D:  " + DoubleHelper.ToStringInvariant(Math.Round(cutSurface2D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n" + "\r\n");

            text.Append("  Nullflächen 3D:  " + DoubleHelper.ToStringInvariant(Math.Round(sameSurface3D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n");
            text.Append("  Nullflächen 2D:  " + DoubleHelper.ToStringInvariant(Math.Round(sameSurface2D, 3, MidpointRounding.AwayFromZero), "0.000").PadLeft(longestLabel) + "\r\n" + "\r\n");
        }

        /// <summary>
        /// Mean vertex height above _zMinGlobal; a triangle with all three heights on the datum
        /// gives 0.
        /// </summary>
        public double CalculateTriangleMiddleHeight(TriangleDtm triangle) {
            double middleHeight = (triangle.Point0.Z + triangle.Point1.Z + triangle.Point2.Z - 3 * _zMinGlobal) / 3;

            return middleHeight;
        }

        /// <summary>
        /// Report form of the prism calculation: the mean height, plan area, 3D area and volume of
        /// one triangle, with the volume equal to plan area times mean height.
        /// </summary>
        private void CalculateTriangleMassReport(TriangleDtm triangle, out double midHeight, out double surface2D, out double surface3D, out double volume) {
            double minZ = triangle.Point0.Z;
            double maxZ = triangle.Point0.Z;

            if (triangle.Point1.Z < minZ)
                minZ = triangle.Point1.Z;
            if (triangle.Point2.Z < minZ)
                minZ = triangle.Point2.Z;
            if (triangle.Point1.Z > maxZ)
                maxZ = triangle.Point1.Z;
            if (triangle.Point2.Z > maxZ)
                maxZ = triangle.Point2.Z;

            double surface = TriangleAreaByPoints(triangle.Point0, triangle.Point1, triangle.Point2);
            double middleHeight = CalculateTriangleMiddleHeight(triangle);
            double vol = surface * middleHeight;

            midHeight = middleHeight;
            surface2D = surface;
            surface3D = TriangleAreaByPoints3D(triangle.Point0, triangle.Point1, triangle.Point2);
            volume = vol;
        }

        /// <summary>
        /// Draws the result panel relative to the picked point: a title at 8 units right of it,
        /// text rows going down at fixed offsets, and a colored swatch 6 by 4 units with a frame
        /// beside each group. The layer names include both model names.
        /// </summary>
        private void CreateInfoPanel(double fillMass, double cutMass, double fillSurface2D, double fillSurface3D, double cutSurface2D, double cutSurface3D, double sameSurface2D, double sameSurface3D) {
            Color textColor = DTMColors.Text;

            Helper.DrawText("Massenberechnung REB 22.013 - Prismenmethode", (_infoPosition + Vector2d.XAxis * 8).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Text", textColor, 1);
            // Rounds half away from zero to three decimals before formatting, matching the text
            // report.
            Func<double, string> convertToString = (d) => {
                string rounded = Math.Round(d, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000");
                return rounded;
            };
            Helper.DrawText("Auftragsvolumen: " + convertToString(fillMass), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 3).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag", textColor, 1);
            Helper.DrawText("Deckfläche 3D: " + convertToString(fillSurface3D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 5).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag", textColor, 1);
            Helper.DrawText("Grundfläche 2D: " + convertToString(fillSurface2D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 7).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag", textColor, 1);

            Helper.DrawText("Abtragsvolumen: " + convertToString(cutMass), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 10).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag", textColor, 1);
            Helper.DrawText("Deckfläche 3D: " + convertToString(cutSurface3D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 12).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag", textColor, 1);
            Helper.DrawText("Grundfläche 2D: " + convertToString(cutSurface2D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 14).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag", textColor, 1);

            Helper.DrawText("Nullflächen 3D: " + convertToString(sameSurface3D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 17).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen", textColor, 1);
            Helper.DrawText("Nullflächen 2D: " + convertToString(sameSurface2D), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 19).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen", textColor, 1);

            // The swatch corners are placed on the left of the picked point; text at x + 8 leaves
            // a gap after the 6-unit swatch.
            Point3d two = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 2).ToPoint3d_Em();
            Point3d three = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 2).ToPoint3d_Em();
            Point3d four = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 6).ToPoint3d_Em();
            Point3d one = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 6).ToPoint3d_Em();
            Helper.DrawSolid(two, three, one, four, Color.FromRgb(228, 253, 213), "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag");
            var polyPoints = new Point3d[] { two, three, four, one, two }.ToList();
            Helper.DrawPolylineWithElevation(polyPoints, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Auftrag", DTMColors.Entity, 0);

            two = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 9).ToPoint3d_Em();
            three = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 9).ToPoint3d_Em();
            four = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 13).ToPoint3d_Em();
            one = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 13).ToPoint3d_Em();
            Helper.DrawSolid(two, three, one, four, Color.FromRgb(253, 209, 208), "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag");
            polyPoints = new Point3d[] { two, three, four, one, two }.ToList();
            Helper.DrawPolylineWithElevation(polyPoints, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Abtrag", DTMColors.Entity, 0);

            two = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 16).ToPoint3d_Em();
            three = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 16).ToPoint3d_Em();
            four = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 20).ToPoint3d_Em();
            one = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 20).ToPoint3d_Em();
            Helper.DrawSolid(two, three, one, four, Color.FromRgb(255, 241, 198), "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen");
            polyPoints = new Point3d[] { two, three, four, one, two }.ToList();
            Helper.DrawPolylineWithElevation(polyPoints, "123_DGM_InfoTXT_" + _dtmName1 + "_" + _dtmName2 + "_Nullflächen", DTMColors.Entity, 0);

        }

        /// <summary>
        /// Single-model panel: a title, the two area totals and one swatch, all on the model's area
        /// layer.
        /// </summary>
        private void CreateInfoPanelSingleDtm(double surface2D, double surface3D) {
            Helper.DrawText("Flächennachweis nach REB 22.013", (_infoPosition + Vector2d.XAxis * 8).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_Flächen", DTMColors.Text, 1);
            Helper.DrawText("Deckfläche 3D: " + Math.Round(surface3D, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000"), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 3).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_Flächen", DTMColors.Text, 1);
            Helper.DrawText("Grundfläche 2D: " + Math.Round(surface2D, 3, MidpointRounding.AwayFromZero).ToStringInvariant("0.000"), (_infoPosition + Vector2d.XAxis * 8 - Vector2d.YAxis * 5).ToPoint3d_Em(), Vector2d.XAxis, "123_DGM_InfoTXT_" + _dtmName1 + "_Flächen", DTMColors.Text, 1);

            Point3d two = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 2).ToPoint3d_Em();
            Point3d three = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 2).ToPoint3d_Em();
            Point3d four = (_infoPosition + Vector2d.XAxis * 6 - Vector2d.YAxis * 6).ToPoint3d_Em();
            Point3d one = (_infoPosition + Vector2d.XAxis * 0 - Vector2d.YAxis * 6).ToPoint3d_Em();
            Helper.DrawSolid(two, three, one, four, Color.FromRgb(253, 209, 208), "123_DGM_InfoTXT_" + _dtmName1  + "_Flächen");
            var polyPoints = new Point3d[] { two, three, four, one, two }.ToList();
            Helper.DrawPolylineWithElevation(polyPoints, "123_DGM_InfoTXT_" + _dtmName1 + "_Flächen", DTMColors.Entity, 0);

        }
    }
}
