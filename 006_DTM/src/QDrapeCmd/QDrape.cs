/*
 * Drapes plan-view lines onto breaklines. Run first collects the breakline segments from lines and
 * 3D polylines, then collects the Line entities to drape, and only then drapes them; both loaders
 * throw when they find nothing usable, so Drape never runs on an empty list. For each drape line,
 * every breakline segment it crosses in plan gives one point at the breakline's 3D height. These
 * points are sorted along the line and drawn as a polyline named 123_DGM_Projeziert in RGB 255,
 * 191, 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.Runtime;

using Application = Bricscad.ApplicationServices.Application;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;

using Utility;

namespace DTM.QDrapeCmd
{
  public class QDrape
  {
    /// <summary>
    /// Breakline segments and drape lines; they are filled by the loaders and only read by Drape.
    /// </summary>
    List<LineInfo3D> _breaklineList;
    List<LineInfo3D> _drapeLinesList;
    public void Run()
    {
      LoadBreaklines();
      LoadDrapeLines();
      Drape();
    }

    void LoadBreaklines()
    {
      Helper.editor.WriteMessage("\nWähle Bruchkanten");

      var selSet = ObjectSelector.SelectMultipleEntities();

      List<LineInfo3D> lineInfoList = new List<LineInfo3D>();
      int valid = 0;

      var ids = selSet.GetObjectIds();

      using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
      {
        foreach (var _id in ids)
        {
          Entity ent = tr.GetObject(_id, OpenMode.ForRead) as Entity;

          // cast to line
          if (ent is Line l)
          {
            // A line whose start and end coincide in plan is skipped, so a vertical line never
            // becomes a breakline.
            valid++;
            // check if line is just a point
            if (l.StartPoint.ToPoint2d_Em() == l.EndPoint.ToPoint2d_Em())
              continue;

            // add line
            lineInfoList.Add(new LineInfo3D(l.StartPoint, l.EndPoint));
          }
          else if (ent is Polyline3d pl)
          {
            valid++;
            // For simple polylines each pair of consecutive vertices becomes a segment; unlike
            // lines, the comparison here is in 3D, so vertical segments are kept.
            if (pl.PolyType == Poly3dType.SimplePoly)
            {
              List<PolylineVertex3d> vertices = new List<PolylineVertex3d>();
              foreach (ObjectId vId in pl)
              {
                PolylineVertex3d vertex = (PolylineVertex3d)vId.GetObject(OpenMode.ForRead);

                vertices.Add(vertex);
              }

              //connect the vertices
              for (int i = 0; i < vertices.Count-1; i++)
              {
                if (vertices[i].Position == vertices[i + 1].Position) continue;
                lineInfoList.Add(new LineInfo3D(vertices[i].Position, vertices[i + 1].Position));
              }
            }
            else if (pl.PolyType == Poly3dType.QuadSplinePoly
                     || pl.PolyType == Poly3dType.CubicSplinePoly)
            {
              // generate an array of points along the spline
              double distance = 0.5; // Distance between points
              // The spline is sampled every 0.5 units of length, and the last step is clamped to
              // the exact end; for a length of 1.2 the distances are 0, 0.5, 1.0 and 1.2, and the
              // loop stops once i equals the length.
              double i = 0;
              List<Point3d> pts = new List<Point3d>();

              while (true)
              {
                // Get the next point
                pts.Add(pl.GetPointAtDist(i));

                // If we'e just been at the end, exit the loop
                if (i == pl.Length)
                {
                  break;
                }

                // If we're about to go past the end ...
                if (i + distance > pl.Length)
                {
                  // Set to the length, to get the end point
                  i = pl.Length;
                }
                else
                {
                  // Otherwise just add the distance
                  i += distance;
                }
              }

              // Consecutive samples become segments, and identical neighbours are skipped.
              for (int y = 0; y < pts.Count - 1; y++)
              {
                if (pts[y] == pts[y + 1]) continue;
                lineInfoList.Add(new LineInfo3D(pts[y], pts[y + 1]));
              }
            }
          }
        }
      }

      _breaklineList = lineInfoList;

      // Fails when no segment was found, which also covers a selection that held only degenerate
      // lines.
      if (_breaklineList.Count == 0)
      {
        throw new System.Exception("Must select Line");
      }
    }

    void LoadDrapeLines()
    {
      Helper.editor.WriteMessage("\nZu projezierende Linien wählen");

      var selSet = ObjectSelector.SelectMultipleEntities();

      List<LineInfo3D> lineInfoList = new List<LineInfo3D>();
      int valid = 0;

      var ids = selSet.GetObjectIds();

      using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
      {
        foreach (var _id in ids)
        {
          Entity ent = tr.GetObject(_id, OpenMode.ForRead) as Entity;

          // cast
          if (ent is Line l)
          {
            // Only Line entities count as drape lines; zero-length lines in plan are skipped in
            // the same way as the breaklines.
            valid++;
            // check if line is just a point
            if (l.StartPoint.ToPoint2d_Em() == l.EndPoint.ToPoint2d_Em())
              continue;

            // add line
            lineInfoList.Add(new LineInfo3D(l.StartPoint, l.EndPoint));
          }
        }
      }

      _drapeLinesList = lineInfoList;

      if (_drapeLinesList.Count == 0)
      {
        throw new System.Exception("Must select Line");
      }
    }

    void Drape()
    {
      foreach (LineInfo3D lineInfo in _drapeLinesList)
      {
        DrapeLine(lineInfo);
      }
    }

    /// <summary>
    /// Intersects one drape line in plan with every breakline segment, lifts each crossing onto the
    /// breakline in 3D and draws the sorted points.
    /// </summary>
    void DrapeLine(LineInfo3D lineInfo)
    {
      LineSegment2d lineSegment = new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D);

      List<Point3d> intersections = new List<Point3d>();
      foreach (var breakLine in _breaklineList)
      {
        // The boolean segment test runs first, and the exact intersection point is computed only
        // for segments that pass it.
        if (!Helper.DoLineSegmentsIntersect(lineSegment.StartPoint.X,
                                                      lineSegment.StartPoint.Y,
                                                      lineSegment.EndPoint.X,
                                                      lineSegment.EndPoint.Y,
                                                      breakLine.StartPoint.X,
                                                      breakLine.StartPoint.Y,
                                                      breakLine.EndPoint.X,
                                                      breakLine.EndPoint.Y))
        {
          continue;
        }

        var intersectionXY = lineSegment.IntersectWith(
          new LineSegment2d(
          breakLine.StartPoint.ToPoint2d_Em(),
          breakLine.EndPoint.ToPoint2d_Em()));

        if (intersectionXY is null || intersectionXY.Length == 0) continue; // should not happen

        // now project the intersection point on to the 3d line, which might be a vertical line

        Line3d xyProjectedLine = new Line3d(intersectionXY[0].ToPoint3d_Em(), Vector3d.ZAxis);
        // A vertical line through the plan crossing is compared with the 3D breakline, and their
        // closest point is the breakline point above or below the crossing; for a breakline from
        // (0,0,10) to (10,0,20) crossed at (4,0), this gives (4,0,14).
        Line3d breakLine3D = new Line3d(breakLine.StartPoint, breakLine.EndPoint);

        var closestPoint = breakLine3D.GetClosestPointTo(xyProjectedLine);
        if (closestPoint is null || closestPoint.Length == 0) throw new System.Exception("Ne intersection, but it should be!");
        //valid:
        intersections.Add(closestPoint[0].Point);
      }

      // Only a drape line whose direction is exactly 0 or π, parallel to the X axis, is ordered by
      // X; every other line is ordered by ascending Y, whichever way it points.
      if (lineInfo.GetVector2d().Angle == 0 || lineInfo.GetVector2d().Angle == Math.PI)
      {
        intersections = intersections.OrderBy(o => o.X).ToList();
      }
      else
      {
        intersections = intersections.OrderBy(o => o.Y).ToList();
      }

      // The draped points, in sorted order, are drawn as one polyline.
      Helper.DrawPolyline(intersections, "123_DGM_Projeziert", Teigha.Colors.Color.FromRgb(255, 191, 0));
    }
  }
}
