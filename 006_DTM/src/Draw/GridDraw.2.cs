/*
 * Covers a terrain model with a regular grid of 3D faces coloured by height. PrepareGridCells lays
 * grid nodes out from the model's minimum corner. It drapes each node onto the first containing
 * triangle found through the model's triangle lookup grid, and keeps only cells whose four corners
 * all landed on the terrain. Draw then appends one face per kept cell to model space on a grid
 * layer. Each face is coloured by where its highest corner falls in the height range that
 * PrepareGridCells stores and GetColor reads, so preparation must run first.
 */
using Application = Bricscad.ApplicationServices.Application;
using Document = Bricscad.ApplicationServices.Document;
using System.Runtime.CompilerServices;
using DTM.DTM.Extensions;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw;

public class GridDraw : DrawBase
{
    /// <summary>
    /// Default cell spacing in drawing units; each run copies these in PrepareGridCells, so a
    /// change takes effect from the next run.
    /// </summary>
    public static double GridCellSizeX = 3;
    public static double GridCellSizeY = 3;

    private double _gridCellSizeX;
    private double _gridCellSizeY;
    private GridPoint[,] _gridPoints;
    private List<GridCell> _gridCells;
    private double _zMin;
    private double _zMax;

    public override void Draw(DtmObject dtmObject)
    {
        var gridCells = PrepareGridCells(dtmObject);

        var doc = Application.DocumentManager.MdiActiveDocument;
        var db = doc.Database;
        using (var tr = db.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            var space = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            foreach (var item in gridCells)
            {
                // Corners go in as (i,j), (i,j+1), (i+1,j+1), (i+1,j), walking round the cell;
                // passing them in Point1-2-3-4 order would cross the diagonals and give a bow-tie.
                using (var face = new Face(item.Point1, item.Point2, item.Point4, item.Point3, true, true, true, true))
                {
                    space.AppendEntity(face);
                    tr.AddNewlyCreatedDBObject(face, true);

                    Helper.CreateAndAssignALayer($"123_DGM_Gelände_{dtmObject.Name}_Grid", Color.FromRgb(0, 255, 0));
                    // Layer and colour are set after the face joins the transaction and before
                    // commit, so they are stored with it.
                    face.Layer = $"123_DGM_Gelände_{dtmObject.Name}_Grid";

                    SetColor(face, item);
                }
            }

            tr.Commit();
        }


        dtmObject.GridMiddleHeightMark(this);
    }


    public List<GridCell> PrepareGridCells(DtmObject dtmObject)
    {
        var result = new List<GridCell>();

        // Copied into fields so the node layout and every later step of this run use one spacing.
        _gridCellSizeX = GridCellSizeX;
        _gridCellSizeY = GridCellSizeY;


        // Height range over all vertices; GetColor scales each cell against it.
        _zMin = dtmObject.Vertices[0].Z;
        _zMax = dtmObject.Vertices[0].Z;
        foreach (var vertex in dtmObject.Vertices)
        {
            if (vertex.Value.Z > _zMax)
            {
                _zMax = vertex.Value.Z;
            }

            if (vertex.Value.Z < _zMin)
            {
                _zMin = vertex.Value.Z;
            }
        }


        // Node count per axis is the span divided by the spacing, rounded up; a span of 10 with
        // spacing 3 gives 4 nodes at offsets 0, 3, 6 and 9.
        _gridPoints = new GridPoint[
            (int)Math.Ceiling((dtmObject.xMax - dtmObject.xMin) / _gridCellSizeX),
            (int)Math.Ceiling((dtmObject.yMax - dtmObject.yMin) / _gridCellSizeY)
        ];

        for (var i = 0; i < _gridPoints.GetLength(0); i++)
        {
            for (var j = 0; j < _gridPoints.GetLength(1); j++)
            {
                // Nodes start at Z 0 and off the terrain; DrapePoint sets both when a triangle
                // covers the node.
                _gridPoints[i, j] = new()
                {
                    Point = new(
                        dtmObject.xMin + i * _gridCellSizeX,
                        dtmObject.yMin + j * _gridCellSizeY, 0
                    ),
                    IsOnDtm = false
                };
            }
        }


        foreach (var gPoint in _gridPoints)
        {
            DrapePoint(gPoint, dtmObject);
        }


        // Loops stop one short of each end because every cell uses the next node; N nodes on an
        // axis give N-1 cells.
        for (var i = 0; i < _gridPoints.GetLength(0) - 1; i++)
        {
            for (var j = 0; j < _gridPoints.GetLength(1) - 1; j++)
            {
                if (
                    _gridPoints[i, j].IsOnDtm &&
                    _gridPoints[i, j + 1].IsOnDtm &&
                    _gridPoints[i + 1, j].IsOnDtm &&
                    _gridPoints[i + 1, j + 1].IsOnDtm
                )
                {
                    result.Add(new()
                    {
                        Point1 = _gridPoints[i, j].Point,
                        Point2 = _gridPoints[i, j + 1].Point,
                        Point3 = _gridPoints[i + 1, j].Point,
                        Point4 = _gridPoints[i + 1, j + 1].Point,
                        P1 = $"{i}#{j}",
                        P2 = $"{i}#{(j + 1)}",
                        P3 = $"{(i + 1)}#{j}",
                        P4 = $"{(i + 1)}#{(j + 1)}",
                    });
                }
            }
        }

        return result;
    }

    public static Color Color1 = Color.FromRgb(10, 10, 200);
    public static Color Color2 = Color.FromRgb(10, 200, 10);
    public static Color Color3 = Color.FromRgb(140, 200, 10);
    public static Color Color4 = Color.FromRgb(200, 140, 10);
    public static Color Color5 = Color.FromRgb(200, 10, 10);

    public Color GetColor(GridCell cell)
    {
        // The cell's highest corner decides its colour.
        double zMax = cell.Point1.Z;
        if (cell.Point2.Z > zMax)
        {
            zMax = cell.Point2.Z;
        }

        if (cell.Point3.Z > zMax)
        {
            zMax = cell.Point3.Z;
        }

        if (cell.Point4.Z > zMax)
        {
            zMax = cell.Point4.Z;
        }

        // Height as a percentage of the model range; with range 100 to 150 and a top corner at 130
        // this gives 60, which lands in the 60 to 80 band and picks Color4.
        var zPoz = (zMax - _zMin) / (_zMax - _zMin) * 100;


        // Five bands of 20 percent each, from Color1 at the bottom up to Color5 at 80 and above.
        var color = Color1;
        if (zPoz < 20)
        {
            color = Color1;
        }
        else if (zPoz >= 20 && zPoz < 40)
        {
            color = Color2;
        }
        else if (zPoz >= 40 && zPoz < 60)
        {
            color = Color3;
        }
        else if (zPoz >= 60 && zPoz < 80)
        {
            color = Color4;
        }
        else if (zPoz >= 80)
        {
            color = Color5;
        }

        return color;
    }

    private void SetColor(Face face, GridCell gridCell)
    {
        face.Color = GetColor(gridCell);
    }


    private void DrapePoint(GridPoint gPoint, DtmObject dtmObject)
    {
        // The node's position picks a bucket of triangle indices in the model's lookup grid, whose
        // spacing is the model's GridCellSize, not the drawing grid spacing.
        var list = dtmObject.TriangleGrid[
            (int)((gPoint.Point.X - dtmObject.xMin) / dtmObject.GridCellSize),
            (int)((gPoint.Point.Y - dtmObject.yMin) / dtmObject.GridCellSize)
        ];
        foreach (var idx in list)
        {
            var triangle = dtmObject.Triangles[idx];
            if (
                Helper.PointInTriangle(
                    gPoint.Point.ToPoint2d_Em(),
                    triangle.Point0.ToPoint2d_Em(),
                    triangle.Point1.ToPoint2d_Em(),
                    triangle.Point2.ToPoint2d_Em()
                )
            )
            {
                gPoint.Point = ProjectPointToTriangle(triangle, gPoint.Point);
                gPoint.IsOnDtm = true;
                // The first containing triangle wins, so a node on a shared edge takes the height
                // of whichever triangle comes first in the bucket.
                break;
            }
        }
    }

    /// <summary>
    /// Returns the height of the triangle's plane at the node's XY, keeping X and Y unchanged.
    /// </summary>
    private Point3d ProjectPointToTriangle(TriangleDtm triangle, Point3d point)
    {
        var v1 = new LineInfo3D(triangle.Point1, triangle.Point0).GetVector3d();
        var v2 = new LineInfo3D(triangle.Point2, triangle.Point0).GetVector3d();
        // Normal (a, b, c) of the triangle plane, from two edge vectors of the triangle.
        var normal = v1.CrossProduct(v2);

        var a = normal.X;
        var b = normal.Y;
        var c = normal.Z;
        var d = triangle.Point0.X;
        var e = triangle.Point0.Y;
        var f = triangle.Point0.Z;
        var x1 = point.X;
        var y1 = point.Y;

        // The plane a(x-d)+b(y-e)+c(z-f)=0 solved for z; for a plane through (0,0,5) with normal
        // (0,0,1), every node gets z = 5.
        var z = f - (a * (x1 - d) + b * (y1 - e)) / c;
        return new(point.X, point.Y, z);
    }

    public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
    {
    }

    public override void GetMemento(Save.MementoDtmObject memento)
    {
    }

    public override void SetMemento(Save.MementoDtmObject memento)
    {
    }
}
