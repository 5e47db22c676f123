/*
 * Holds the plugin's command handlers. Most of them first copy the active document's editor and
 * database into the static Helper fields, which the shared helper routines then use. The DTM
 * handler is a dispatcher: it loads the DTM state from the drawing, lets a modal dialog choose an
 * operation, runs that operation on the DtmManager singleton and writes the state back. The other
 * handlers drape lines, build outlines from meshes or 3D faces, flatten entity heights, or
 * triangulate and draw selected polyline vertices.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using DTM.Outline;
using DTM.QDrapeCmd;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Utility;
using Teigha.Geometry;
using System.Windows.Forms;
using Application = Bricscad.ApplicationServices.Application;
using DTM.DTM;
using DTM.DTM.Views.ColorRangesModels;
using TriangleNet.Geometry;
using TriangleNet;
using Polyline3d = Teigha.DatabaseServices.Polyline3d;
using PolylineVertex3d = Teigha.DatabaseServices.PolylineVertex3d;
using System;
using System.Collections.Generic;
using System.Linq;
using DTM.Save;

namespace DTM
{
  public class MyCommands
  {
    /// <summary>
    /// Runs the main DTM dialog and then performs the operation it chose; the settings captured
    /// during the dialog are used afterwards by the REB export case.
    /// </summary>
    public void CommandDtm()
    {
      Editor editorIn = Application.DocumentManager.MdiActiveDocument.Editor;
      Database databaseIn = Application.DocumentManager.MdiActiveDocument.Database;

      Helper.editor = editorIn;
      Helper.database = databaseIn;

      // State is reloaded from the drawing and initialised before the dialog is built, so the draw
      // type shown comes from what the drawing stored.
      DtmManager.LoadFromDB();
      DtmManager.Instance.Initialize();

      var dTmForm = new DtmNewDialog();
      dTmForm.SetDrawType(DtmManager.Instance.DrawTypeValue);
      RebExportSettings settings = null;
      // The dialog calls this while it is still open; it prepares the REB export settings and
      // keeps them in the local variable for the ExportReb case below, and it returns false when
      // preparation yields null.
      dTmForm.RebFileToBeSelected += () =>
      {
        settings = DtmManager.Instance.ExportRebPrepare();
        return settings is not null;
      };
      Application.ShowModalDialog(dTmForm);

      // With no active DTM chosen, only the stored state is written back; the draw type and the
      // operation are both skipped.
      if (DtmManager.Instance.ActiveDtm is null)
      {
        DtmManager.Instance.UpdateXrecord();
        return;
      }

      DtmManager.Instance.DrawTypeValue = dTmForm.drawType;

      switch (dTmForm.Operation)
      {
        case DtmOperation.None:
          break;
        case DtmOperation.DelaunayTriangulation:
          DtmManager.Instance.DelaunayTriangulation();
          break;
        case DtmOperation.Draw:
          DtmManager.Instance.Draw();
          break;
        case DtmOperation.Drape:
          DtmManager.Instance.Drape();
          break;
        case DtmOperation.FlipEdge:
          DtmManager.Instance.FlipEdge();
          break;
        case DtmOperation.ExportXml:
          // The active document's name is passed to the XML export along with the chosen path.
          var fileName = Application.DocumentManager.MdiActiveDocument.Name;
          DtmManager.Instance.ExportXml(dTmForm.FilePath, fileName);
          break;
        case DtmOperation.ImportXml:
        {
          // ImportXml fills this list through the ref parameter; each inner list is one breakline
          // that may then be drawn as a 3D polyline.
          var breaklines = new List<List<Point3d>>();
          DtmManager.Instance.ImportXml(dTmForm.FilePath, ref breaklines);
          this.drawBreakLines(breaklines);
          break;
        }
        case DtmOperation.CreateSlope:
          DtmManager.Instance.CreateSlope();
          break;
        case DtmOperation.MarkLine:
          DtmManager.Instance.MarkLine();
          break;
        case DtmOperation.MarkIsolinePoint:
          DtmManager.Instance.MarkIsolinePoint();
          break;
        case DtmOperation.DtmIntersection:
          DtmManager.Instance.DtmIntersection(dTmForm.SecondDtm);
          break;
        case DtmOperation.CalculateMass:
          DtmManager.Instance.CalculateMass(dTmForm.SecondDtm);
          break;
        case DtmOperation.PointNumbering:
          DtmManager.Instance.PointNumbering();
          break;
        case DtmOperation.FaceNumbering:
          DtmManager.Instance.FaceNumbering();
          break;
        case DtmOperation.ImportReb:
          DtmManager.Instance.ImportReb(dTmForm.FilePath);
          break;
        case DtmOperation.ExportReb:
          DtmManager.Instance.ExportReb(dTmForm.FilePath, settings);
          break;
        case DtmOperation.ExportReadable:
          DtmManager.Instance.ExportReadable();
          break;
        case DtmOperation.TriangleSideLengthMark:
          DtmManager.Instance.TriangleSidesLengthMarking();
          break;
        case DtmOperation.TriangleAreaMark:
          DtmManager.Instance.TriangleAreaMarking();
          break;
        case DtmOperation.TriangleSlopeMarkText:
          DtmManager.Instance.TriangleSlopeMarkingText();
          break;
        case DtmOperation.TriangleSlopeMarkColor:
          DtmManager.Instance.TriangleSlopeMarkingColor();
          break;
        case DtmOperation.TriangleMiddleHeightMark:
          DtmManager.Instance.TriangleMiddleHeightMark(dTmForm.SecondDtm);
          break;
        default:
          break;
      }

      // Every path that gets past the null check ends here, so changes made by the operation are
      // stored back in the drawing.
      DtmManager.Instance.UpdateXrecord();
    }

    /// <summary>
    /// draws breaklines as a polyline3D
    /// </summary>
    /// <param name="breaklines">contains breaklines</param>
    void drawBreakLines(List<List<Point3d>> breaklines)
    {
      // The question is only asked when there are breaklines; if the list is empty, the
      // transaction still runs but draws nothing.
      if (breaklines.Any() && MessageBox.Show("Bruchkanten Zeichnen?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

      var doc = Application.DocumentManager.MdiActiveDocument;
      Database database = doc.Database;

      using (Transaction trans = database.TransactionManager.StartTransaction())
      {
        BlockTable blckTable;
        blckTable = trans.GetObject(database.BlockTableId,
                                               OpenMode.ForRead)
                                               as BlockTable;

        BlockTableRecord modelSpaceRec;
        modelSpaceRec = trans.GetObject(
                                 blckTable[BlockTableRecord.ModelSpace],
                                 OpenMode.ForWrite)
                                 as BlockTableRecord;

        // Each breakline becomes one 3D polyline in model space, with its vertices in list order.
        foreach (var breakline in breaklines)
        {
          Polyline3d polyline3d = new Polyline3d();
          // The polyline is appended to model space and the transaction before any vertex is
          // added, so each AppendVertex call works on a polyline that already belongs to the
          // database.
          modelSpaceRec.AppendEntity(polyline3d);
          trans.AddNewlyCreatedDBObject(polyline3d, true);
          foreach (var vertex in breakline)
          {
            PolylineVertex3d vertex3d = new PolylineVertex3d();
            vertex3d.Position = vertex;
            polyline3d.AppendVertex(vertex3d);
            vertex3d.Dispose();
          }
        }
        trans.Commit();
      }
    }

    [CommandMethod("DrapeCommand")]
    public void DrapeCommand()
    {
      Editor editorIn = Application.DocumentManager.MdiActiveDocument.Editor;
      Database databaseIn = Application.DocumentManager.MdiActiveDocument.Database;

      Helper.editor = editorIn;
      Helper.database = databaseIn;

      QDrape q = new QDrape();
      q.Run();
    }

    [CommandMethod("ColorTest")]
    public void ColorTestCommand()
    {
      ColorRangeController.Run();
    }

    /// <summary>
    /// Triangulates the vertices of all selected polylines as one closed ring of constraint
    /// segments and draws each resulting triangle as a face.
    /// </summary>
    public void TestCommand()
    {
      Editor editorIn = Application.DocumentManager.MdiActiveDocument.Editor;
      Database databaseIn = Application.DocumentManager.MdiActiveDocument.Database;

      Helper.editor = editorIn;
      Helper.database = databaseIn;

      SelectionSet selSetFaces = ObjectSelector.SelectMultipleEntities();

      List<Point3d> allPoints = new List<Point3d>();
      foreach (SelectedObject selObject in selSetFaces)
      {
        if (PolylineReader.IsAnyPolyline(selObject.ObjectId))
        {
          List<Point3d> polyVertexes = PolylineReader.ReadAnyPolyline(selObject.ObjectId);
          allPoints.AddRange(polyVertexes);
        }
      }
      // Exact duplicates are removed, so a point shared by two polylines, or a closing vertex
      // repeated at the end, enters the triangulation only once.
      allPoints = allPoints.Distinct().ToList();

      InputGeometry input = new InputGeometry(allPoints.Count);
      foreach (Point3d point in allPoints)
      {
        input.AddPoint(point.X, point.Y, point.Z);
      }

      // Consecutive points are joined and the modulo closes the ring; with 4 points the segments
      // are 0-1, 1-2, 2-3 and 3-0, which also joins the end of one polyline to the start of the
      // next.
      for (int i = 0; i < allPoints.Count; i++)
      {
        input.AddSegment(i, (i + 1) % allPoints.Count);
      }

      Mesh mesh = new Mesh();

      mesh.Behavior.Algorithm = TriangleNet.TriangulationAlgorithm.SweepLine;

      mesh.Triangulate(input);

      // Triangles carry vertex indices only, so each one is resolved to coordinates through the
      // mesh's vertex dictionary before drawing.
      List<TriangleDtm> trias = mesh.TrianglesDictonary.Select(t => t.Value.ToTriangleDtm_Em()).ToList();
      foreach (var tria in trias)
      {
        tria.Point0 = mesh.VerticesDictionary[tria.P0].ToPoint3d_Em();
        tria.Point1 = mesh.VerticesDictionary[tria.P1].ToPoint3d_Em();
        tria.Point2 = mesh.VerticesDictionary[tria.P2].ToPoint3d_Em();
      }

      foreach (var tria in trias)
      {
        Helper.DrawFace(tria.Point0, tria.Point1, tria.Point2);
      }
    }

    /// <summary>
    /// Reads each selected face's first three vertices as three closed edges (0-1, 1-2, 2-0); any
    /// fourth vertex is not read.
    /// </summary>
    public void TestCommand2()
    {
      Editor editorIn = Application.DocumentManager.MdiActiveDocument.Editor;
      Database databaseIn = Application.DocumentManager.MdiActiveDocument.Database;

      Helper.editor = editorIn;
      Helper.database = databaseIn;

      SelectionSet selSetFaces = ObjectSelector.SelectMultipleEntities();

      List<LineInfo3D> lines = new List<LineInfo3D>();
      int cnt = 0;

      using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
      {
        var ids = selSetFaces.GetObjectIds();
        foreach (var id in ids)
        {
          Face face = tr.GetObject(id, OpenMode.ForRead) as Face;
          if (face != null)
          {
            cnt++;
            lines.Add(new LineInfo3D(face.GetVertexAt(0), face.GetVertexAt(1)));
            lines.Add(new LineInfo3D(face.GetVertexAt(1), face.GetVertexAt(2)));
            lines.Add(new LineInfo3D(face.GetVertexAt(2), face.GetVertexAt(0)));
          }
        }
      }
    }

    /// <summary>
    /// Asks for one polyface mesh and builds its outline; an OutlineCalculationException is
    /// reported as a message, and Finished is printed in either case.
    /// </summary>
    [CommandMethod("123OutlineMesh")]
    public void OutsideBoundary()
    {
      var doc = Application.DocumentManager.MdiActiveDocument;
      var ed = doc.Editor;
      var db = doc.Database;

      Helper.editor = ed;
      Helper.database = db;

      var prEntityOptions = new PromptEntityOptions("Select mesh:");
      prEntityOptions.SetRejectMessage("Not a Mesh!");
      // Passing true accepts only the exact PolyFaceMesh class.
      prEntityOptions.AddAllowedClass(typeof(PolyFaceMesh), true);

      var prResult = ed.GetEntity(prEntityOptions);

      if (prResult.Status == PromptStatus.OK)
      {
        try
        {
          OutlineExtract.Process(doc, prResult.ObjectId);
        }
        catch (OutlineCalculationException)
        {
          ed.WriteMessage("Unable to calculate outline\n");
        }

        ed.WriteMessage("Finished.\n");
      }
    }

    [CommandMethod("123Outline3dFaces")]
    public void OutsideBoundaryFaces()
    {
      var doc = Application.DocumentManager.MdiActiveDocument;
      var ed = doc.Editor;
      var db = doc.Database;

      Helper.editor = ed;
      Helper.database = db;

      // The DXF start-code filter limits the selection to 3D faces, and all the selected ids are
      // passed to the outline builder in one call.
      var filterList = new[]
      {
        new TypedValue((int)DxfCode.Start, "3DFACE")
      };

      var filter = new SelectionFilter(filterList);

      var prResult = doc.Editor.GetSelection(filter);
      if (prResult.Status == PromptStatus.OK)
      {
        var selSet = prResult.Value;

        OutlineExtract.Process(doc, selSet.GetObjectIds());

        ed.WriteMessage("Finished.\n");
      }
    }

    /// <summary>
    /// Sets every vertex of the selected 3D faces and 3D polylines to one height, either in place
    /// or on new copies.
    /// </summary>
    [CommandMethod("123EntityHeightFlatten")]
    public void FlattenHeight()
    {
      var doc = Application.DocumentManager.MdiActiveDocument;
      var ed = doc.Editor;
      var db = doc.Database;

      Helper.editor = ed;
      Helper.database = db;

      // The OR group lets the selection hold 3DFACE and POLYLINE entities; later only Face and
      // Polyline3d objects are changed, and any other matching entity is left as it is.
      var filterList = new[]
      {
        new TypedValue((int)DxfCode.Operator, "<OR"),
        new TypedValue((int)DxfCode.Start, "3DFACE"),
        new TypedValue((int)DxfCode.Start, "POLYLINE"),
        new TypedValue((int)DxfCode.Operator, "OR>"),
      };

      var filter = new SelectionFilter(filterList);

      var selectionResult = doc.Editor.GetSelection(filter);
      if (selectionResult.Status != PromptStatus.OK) return;

      var kwOpts = new PromptKeywordOptions("Create new objects?");
      kwOpts.Keywords.Add("Yes");
      kwOpts.Keywords.Add("No");
      kwOpts.Keywords.Default = "Yes";
      kwOpts.AllowArbitraryInput = false;
      var kwResult = ed.GetKeywords(kwOpts);
      if (kwResult.Status != PromptStatus.OK) return;
      // StringResult holds the chosen keyword, so this is true for Yes, including when Yes is
      // taken as the default.
      var shouldCreateNewObjects = kwResult.StringResult.ToLower().Trim() == "yes";

      var heightPrOpts = new PromptStringOptions("Select height (value / MAX / MIN)");
      var heightRes = ed.GetString(heightPrOpts);
      if (heightRes.Status != PromptStatus.OK) return;

      // A numeric answer is parsed with the invariant culture; any other text leaves isHeightSet
      // false, so the height is chosen per entity below.
      var isHeightSet = double.TryParse(heightRes.StringResult, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double height);

      // Without a number, text containing max in any case (MAX, Maximum) gives the entity's
      // highest Z and anything else gives its lowest; for a face with corner heights 1, 3, 2 and
      // 2, MAX puts all four corners at Z 3, and MIN puts them at Z 1.
      Func<IEnumerable<Point3d>, IEnumerable<Point3d>> pointSelector = (pts) =>
      {
        double selectedHeight = height;
        if (!isHeightSet)
          selectedHeight = heightRes.StringResult.ToLower().Contains("max")
                            ? pts.Max(x => x.Z)
                            : pts.Min(x => x.Z);

        return pts.Select(x => new Point3d(x.X, x.Y, selectedHeight));
      };

      using (var tr = db.TransactionManager.StartTransaction())
      {
        var blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
        var btr = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
        foreach (var idObj in selectionResult.Value.GetObjectIds())
        {
          var entity = tr.GetObject(idObj, OpenMode.ForWrite) as Entity;
          if (entity is Face face)
          {
            // A 3D face always has four corners (a triangular one repeats a corner), so all four
            // are read and written back.
            var points = new Point3d[4];
            for (short i = 0; i < 4; i++)
              points[i] = face.GetVertexAt(i);

            points = pointSelector(points).ToArray();

            // Without new objects, the original face is edited in place; otherwise a new face is
            // added to model space and the original keeps its heights.
            Face newFace = face;

            if (shouldCreateNewObjects)
            {
              newFace = new Face();
              btr.AppendEntity(newFace);
              tr.AddNewlyCreatedDBObject(newFace, true);
            }

            for (short i = 0; i < 4; i++)
              newFace.SetVertexAt(i, points[i]);
          }
          else if (entity is Polyline3d polyline)
          {
            List<Point3d> points = new List<Point3d>();
            List<PolylineVertex3d> vertices = new List<PolylineVertex3d>();

            // Vertices are opened for write, because in place they are moved directly; their
            // positions are collected in the same order.
            foreach (ObjectId id in polyline)
            {
              var vertex = tr.GetObject(id, OpenMode.ForWrite) as PolylineVertex3d;
              vertices.Add(vertex);
              points.Add(vertex.Position);
            }

            var resultVertices = vertices;

            if (shouldCreateNewObjects)
            {
              var newPl = new Polyline3d();
              newPl.Closed = polyline.Closed;
              btr.AppendEntity(newPl);
              tr.AddNewlyCreatedDBObject(newPl, true);

              // For new objects, each vertex is cloned onto the new polyline, which has the same
              // Closed flag; resultVertices keeps the index order of points, so points[i] lands on
              // the matching vertex.
              resultVertices = vertices.Select(x =>
              {
                var v = (PolylineVertex3d)x.Clone();
                newPl.AppendVertex(v);
                tr.AddNewlyCreatedDBObject(v, true);
                return v;
              }).ToList();
            }

            points = pointSelector(points).ToList();
            for (int i = 0; i < points.Count; i++)
            {
              resultVertices[i].Position = points[i];
            }
          }
        }
        tr.Commit();
      }
    }
  }
}
