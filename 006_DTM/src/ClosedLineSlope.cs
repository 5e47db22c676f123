/*
 * Builds cut and fill slope lines around a closed polyline on a terrain mesh and draws them as
 * AutoCAD-style polylines. For each polyline edge, CreateSlopeFromParam tilts the edge by the cut
 * and by the fill angle, projects both onto the mesh through base-class helpers, adds the mesh
 * crossings along the edge itself, and sorts the points along that edge. Neighbouring edge results
 * are then joined at each vertex, either by one draped corner point or by an interpolated arc
 * whose segments pick up mesh-edge crossings. The closed result is split at the points found on
 * the polyline's own edges, and the pieces are drawn on alternating cut and fill layers, as one
 * continuous polyline, or both. IsPolylineClockwise sets the rotation sign and IsPointUp picks the
 * layer of the first piece.
 */
using Teigha.Geometry;
using Utility;
using System.Collections.Generic;
using System;
using Teigha.DatabaseServices;
using Teigha.Colors;
using System.Linq;

namespace DTM
{
	public class ClosedLineSlope : SlopeBase
	{
		#region CreateSlope

		/// <summary>
		/// All inputs come from SlopeDialog's static members, so they must be set before this is
		/// called; CreateSlopeFromParam takes the same values explicitly.
		/// </summary>
		public override void CreateSlope(DtmObject dtmObject)
		{
			CreateSlopeFromParam(dtmObject, SlopeDialog.CutStartAngle, SlopeDialog.FillStartAngle,
				SlopeDialog.RadiusStep, SlopeDialog.PolylineId, SlopeDialog.IsCorner);
		}

		public void CreateSlopeFromParam(DtmObject dtmObject, double cutAngleDegree, double fillAngleDegree,
			double radiusStep, ObjectId polylineId, bool isCorner)
		{
			#region Lists And Primary Values

			List<Point3d> polylinePoints = PolylineReader.ReadAnyPolyline(polylineId);

			// The entered angle is turned into a rotation of 90 minus that value, in radians: 30°
			// gives 60°, about 1.047 rad.
			double cutAngle = Helper.DegreeToRad(90 - cutAngleDegree);
			double fillAngle = Helper.DegreeToRad(90 - fillAngleDegree);

			double rotationSigned = 1;

			// The rotation axis is the edge vector, which reverses with the winding, so flipping
			// the sign keeps each rotation turning toward the same side of the polygon whichever
			// way it was drawn.
			if (!IsPolylineClockwise(polylinePoints)) { rotationSigned = -1; }

			//every list represent a line from start to end, when it gets to mesh, creates a list for next side from begin
			List<List<Point3d>> draftPointsLists = new List<List<Point3d>>();
			//create list for sidePoints - edges needs to be located when drawing
			List<Point3d> sidePoints = new();

			#endregion

			#region Find Intersections & Compose Base On Points

			for (int polylinePointIndex = 0; polylinePointIndex < polylinePoints.Count; polylinePointIndex++)
			{
				List<Point3d> currentPoints = new List<Point3d>();

				// The modulo wraps the last vertex to the first, so n vertices give n edges and n
				// point lists.
				Vector3d vectorVertex = (polylinePoints[(polylinePointIndex + 1) % polylinePoints.Count] -
				                         polylinePoints[polylinePointIndex]);
				Matrix3d curMat;
				List<Point3d> foundPoints;

				#region Cut Side

				//rotate cutting side
				curMat = Matrix3d.Rotation(cutAngle * rotationSigned, vectorVertex, polylinePoints[polylinePointIndex]);
				// The edge is passed reversed, from vertex i+1 to vertex i; the last argument is
				// true here and false for the fill side.
				foundPoints = ProjectLineToMesh(dtmObject, curMat,
					new LineInfo3D(polylinePoints[(polylinePointIndex + 1) % polylinePoints.Count],
						polylinePoints[polylinePointIndex]), true);
				if (foundPoints.Count > 0)
					currentPoints.AddRange(foundPoints);

				#endregion

				#region Fill Side

				////rotate filling side
				curMat = Matrix3d.Rotation(-fillAngle * rotationSigned, vectorVertex, polylinePoints[polylinePointIndex]);
				foundPoints = ProjectLineToMesh(dtmObject, curMat,
					new LineInfo3D(polylinePoints[(polylinePointIndex + 1) % polylinePoints.Count],
						polylinePoints[polylinePointIndex]), false);
				if (foundPoints.Count > 0)
					currentPoints.AddRange(foundPoints);

				#endregion

				#region Path Edges

				////rotate path embankment
				foundPoints = LineSegmentAndMeshIntersections(dtmObject,
					new LineInfo3D(polylinePoints[(polylinePointIndex + 1) % polylinePoints.Count],
						polylinePoints[polylinePointIndex]));

				// Points found on the edge itself also go into sidePoints, which later mark where
				// the closed result is split into separately coloured pieces.
				if (foundPoints.Count > 0)
				{
					currentPoints.AddRange(foundPoints);
					sidePoints.AddRange(foundPoints);
				}

				#endregion

				// The joining loop below reads the last two points of one list and the first two
				// of the next, so every list needs at least two.
				if (currentPoints.Count < 2)
				{
					throw new Exception("Cant create slope!");
				}

				#region Projection To Cut Edge

				//points from top view overlap, projection to edge must be approved, by pulling out the point the farthest from polyline

				Point2d vertex2d = Helper.ToPoint2d_Em(polylinePoints[polylinePointIndex]);

				Vector2d edgeVec = new LineInfo3D(polylinePoints[(polylinePointIndex + 1) % polylinePoints.Count],
					polylinePoints[polylinePointIndex]).GetVector2d();
				edgeVec = edgeVec.Negate();
				//in direction of cut side
				Point2d refPoint = vertex2d + edgeVec.GetNormal() * 1000;

				// Distance to a reference point 1000 units from vertex i along the edge line
				// orders the points by their plan position along the edge, which stays defined
				// when points overlap in top view.
				currentPoints = currentPoints.OrderBy(o => Helper.ToPoint2d_Em(o).GetDistanceTo(refPoint)).ToList();

				#endregion

				draftPointsLists.Add(currentPoints);
			}

			List<Point3d> finalPoints = new List<Point3d>();

			for (int i = 0; i < draftPointsLists.Count; i++)
			{
				List<Point3d> currentPoints = draftPointsLists[(i) % draftPointsLists.Count];
				List<Point3d> nextPoints = draftPointsLists[(i + 1) % draftPointsLists.Count];

				Point3d currentStart = new();
				Point3d currentEnd = new Point3d();
				Point3d nextStart = new();
				Point3d nextEnd = new();

				LineInfo3D currentLine = null;
				LineInfo3D nextLine = null;

				// The lambda captures the locals above: the current list's last two points and the
				// next list's first two give the two lines meeting at this vertex.
				Action deduceParams = () =>
				{
					currentStart = currentPoints[currentPoints.Count - 1];
					currentEnd = currentPoints[currentPoints.Count - 2];
					nextStart = nextPoints[0];
					nextEnd = nextPoints[1];
					currentLine = new LineInfo3D(currentStart, currentEnd);
					nextLine = new LineInfo3D(nextStart, nextEnd);
				};

				deduceParams();

				if (isCorner)
				{
					// Line2d is unbounded, so this finds where the two lines' extensions meet in
					// plan; exactly one result means they are not parallel.
					var curAsLine = new Line2d(Helper.ToPoint2d_Em(currentLine.StartPoint), Helper.ToPoint2d_Em(currentLine.EndPoint));
					var nextAsLine = new Line2d(Helper.ToPoint2d_Em(nextLine.StartPoint), Helper.ToPoint2d_Em(nextLine.EndPoint));
					var outcome = curAsLine.IntersectWith(nextAsLine);
					if (outcome != null && outcome.Length == 1)
					{
						var pointOfIntersection = outcome[0];
						var pointFromMesh = DrapePoint(pointOfIntersection, dtmObject);
						// The draped corner ends this list and becomes the first point of the next
						// list, so the next iteration starts from it; parallel lines fall through
						// to the arc.
						currentPoints.Add(pointFromMesh);
						nextPoints.Insert(0, pointFromMesh);
						finalPoints.AddRange(currentPoints);
						continue;
					}
				}

				// Reached when corners are off or the corner lines do not meet in a single point.
				List<Point3d> arcPoints = CreateAndInterpolateArcNew(currentLine, nextLine, dtmObject, radiusStep);
				finalPoints.AddRange(currentPoints);

				//filter points
				if (arcPoints.Count > 2)
				{
					for (int j = 0; j < arcPoints.Count - 1; j++)
					{
						finalPoints.Add(arcPoints[j]);
						List<Point3d> intersections =
							LineSegmentAndMeshIntersectionPoints(dtmObject, new LineInfo3D(arcPoints[j], arcPoints[j + 1]));
						// With two or more crossings they are ordered from arcPoints[j] towards
						// arcPoints[j + 1], using a point 10000 units behind arcPoints[j]. A single
						// crossing needs no ordering.
						if (intersections.Count > 1)
						{
							Point2d vertex2d = Helper.ToPoint2d_Em(arcPoints[j]);
							Vector2d edgeVec = Helper.ToPoint2d_Em(arcPoints[j]) - Helper.ToPoint2d_Em(arcPoints[j + 1]);
							//in direction of cut side
							Point2d refPoint = vertex2d + edgeVec.GetNormal() * 10000;
							intersections = intersections.OrderBy(o => Helper.ToPoint2d_Em(o).GetDistanceTo(refPoint)).ToList();
						}

						finalPoints.AddRange(intersections);
					}

					finalPoints.Add(arcPoints.Last());
				}
				else
				{
					// With two or fewer arc points the arc is dropped and the gap is bridged
					// straight from the last current point to the first next point.
					List<Point3d> intersections = LineSegmentAndMeshIntersectionPoints(dtmObject,
						new LineInfo3D(currentPoints.Last(), nextPoints.First()));
					if (intersections.Count > 1)
					{
						Point2d vertex2d = Helper.ToPoint2d_Em(currentPoints.Last());
						Vector2d edgeVec = Helper.ToPoint2d_Em(currentPoints.Last()) - Helper.ToPoint2d_Em(nextPoints.First());
						//in direction of cut side
						Point2d refPoint = vertex2d + edgeVec.GetNormal() * 10000;
						intersections = intersections.OrderBy(o => Helper.ToPoint2d_Em(o).GetDistanceTo(refPoint)).ToList();
					}

					finalPoints.AddRange(intersections);
				}
			}

			#endregion

			#region Divide To Lines

			// Repeated points, such as a corner shared by two lists, are removed before the first
			// point is appended to close the ring.
			finalPoints = finalPoints.Distinct().ToList();
			finalPoints.Add(finalPoints.First());
			List<List<Point3d>> polylines = new List<List<Point3d>>();
			int polylineIndex = 0;
			//first point is start
			polylines.Add(new List<Point3d>());
			// A side point ends one piece and starts the next, so neighbours share it. Example: A,
			// S1, B, C, S2, D, A with side points S1 and S2 gives [A, S1], [S1, B, C, S2], [S2, D,
			// A].
			foreach (Point3d point in finalPoints)
			{
				polylines[polylineIndex].Add(point);

				if (sidePoints.Contains(point))
				{
					polylineIndex++;
					polylines.Add(new List<Point3d>());
					polylines[polylineIndex].Add(point);
				}
			}

			#endregion

			// IsPointUp is true when the first vertex lies above the terrain, making the first
			// piece a fill piece; outside the mesh it is false, so the first piece is drawn as
			// cut.
			bool isCutUp = !IsPointUp(dtmObject, polylinePoints[0]);
			bool shouldCreateSeparateLinesDraw = SlopeDialog.CreateSeparate;
			bool shouldCreateContinuousLineDraw = SlopeDialog.CreateContinuous;
			string cutLayerName = "123_DGM_Einschnitt";
			string fillLayerName = "123_DGM_Damm";
			string continuousLayerName = "123_DGM_EinschnittDamm";

			#region DrawResult

			Helper.CreateAndAssignALayer(cutLayerName, Color.FromRgb(255, 0, 0));
			Helper.CreateAndAssignALayer(fillLayerName, Color.FromRgb(0, 255, 0));
			Helper.CreateAndAssignALayer(continuousLayerName, Color.FromRgb(0, 0, 255));

			using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
			{
				BlockTable blockTable;
				blockTable = tr.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;
				BlockTableRecord curSpace = tr.GetObject(blockTable[BlockTableRecord.ModelSpace],
					OpenMode.ForWrite) as BlockTableRecord;

				//create continuous
				if (shouldCreateContinuousLineDraw)
				{
					//flatten all lists and skip first -> first points overlapping
					List<Point3d> continuousPoints = polylines.SelectMany(x => x.Skip(1)).ToList();
					//put back first point
					continuousPoints.Insert(0, polylines.First().First());

					Helper.DrawPolyline(tr, curSpace, continuousLayerName, continuousPoints);
				}

				if (shouldCreateSeparateLinesDraw)
				{
					foreach (List<Point3d> edgeToDraw in polylines)
					{
						if (isCutUp)
						{
							Helper.DrawPolyline(tr, curSpace, cutLayerName, edgeToDraw);
						}
						else
						{
							Helper.DrawPolyline(tr, curSpace, fillLayerName, edgeToDraw);
						}

						// Layers alternate piece by piece, so each piece's layer depends only on
						// its position and on the first vertex's test.
						isCutUp = !isCutUp;
					}
				}

				tr.Commit();
			}

			#endregion
		}

		#endregion

		#region Polyline Property

		/// <summary>
		/// Probes 0.5 units sideways from the first edge's midpoint. Example: for (0,0), (0,10),
		/// (10,10), (10,0) the edge vector (0,10) turns to (-10,0), negated (10,0), unit (1,0); the
		/// probe (0.5,5) lies inside, so the result is true. A probe outside the polygon gives
		/// false.
		/// </summary>
		private bool IsPolylineClockwise(List<Point3d> polylinePoints)
		{
			//Find point from polyline and test, for cut side

			//roatate vertex vector to assume cut! not fill
			Vector2d edgeVec = Helper.ToPoint2d_Em(polylinePoints[1]) - Helper.ToPoint2d_Em(polylinePoints[0]);
			edgeVec = edgeVec.GetPerpendicularVector();
			edgeVec = edgeVec.Negate();

			Vector2d edgeUnitVec = edgeVec.GetNormal();
			Point2d midPoint = Helper.GetMidDistancePoint(Helper.ToPoint2d_Em(polylinePoints[1]), Helper.ToPoint2d_Em(polylinePoints[0]));
			Point2d pointInSideDirection = midPoint + edgeUnitVec * 0.5;

			if (Helper.IsPointInPolygon(polylinePoints.Select(p => Helper.ToPoint2d_Em(p)).ToList(), pointInSideDirection))
			{
				return true;
			}
			else
				return false;
		}

		#endregion

		#region Mesh

		#region LineSegmentAndMesh

		/// <summary>
		/// Tests the plan segment against every mesh edge, first with a cheap crossing check and
		/// then with an exact 2D intersection. Results come in the order of EdgesArray, not along
		/// the segment, which is why callers sort them when there are several.
		/// </summary>
		private List<Point3d> LineSegmentAndMeshIntersectionPoints(DtmObject dtmObject, LineInfo3D lineInfo)
		{
			LineSegment2d overlayLineSegment = new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D);

			List<Point3d> result = new List<Point3d>();
			#region Cycle

			EdgeDtm[] edgesArray = dtmObject.EdgesArray;

			for (int edgeIndex = 0; edgeIndex < edgesArray.Length; edgeIndex++)
			{
				EdgeDtm edge = edgesArray[edgeIndex];

				if (!Helper.DoLineSegmentsIntersect(
					    lineInfo.StartPoint.X, lineInfo.StartPoint.Y, lineInfo.EndPoint.X, lineInfo.EndPoint.Y,
					    edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y))
					continue;

				Point2d[] intersectionPoints2d = overlayLineSegment.IntersectWith(
					new LineSegment2d(Helper.ToPoint2d_Em(edge.Point1), Helper.ToPoint2d_Em(edge.Point2)));

				if (intersectionPoints2d == null || intersectionPoints2d.Length == 0)
					continue;
				{
					//Find coresponding z
					Line3d testLine1 = new Line3d(Helper.ToPoint3d_Em(intersectionPoints2d[0]), Vector3d.ZAxis);
					Line3d testLine2 = new Line3d(edge.Point1, edge.Point2);

					// The closest point of the 3D mesh edge to a vertical line through the plan
					// crossing gives the point on that edge at the crossing, with its height.
					PointOnCurve3d[] pointOnCurveWithCorrespondingZ = testLine2.GetClosestPointTo(testLine1);
					if (pointOnCurveWithCorrespondingZ == null || pointOnCurveWithCorrespondingZ.Length == 0)
					{
						throw new Exception("Ne intersection, but it should be!");
					}

					result.Add(pointOnCurveWithCorrespondingZ[0].Point);
				}
			}

			#endregion

			return result;
		}

		#endregion

		#region IsPointUp

		/// <summary>
		/// Scans the triangles in order and uses the first one that contains the point in plan. The
		/// vertical line through the point meets that triangle's plane at the terrain height; the
		/// point counts as up when it lies above it, for example at 101.5 over terrain at 100.0.
		/// </summary>
		private bool IsPointUp(DtmObject dtmObject, Point3d point)
		{
			//find plane
			var triangles = dtmObject.Triangles.ToArray();

			for (int triangleIndex = 0; triangleIndex < triangles.Length; triangleIndex++)
			{
				var triangle = triangles[triangleIndex];

				Point3d cornerPt1 = triangle.Value.Point0;
				Point3d cornerPt2 = triangle.Value.Point1;
				Point3d cornerPt3 = triangle.Value.Point2;

				if (Helper.PointInTriangle(Helper.ToPoint2d_Em(point), Helper.ToPoint2d_Em(cornerPt1),
					    Helper.ToPoint2d_Em(cornerPt2), Helper.ToPoint2d_Em(cornerPt3)))
				{
					//create line
					Line3d checkLine = new(point, Vector3d.ZAxis);
					Plane plane = new Plane(cornerPt1, cornerPt2, cornerPt3);

					Point3d[] intersection = checkLine.IntersectWith(plane);

					if (intersection == null || intersection.Length == 0)
						throw new Exception("Line to triangle - No intersection, but it should be!");

					if (intersection[0].Z < point.Z)
					{
						return true;
					}

					return false;
				}
			}

			// A point outside every triangle counts as not up.
			return false;
		}

		#endregion

		#endregion
	}
}
