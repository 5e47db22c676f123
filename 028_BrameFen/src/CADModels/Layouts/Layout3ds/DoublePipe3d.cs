/*
 * Draws one pipe as three 3D polylines on the layout layer: a centerline through the pipe's
 * segment points, with arcs interpolated, and two side lines offset one pipe radius to each side.
 * Update either creates the three polylines, tagging them through XData with the network and pipe
 * ids, or opens the existing ones for write, and then refresh rebuilds their geometry in the same
 * transaction. The three ids are set and cleared together, but IsDrawn checks only the middle one.
 * Only the three double-line draw modes keep the drawing, and any other mode erases it.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyLog;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts.Layout3ds
{
  class DoublePipe3d
  {
    public ObjectId Polyline3dLeft { get; private set; }
    public ObjectId Polyline3dRight { get; private set; }
    public ObjectId Polyline3dMiddle { get; private set; }
    public bool IsDrawn => Polyline3dMiddle != ObjectId.Null;
    LayoutHelper helper { get; }
    int PipeId { get; }
    public PipeDrawMode DrawMode { get; private set; }

    public DoublePipe3d(int pipeId, LayoutHelper helper)
    {
      PipeId = pipeId;
      this.helper = helper;
    }

    public void SetExistingEntities(ObjectId polyline3dLeft, ObjectId polyline3dRight, ObjectId polyline3dMiddle)
    {
      DeleteFromDrawing();
      Polyline3dLeft = polyline3dLeft;
      Polyline3dRight = polyline3dRight;
      Polyline3dMiddle = polyline3dMiddle;
    }

    public void DeleteFromDrawing()
    {
      if (!IsDrawn) return;
      helper.Doc.Erase(Polyline3dLeft, Polyline3dMiddle, Polyline3dRight);
      Polyline3dLeft = ObjectId.Null;
      Polyline3dRight = ObjectId.Null;
      Polyline3dMiddle = ObjectId.Null;
    }

    private void refresh(Polyline3d plLeft, Polyline3d plRight, Polyline3d plMiddle, Pipe p, Transaction tr)
    {
      // Builds one vertex per segment start carrying that segment's bulge, plus the last segment's
      // end with bulge 0, so two segments give three vertices.
      List<PolylineVertex<Point3d>> vertices = new List<PolylineVertex<Point3d>>();
      PipeSegment? ps = null;
      foreach(PipeSegment s in p.Segments)
      {
        vertices.Add(new PolylineVertex<Point3d>(CADGraphicsConverter.ToCADPoint(s.Start),s.Bulge));
        ps = s;
      }
      vertices.Add(new PolylineVertex<Point3d>(CADGraphicsConverter.ToCADPoint(ps!.End), 0));
      plLeft.Color = helper.GetColor(p);
      plRight.Color = helper.GetColor(p);
      // The 0.50 line weight applies only to the two width modes, and plain DoubleLine resets it
      // to the default.
      if(DrawMode == PipeDrawMode.DoubleLineAllWidth || DrawMode == PipeDrawMode.DoubleLineOuterWidth)
      {
        plLeft.LineWeight = LineWeight.LineWeight050;
        plRight.LineWeight = LineWeight.LineWeight050;
      }
      else
      {
        plLeft.LineWeight = LineWeight.ByLineWeightDefault;
        plRight.LineWeight = LineWeight.ByLineWeightDefault;
      }
      foreach (var v in vertices) v.StartWidth = v.EndWidth = DrawMode == PipeDrawMode.DoubleLineAllWidth ? p.Diameter : 0;
      List<Point3d> points = new List<Point3d>();
      // Walks consecutive vertex pairs, and a bulged pair is expanded into arc points from
      // Interpolate using the two plan points, the bulge, both Z values and a step of 0.1.
      for (int i = 0; i < vertices.Count - 1; i++)
      {
        PolylineVertex<Point3d> v = vertices[i];
        PolylineVertex<Point3d> nv = vertices[i + 1];
        // A bulge within 0.0001 of zero counts as a straight piece.
        if (!DoubleHelper.AreEqual(0, v.Bulge, 0.0001))
        {
          var res = CADPolylineHelper.Interpolate(v.Point.GetAs2d(), nv.Point.GetAs2d(), v.Bulge, v.Point.Z, nv.Point.Z, 0.1);
          points.AddRange(res);
        }
        else
        {
          points.Add(v.Point);
          points.Add(nv.Point);
        }
        // Every pair except the last drops its final point because the next pair starts there; for
        // straight vertices A, B, C, pair 0 adds A, B and removes B, then pair 1 adds B, C, giving
        // A, B, C.
        if (i < vertices.Count - 2) points.RemoveAt(points.Count - 1);
      }
      plMiddle.ReplacePoints(tr, points.ToArray());
      List<Point3d> plist = points.ToList();

      List<Point3d> offsetPointsLeft, offsetPointsRight;
      // For a vertical pipe the offset direction is the X axis rotated 90° about Z and scaled by
      // the radius, and both side lines are built from the first centerline point only.
      if(p.IsVertical())
      {
        MyUtilities.Geometry.Vector3d direction = MyUtilities.Geometry.Vector3d.XAxis.GetWithZ(0).GetUnitVector();
        MyUtilities.Geometry.Vector3d radius = direction.Rotate(MyUtilities.Geometry.Vector3d.ZAxis, 90) * p.Radius;
        offsetPointsLeft = new List<Point3d> { plist[0].Add(CADGraphicsConverter.ToCADVector(radius)), plist[0].Add(CADGraphicsConverter.ToCADVector(radius)) };
        radius = radius.Negate();
        offsetPointsRight = new List<Point3d> { plist[0].Add(CADGraphicsConverter.ToCADVector(radius)), plist[0].Add(CADGraphicsConverter.ToCADVector(radius)) };
      }
      else
      {
        // The left line uses the negative radius and the right line the positive radius.
        offsetPointsLeft = CADCommonHelper.CreateOffsetPoints(plist, -p.Radius).ToList();
        offsetPointsRight = CADCommonHelper.CreateOffsetPoints(plist, p.Radius).ToList();
      }
      plLeft.ReplacePoints(tr, offsetPointsLeft.ToArray());
      for(int i = 0; i < offsetPointsRight.Count;i++) plRight.ReplacePoints(tr, offsetPointsRight.ToArray());
    }

    public void Update(Pipe pipe)
    {
      // Only the double-line modes continue; any other mode erases the polylines and returns
      // without opening a transaction.
      switch (DrawMode)
      {
        case PipeDrawMode.DoubleLine:
        case PipeDrawMode.DoubleLineAllWidth:
        case PipeDrawMode.DoubleLineOuterWidth:
          break;
        default:
          DeleteFromDrawing();
          return;
      }
      var db = helper.Doc.Database;
      using (var tr = helper.Doc.StartTransaction())
      {
        Polyline3d? plLeft = null;
        Polyline3d? plRight = null;
        Polyline3d? plMiddle = null;
        if (!IsDrawn)
        {
          plLeft = tr.CreateEntity<Polyline3d>(helper.LayerName);
          plRight = tr.CreateEntity<Polyline3d>(helper.LayerName);
          plMiddle = tr.CreateEntity<Polyline3d>(helper.LayerName);
          // New polylines get a temporary two-point shape that refresh replaces through
          // ReplacePoints.
          plLeft.AddPoints(new Point3d(0, 0, 0), new Point3d(1, 1, 1));
          plRight.AddPoints(new Point3d(0, 0, 0), new Point3d(1, 1, 1));
          plMiddle.AddPoints(new Point3d(0, 0, 0), new Point3d(1, 1, 1));
          NetworkEntityData netData = new NetworkEntityData(helper.NetworkId, PipeId);
          helper.XData.SaveData(tr, plLeft,netData);
          helper.XData.SaveData(tr, plRight,netData);
          helper.XData.SaveData(tr, plMiddle,netData);
          // The ids are recorded here, before refresh and before the commit.
          Polyline3dLeft = plLeft.ObjectId;
          Polyline3dMiddle = plMiddle.ObjectId;
          Polyline3dRight = plRight.ObjectId;
        }
        else
        {
          plLeft = tr.GetObjectWrite<Polyline3d>(Polyline3dLeft);
          plRight = tr.GetObjectWrite<Polyline3d>(Polyline3dRight);
          plMiddle = tr.GetObjectWrite<Polyline3d>(Polyline3dMiddle);
        }
        // Geometry and colors are written within this same transaction, so the commit covers both
        // the creation and the refresh.
        refresh(plLeft, plRight, plMiddle, pipe, tr);
        tr.Commit();
      }
    }

    public void RefreshColor(Pipe pipe)
    {
      if (!IsDrawn) return;
      using (var tr = helper.Doc.StartTransaction())
      {
        Polyline3d plLeft = null!;
        Polyline3d plRight = null!;
        Polyline3d plMiddle = null!;
        plLeft = tr.GetObjectWrite<Polyline3d>(Polyline3dLeft);
        plRight = tr.GetObjectWrite<Polyline3d>(Polyline3dRight);
        plMiddle = tr.GetObjectWrite<Polyline3d>(Polyline3dMiddle);
        var color = helper.GetColor(pipe);
        plLeft.Color = color; plRight.Color = color; plMiddle.Color = color;
        tr.Commit();
      }
    }

    /// <summary>
    /// The mode is stored first because Update(pipe) decides from DrawMode whether to draw or to
    /// erase.
    /// </summary>
    public void Update(PipeDrawMode drawMode, Pipe p)
    {
      DrawMode = drawMode;
      Update(p);
    }
  }
}
