/*
 * Extension methods that write middle-height labels for a DTM into model space.
 * TriangleMiddleHeightMark computes one value per triangle against a second DTM through
 * MassCalculation. It then writes all labels in a single transaction using the global marking
 * settings on DtmObject. GridMiddleHeightMark asks for text settings in a dialog, then labels each
 * GridDraw cell with the mean of its corner heights, coloured per cell. Both place labels on a
 * layer named after the DTM.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using DTM.DTM.Models;
using DTM.DTM.Views;
using DTM.Draw;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;
using Color = Teigha.Colors.Color;
using Line = Teigha.DatabaseServices.Line;
// ReSharper disable InconsistentNaming

namespace DTM.DTM.Extensions;

internal static class DtmObjectExtensions
{
    public static void TriangleMiddleHeightMark(this DtmObject current, DtmObject secondDtm)
    {
        var prepare = new MassCalculation();
        // PrepareMiddleHeightCalculation has to run before any CalculateTriangleMiddleHeight call.
        prepare.PrepareMiddleHeightCalculation(current, secondDtm);

        var values = new List<Tuple<int, TriangleDtm, double>>();
        // Values are gathered before the transaction opens; a null Triangles map gives no labels
        // but still commits an empty transaction.
        if (current.Triangles != null)
        {
            foreach (var tri in current.Triangles)
            {
                var value = prepare.CalculateTriangleMiddleHeight(tri.Value);
                values.Add(new Tuple<int, TriangleDtm, double>(tri.Key, tri.Value, value));
            }
        }

        var database = Helper.database;
        using (var tr = database.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
            var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

            foreach (var value in values)
            {
                var tria = value.Item2;

                // Rounds half away from zero, then pads to the fixed number of decimals; for
                // example, 3.14159 with 2 decimals becomes "3.14".
                var formatted =
                    Math.Round(value.Item3, DtmObject.TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero)
                        .ToStringInvariant("F" + DtmObject.TriangleMarkingDecimalNumber);

                var text = DtmObject.TriangleMarkingPrefix + formatted + DtmObject.TriangleMarkingSufix;
                // The anchor is built from the corner points via GetLineMidPoint3d and then moved
                // by the global X and Y offsets; Z is left unchanged.
                var point = Helper.GetLineMidPoint3d(Helper.GetLineMidPoint3d(tria.Point0, tria.Point1), tria.Point2)
                            + new Vector3d(DtmObject.TriangleOffsetX, DtmObject.TriangleOffsetY, 0);
                var layerName = "123_DGM_InfoTXT_DreiecksMittlereHohe_" + current.Name;

                Helper.DrawText(tr, btr, text, point, Vector2d.XAxis, layerName, Color.FromRgb(255, 0, 0),
                    DtmObject.TriangleMarkingTextSize);
            }


            tr.Commit();
        }
    }


    /// <summary>
    /// Nothing is drawn unless the dialog returns true; false and null both cancel. When no grid is
    /// passed, a new GridDraw supplies both the cells and their colours.
    /// </summary>
    public static void GridMiddleHeightMark(this DtmObject current, GridDraw grid = null)
    {
        TextSettingsView view = new(null);
        bool? needed = view.ShowDialog();
        if (needed == true)
        {
            var formatter = view.Formatter;
            var gridDraw = grid ?? new GridDraw();
            var cells = gridDraw.PrepareGridCells(current);
            var database = Helper.database;
            using (var tr = database.TransactionManager.StartTransaction())
            {
                var bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (var cell in cells)
                {
                    // The cell centre is the plain average of its four corners; for example,
                    // corner heights 10, 12, 14 and 16 give a label value of 13.
                    var cenX = (cell.Point1.X + cell.Point2.X + cell.Point3.X + cell.Point4.X) / 4;
                    var cenY = (cell.Point1.Y + cell.Point2.Y + cell.Point3.Y + cell.Point4.Y) / 4;
                    var value = (cell.Point1.Z + cell.Point2.Z + cell.Point3.Z + cell.Point4.Z) / 4;
                    var formatted =
                        Math.Round(value, DtmObject.TriangleMarkingDecimalNumber, MidpointRounding.AwayFromZero)
                            .ToStringInvariant("F" + DtmObject.TriangleMarkingDecimalNumber);

                    var text = DtmObject.TriangleMarkingPrefix + formatted + DtmObject.TriangleMarkingSufix;
                    var offsetX = formatter.OffsetX;
                    var offsetY = formatter.OffsetY;
                    var textSize = formatter.TextHeight;
                    
                    // The label text and offsets are taken from the dialog's formatter.
                    text = formatter.Format(value);
                    offsetX = formatter.OffsetX;
                    offsetY = formatter.OffsetY;
                    // The text sits at the cell's mean height and is shifted only in plan.
                    var point = new Point3d(cenX, cenY, value) + new Vector3d(offsetX, offsetY, 0); 
                    var layerName = "123_DGM_InfoTXT_DreiecksMittlereHohe_" + current.Name;

                    Helper.DrawText(tr, btr, text, point, Vector2d.XAxis, layerName, gridDraw.GetColor(cell), textSize);
                }


                tr.Commit();
            }
        }
    }
}
