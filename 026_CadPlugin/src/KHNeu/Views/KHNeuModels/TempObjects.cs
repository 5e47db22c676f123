/*
 * Draws a light-grey preview of the current shaft-pipe-shaft trio on a shared temporary dashed
 * layer. The preview is two circles at the shaft centres at their DMP heights, plus a line between
 * the pipe end points. Dispose erases every entity this instance created. A static counter guarded
 * by a static lock goes up once per DrawEntities call and down once per Dispose. The shared layer
 * is deleted only when that counter reaches zero, so parallel instances keep it.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.KHNeu.Models;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.KHNeu.Views.KHNeuModels;

internal class TempObjects : IDisposable
{
    public static string DashedLayer = "123sewage_dashed_temp";
    public static double LinetypeScale = 0.05;
    private static int runningInstances = 0;
    private static object syncObject = new object();

    private Bricscad.ApplicationServices.Document doc;

    /// <summary>
    /// Ids from all DrawEntities calls of this instance accumulate here until Dispose erases them
    /// together.
    /// </summary>
    private List<ObjectId> createdObjects { get; } = new List<ObjectId>();

    public TempObjects(Document doc)
    {
        this.doc = doc;
    }

    public void DrawEntities(DataHistory mgr)
    {
        var shaft1 = mgr.Shaft1;
        var shaft2 = mgr.Shaft2;
        var pipe = mgr.Pipe;

        lock (syncObject)
        {
            runningInstances += 1;

            var database = doc.Database;
            CADLayerHelper.AddLayerIfDoesntExist(database, DashedLayer);
            // The layer is ensured and given the DASHED2 linetype on every draw, so it exists even
            // if an earlier Dispose deleted it.
            var lineTypeId = CADLineTypeHelper.GetLineTypeId(database, "DASHED2");
            CADLayerHelper.SetLayerLineType(database, DashedLayer, lineTypeId);

            using (var tr = this.doc.StartTransaction())
            {
                var circle1 = tr.CreateEntity<Teigha.DatabaseServices.Circle>();
                circle1.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.LightGray);
                circle1.Diameter = shaft1.Diameter;
                // The circle's Z is the shaft's DMP height, placing the preview at bottom level.
                circle1.Center = CADGraphicsConverter.ToCADPoint(mgr.Shaft1.Center).To3d(shaft1.HeightDMP); 
                circle1.Layer = DashedLayer;
                circle1.LinetypeScale = LinetypeScale;
                this.createdObjects.Add(circle1.Id);

                var circle2 = tr.CreateEntity<Teigha.DatabaseServices.Circle>();
                circle2.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.LightGray);
                circle2.Diameter = shaft2.Diameter;
                circle2.Center = CADGraphicsConverter.ToCADPoint(mgr.Shaft2.Center).To3d(shaft2.HeightDMP);
                circle2.Layer = DashedLayer;
                circle2.LinetypeScale = LinetypeScale;
                this.createdObjects.Add(circle2.Id);

                var v = CADGraphicsConverter.ToCADVector(shaft1.Center.GetVectorTo(mgr.Shaft2.Center)).To3d().GetNormal();

                var line = tr.CreateEntity<Teigha.DatabaseServices.Line>();
                line.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.LightGray);
                
                line.StartPoint = CADGraphicsConverter.ToCADPoint(pipe.Point1);
                line.EndPoint = CADGraphicsConverter.ToCADPoint(pipe.Point2);
                line.Layer = DashedLayer;
                line.LinetypeScale = LinetypeScale;
                this.createdObjects.Add(line.Id);
                // Committed before Regen so the editor redraws with the new entities.
                tr.Commit();
            }

            doc.Editor.Regen();
        }
    }

    public void Dispose()
    {
        lock (syncObject)
        {
            runningInstances -= 1;

            // The list is cleared after erasing, so a later Dispose erases nothing again.
            doc.Erase(createdObjects.ToArray());
            createdObjects.Clear();

            // Only the last active instance removes the shared layer.
            if (runningInstances == 0)
                CADLayerHelper.DeleteLayers(doc.Database, TempObjects.DashedLayer);
        }
    }
}
