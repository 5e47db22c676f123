/*
 * Draws a pipe as one 3D polyline through its segment points, with arc segments interpolated at a
 * 0.1 step. Update draws only in SingleLine or SingleLineWidth mode and erases in any other mode.
 * On first use it creates the polyline and tags it through XData; later it opens the existing one,
 * and either way it rebuilds the points in the same transaction. DrawMode starts as None, so
 * nothing is drawn until Update(drawMode, pipe) sets a single-line mode.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using BrameFen.SewageElements;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.Layouts.Layout3ds
{
  class SinglePipe3d
  {
    public ObjectId Polyline3d { get; private set; }
    public bool IsDrawn => Polyline3d != ObjectId.Null;
    LayoutHelper helper { get; }
    int PipeId { get; }
    PipeDrawMode DrawMode { get; set; } = PipeDrawMode.None;

    public SinglePipe3d(int pipeId, LayoutHelper helper)
    {
      PipeId = pipeId;
      this.helper = helper;
    }

    public void FromExistingEntities(ObjectId polyline3dId)
    {
      DeleteFromDrawing();
      Polyline3d = polyline3dId;
    }

    public void DeleteFromDrawing()
    {
      if (!IsDrawn) return;
      helper.Doc.Erase(Polyline3d);
      Polyline3d = ObjectId.Null;
    }

    private void refresh(Polyline3d pl, Pipe p, Transaction tr)
    {
      List<Point3d> points = new List<Point3d>();
      PipeSegment? ps = null;
      foreach (PipeSegment s in p.Segments)
      {
        if(s.IsArc) 
        {
          // Arc segments are expanded from their plan endpoints, bulge and start and end Z values.
          var res = CADPolylineHelper.Interpolate(CADGraphicsConverter.ToCADPoint(s.Start.GetAs2d()), CADGraphicsConverter.ToCADPoint(s.End.GetAs2d()), s.Bulge, s.Start.Z, s.End.Z, 0.1);
          // All interpolated points except the last two are kept.
          points.AddRange(res.Take(res.Count() - 2));
        }
        else
        {
          // Straight segments add both ends, so where two straight segments meet the shared point
          // is added twice.
          points.Add(CADGraphicsConverter.ToCADPoint(s.Start));
          points.Add(CADGraphicsConverter.ToCADPoint(s.End));
        }
        ps = s;
      }
      // The last segment's end closes the point list.
      points.Add(CADGraphicsConverter.ToCADPoint(ps!.End));
      pl.Color = helper.GetColor(p);
      // The 0.50 line weight is set only in SingleLineWidth mode, and SingleLine leaves the
      // current weight unchanged.
      if(DrawMode == PipeDrawMode.SingleLineWidth) pl.LineWeight = LineWeight.LineWeight050;
      pl.ReplacePoints(tr, points.ToArray());
    }

    public void Update(Pipe pipe)
    {
      switch (DrawMode)
      {
        case PipeDrawMode.SingleLine:
        case PipeDrawMode.SingleLineWidth:
          break;
        default:
          DeleteFromDrawing();
          return;
      }
      var db = helper.Doc.Database;
      using (var tr = helper.Doc.StartTransaction())
      {
        Polyline3d? pl = null;
        if (Polyline3d == ObjectId.Null)
        {
          pl = tr.CreateEntity<Polyline3d>(helper.LayerName);
          // A new polyline gets a temporary two-point shape that refresh replaces.
          pl.AddPoints(new Point3d(0, 0, 0), new Point3d(1, 1, 1));
          NetworkEntityData netData = new NetworkEntityData(helper.NetworkId, PipeId);
          helper.XData.SaveData(tr, pl, netData);
        }
        else pl = tr.GetObjectWrite<Polyline3d>(Polyline3d);
        refresh(pl, pipe, tr);
        // The id is recorded before the commit, covering both newly created and reopened
        // polylines.
        Polyline3d = pl.ObjectId;
        tr.Commit();
      }
    }
    
    public void RefreshColor(Pipe pipe)
    {
      if (!IsDrawn) return;
      using (var tr = helper.Doc.StartTransaction())
      {
        Polyline3d pl = null!;
        pl = tr.GetObjectWrite<Polyline3d>(Polyline3d);
        pl.Color = helper.GetColor(pipe);
        tr.Commit();
      }
    }

    public void Update(PipeDrawMode drawMode, Pipe p)
    {
      DrawMode = drawMode;
      Update(p);
    }
  }
}
