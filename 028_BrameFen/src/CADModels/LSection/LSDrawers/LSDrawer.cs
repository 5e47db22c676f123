/*
 * Draws one sewage network into each longitudinal section reached through the COM wrapper, and
 * records the entity ids created for every section that is drawn. RefreshLS first clears the
 * network's saved row entities. It then handles each section in turn: it activates the section,
 * checks the section's terrain and table row, and sizes the rows through dimensions. Next it walks
 * the network's main path. A pipe is only remembered. A shaft draws its rectangle and its input
 * pipes, and once an earlier shaft exists it also draws the remembered pipe, that pipe's
 * connection pipes and its rows. The shared rowDrawer buffers material rows until
 * DrawMergedColumns runs at the end of each section.
 */
using Bricscad.ApplicationServices;
using C123InteropWrapper;
using CadPlugin.Common;
using BrameFen.CADModels.Axis;
using BrameFen.CADModels.CADHelpers;
using BrameFen.CADModels.NamedObjectsDictionary.LSRows;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using static BrameFen.CADModels.LSection.LSManager;
using LSPosition = Interop.C123YardXRXLib.C123COMPoint3d;
using BrameFen.Calculations.Connections;
using Point3d = MyUtilities.Geometry.Point3d;
using Point2d = Teigha.Geometry.Point2d;

namespace BrameFen.CADModels.LSection.LSDrawers;

public class LSDrawer
{
    /// <summary>
    /// Block loaded into the document before any drawing and inserted at every connection pipe and
    /// input pipe marker.
    /// </summary>
    public readonly string ConnectionBlockName = "Anschlusspunkt_LS";

    private RowDimensions? __dimensions = null;
    /// <summary>
    /// The setter passes the same RowDimensions to rowDrawer, so row text is placed with the
    /// dimensions initialised for the section being drawn; writing __dimensions directly would
    /// leave rowDrawer on the previous section's rows.
    /// </summary>
    private RowDimensions dimensions
    {
        get { return __dimensions; }
        set
        {
            __dimensions = value;
            rowDrawer.Dimensions = value;
        }
    }
    /// <summary>
    /// One instance serves every section; the material rows it buffers are emptied by
    /// DrawMergedColumns at the end of each drawn section.
    /// </summary>
    private LSRowsDrawer rowDrawer = new LSRowsDrawer();

    public void DeleteLS(Document doc, COM123CADWrapper ls, SewageNetwork network, params SingleLS[] allLS)
    {
        // The network's saved row entities are removed once, then every given section is activated
        // before Erase, because Erase takes no index.
        LSRowEntitiesNod.DeleteAllEntities(doc, network);
        foreach (SingleLS lS in allLS)
        {
            ls.Sect.SetActiveLSect(lS.Index);
            ls.Sect.Erase();
        }
    }

    public void RefreshLS(Document doc, COM123CADWrapper ls, SewageNetwork network, IEnumerable<SingleLS> networkAllLS)
    {
        // Deletion runs even when the list is empty, so a refresh with no sections still clears
        // the earlier drawing.
        LSRowEntitiesNod.DeleteAllEntities(doc, network);
        if (!networkAllLS.Any())
            return;

        // -1 marks that no section was selected; the loop changes the active section, so the
        // previous one is restored at the end only if there was one.
        short lastIndex = -1;
        if (ls.Sect.IsLSSelected() != 0)
            lastIndex = ls.Sect.index;

        // Layers and the connection block must exist before entities are created on them or
        // inserted from it.
        LSManager.CheckLayers(doc);
        CADBlockHelper.LoadBlockFromBlocksFolder(doc, ConnectionBlockName);

        using (doc.LockDocument())
        {
            foreach (SingleLS lsSelected in networkAllLS)
            {
                // Collects the ids for this section only; they are saved under the section index
                // before the list is disposed.
                using (var created = new CreatedObjectsIdsList())
                {
                    short lsIndex = lsSelected.Index;
                    string lsTerrain = lsSelected.TerrainName;

                    ls.Sect.SetActiveLSect(lsIndex);
                    AxisOperation.ApplyAxisHeight(doc, lsIndex, network);

                    var terrainNames = (IEnumerable<string>)ls.Sect.GetTerrains();
                    // When the section's own terrain list lacks its terrain, the network's sewage
                    // row is removed from the section and nothing is drawn or saved for it.
                    if (!terrainNames.Contains(lsTerrain))
                    {
                        ls.Sect.DeleteSewageRow(network.Id);
                        continue;
                    }

                    string tableRowName = ls.Sect.GetSewageRow(network.Id);
                    ls.SectTableRow.SetTableRow(tableRowName);

                    // A table row with Draw equal to 0 is skipped without saving any ids for this
                    // section.
                    if (ls.SectTableRow.Draw == 0)
                    {
                        continue;
                    }

                    ls.SectTerrain.SetTerrain(lsTerrain);

                    double visibleLSStart = ls.Sect.VisibleStartStation;
                    double visibleLSEnd = ls.Sect.VisibleEndStation;
                    double visibleStationStart = ls.SectTerrain.GetLSStationAsStation(visibleLSStart);
                    double visibleStationEnd = ls.SectTerrain.GetLSStationAsStation(visibleLSEnd);

                    LSPosition start = ls.Sect.GetStartPosition();
                    double refHeight = ls.Sect.RefHeight;
                    double visibleHeight = ls.SectTerrain.GetHeightAtStationLS(visibleStationStart);

                    // A new RowDimensions per section; the property setter also hands it to
                    // rowDrawer. Adjust is set on created before Initialize receives it, and the
                    // resulting TotalHeight becomes the table row height before Update.
                    dimensions = new RowDimensions(doc);
                    created.Adjust = new LSVisualAdjust(doc, ls);
                    dimensions.Initialize(doc, network, ls, created);
                    ls.SectTableRow.Height = dimensions.TotalHeight;
                    ls.Sect.Update();
                    Pipe? lastPipe = null;
                    Shaft? lastShaft = null;
                    int shaftCount = 0;
                    double lastShaftStation = 0;
                    int iteratedElements = 0;

                    // The path is enumerated twice, once to count it and once in the loop.
                    var parts = network.GetMainPathElements();
                    int partsCount = parts.Count();
                    
                    // For a path S1, P1, S2, P2, S3: S1 draws only itself, S2 draws P1 between S1
                    // and S2, and S3 draws P2 between S2 and S3. Pipes before the first shaft are
                    // only remembered.
                    foreach (SewageElement element in parts)
                    {
                        Shaft? shaft = element as Shaft;
                        Pipe? pipe = element as Pipe;

                        if (shaft != null)
                        {
                            Point3d dmpCenter = shaft.CenterSMP;
                            Interop.C123YardXRXLib.I123SectTerrain sectTerrain = ls.SectTerrain;

                            LSPosition centerPosition = new LSPosition()
                            {
                                dX = dmpCenter.X,
                                dY = dmpCenter.Y,
                                dZ = dmpCenter.Z
                            };
                            // The station is taken from the shaft's CenterSMP 3d point, then
                            // turned into an LS station to find the 2d drawing position.
                            double stationCenter = sectTerrain.GetStationAt3d(ref centerPosition);

                            double stationLSCenter = ls.SectTerrain.GetStationAsLSStation(stationCenter);
                            LSPosition shaftPosition = ls.SectTerrain.GetPosition2dAtStation(stationLSCenter);
                            bool isVisible = drawShaft(doc, ls, new Point2d(shaftPosition.dX, shaftPosition.dY), shaft.Diameter, shaft.TotalDepth, stationCenter, created);
                            drawInputPipes(doc, ls, network, shaft, created);

                            if (lastShaft != null)
                            {
                                // lastPipe is the last pipe seen before this shaft and is drawn
                                // between the previous shaft's station and this one.
                                drawPipe(doc, ls, stationCenter, lastPipe!, lastShaft, lastShaftStation, shaft, shaftPosition, created);

                                drawConnectionPipes(doc, ls, network, lastPipe!, created);
                                rowDrawer.DrawPipeRows(doc, ls, lastShaft, shaft, lastPipe, created);
                            }

                            // Shaft rows are written only if the rectangle was not fully discarded
                            // by the visual adjustment. iteratedElements counts pipes too, so in a
                            // 5-element path only a shaft at index 4 gets isEndShaft, since 4 + 1
                            // == 5.
                            if (isVisible)
                                rowDrawer.DrawShaftRows(doc, ls, stationLSCenter, shaft, created, isStartShaft: iteratedElements == 0, isEndShaft: (iteratedElements + 1) == partsCount);

                            lastShaftStation = stationCenter;
                            lastShaft = shaft;
                            shaftCount++;
                        }
                        else if (pipe != null)
                        {
                            lastPipe = pipe;
                        }
                        iteratedElements++;
                    }


                    // Buffered PipeData rows are merged and drawn before the ids are saved under
                    // this network and section index.
                    rowDrawer.DrawMergedColumns(doc, created);
                    LSRowEntitiesNod.SaveEntities(doc, network, lsIndex, created);
                }
            }

        }

        // Restores the section that was active before the refresh.
        if (lastIndex >= 0)
            ls.Sect.SetActiveLSect(lastIndex);
    }

    /// <summary>
    /// Draws each connection pipe of a main pipe as an ellipse plus a connection block. X is the
    /// position at the connection's Distance2d, shifted by the pipe-start station times
    /// ScaleFactor. Y is the section start Y plus the connection height offset and an angle term.
    /// </summary>
    private void drawConnectionPipes(Document doc, COM123CADWrapper ls, SewageNetwork network, Pipe pipe, CreatedObjectsIdsList created)
    {
        LSPosition start = ls.Sect.GetStartPosition();
        Interop.C123YardXRXLib.I123SectTerrain sectTerrain = ls.SectTerrain;
        LSPosition pipeStartPosition = new LSPosition()
        {
            dX = pipe.Start.X,
            dY = pipe.Start.Y,
            dZ = pipe.Start.Z
        };
        double stationPipeStart = sectTerrain.GetStationAt3d(ref pipeStartPosition);

        IEnumerable<Pipe> connectionPipes = network.GetConnectionPipes(pipe);
        foreach (Pipe connectionPipe in connectionPipes)
        {
            ConnectionPosition connectionPosition = network.GetConnectionPosition(connectionPipe.Id);
            Point3d connectionPoint = PipeConnectionCalculation.CalculateConnectionPoint(connectionPosition, pipe);

            // connectionElevation keeps the raw Z for the label, while the copy becomes a drawing
            // offset: Z 102.5, RefHeight 100 and HeightFactor 10 give 25.
            double mainPipeStartElevation = connectionPoint.Z;
            double connectionElevation = mainPipeStartElevation;
            mainPipeStartElevation -= ls.Sect.RefHeight;
            mainPipeStartElevation *= ls.Sect.HeightFactor;

            LSPosition startPos = ls.SectTerrain.GetPosition2dAtStation(connectionPosition.Distance2d);
            // With an angle of π/2, a main pipe diameter of 0.3 and HeightFactor 10, the marker
            // rises 1 × 0.3 × 10 = 3 drawing units.
            double angleZ = Math.Sin(connectionPosition.AngleRad) * pipe.Diameter * ls.Sect.HeightFactor;

            using (TransactionWrapper wrapper = doc.StartTransaction())
            {
                Teigha.Geometry.Point3d position = new Teigha.Geometry.Point3d(startPos.dX + stationPipeStart * ls.Sect.ScaleFactor, start.dY + mainPipeStartElevation + angleZ, 0);
                // The ellipse axes are scaled separately, horizontally by ScaleFactor and
                // vertically by HeightFactor, so the pipe section follows the section's
                // exaggeration.
                Ellipse ellipse = CADEllipseHelper.CreateSimpleEllipse(wrapper, position,
                    connectionPipe.Diameter * ls.Sect.ScaleFactor,
                    connectionPipe.Diameter * ls.Sect.HeightFactor);
                // The ellipse is adjusted at the station pipe start plus Distance2d, but the block
                // reference below is added without adjustment.
                created.AddRangeAdjusted(wrapper, stationPipeStart + connectionPosition.Distance2d, ellipse);

                var replacementDictionary = new Dictionary<string, string>();
                replacementDictionary["NAME"] = connectionPipe.Name;
                replacementDictionary["HOEHE"] = connectionElevation.ToStringInvariant(2) + "m";
                replacementDictionary["ART"] = "AP";
                replacementDictionary["MATERIAL"] = connectionPipe.Material;
                replacementDictionary["ABSTAND-VON-SCHACHT"] = connectionPosition.Distance2d.ToStringInvariant(2);
                // The diameter is labelled in thousandths after rounding to three decimals: 0.25
                // becomes "250".
                replacementDictionary["DURCHMESSER"] = ((int)(Math.Round(connectionPipe.Diameter, 3) * 1000)).ToString();
                BlockReference blockRow = CADBlockHelper.CreateBlockReference(wrapper, wrapper.BlockTable, wrapper.ModelSpace, ConnectionBlockName,
                    position, replacementDictionary);

                created.Add(blockRow.Id);
                blockRow.Layer = "123_Lschnitt_KSOpt_LS_Objekte";
                wrapper.Commit();
            }
        }
    }

    /// <summary>
    /// Draws each input pipe of a shaft at the shaft centre's horizontal position. Distance2d acts
    /// as a height above the shaft's CenterSMP Z, both for placement and for the HOEHE label. With
    /// Z 100.4, RefHeight 100, Distance2d 0.6 and HeightFactor 10, the marker sits 10 above
    /// start.dY and the label reads "101.00m".
    /// </summary>
    private void drawInputPipes(Document doc, COM123CADWrapper ls, SewageNetwork network, Shaft shaft, CreatedObjectsIdsList created)
    {
        LSPosition start = ls.Sect.GetStartPosition();
        IEnumerable<Pipe> inputPipes = network.GetInputPipes(shaft);

        foreach (Pipe pipe in inputPipes)
        {
            ConnectionPosition connectionPosition = network.GetConnectionPosition(pipe.Id);
            double mainPipeStartElevation = shaft.CenterSMP.Z;

            Interop.C123YardXRXLib.I123SectTerrain sectTerrain = ls.SectTerrain;
            LSPosition shaftCenterPosition = new LSPosition()
            {
                dX = shaft.CenterSMP.X,
                dY = shaft.CenterSMP.Y,
                dZ = shaft.CenterSMP.Z
            };
            double stationPipeEnd = sectTerrain.GetStationAt3d(ref shaftCenterPosition);
            double stationEndLS = ls.SectTerrain.GetStationAsLSStation(stationPipeEnd);

            LSPosition startPosition = ls.SectTerrain.GetPosition2dAtStation(stationEndLS);
            Teigha.Geometry.Point3d position = new Teigha.Geometry.Point3d(startPosition.dX, start.dY + (mainPipeStartElevation - ls.Sect.RefHeight + connectionPosition.Distance2d) * ls.Sect.HeightFactor, 0);

            using (TransactionWrapper wrapper = doc.StartTransaction())
            {
                Ellipse ellipse = CADEllipseHelper.CreateSimpleEllipse(wrapper, position,
                    pipe.Diameter * ls.Sect.ScaleFactor,
                    pipe.Diameter * ls.Sect.HeightFactor);
                // The ellipse is adjusted at the shaft's own station, not at an LS station.
                created.AddRangeAdjusted(wrapper, stationPipeEnd, ellipse);

                var replacementDictionary = new Dictionary<string, string>();
                replacementDictionary["NAME"] = pipe.Name;
                replacementDictionary["HOEHE"] = (shaft.CenterSMP.Z + connectionPosition.Distance2d).ToStringInvariant(2) + "m";
                replacementDictionary["ART"] = "AP";
                replacementDictionary["MATERIAL"] = pipe.Material;
                replacementDictionary["ABSTAND-VON-SCHACHT"] = connectionPosition.Distance2d.ToStringInvariant(2);
                replacementDictionary["DURCHMESSER"] = ((int)(Math.Round(pipe.Diameter, 3) * 1000)).ToString();
                BlockReference blockRow = CADBlockHelper.CreateBlockReference(wrapper, wrapper.BlockTable, wrapper.ModelSpace, ConnectionBlockName,
                    position, replacementDictionary);

                created.Add(blockRow.Id);
                blockRow.Layer = "123_Lschnitt_KSOpt_LS_Objekte";
                wrapper.Commit();
            }
        }
    }

    /// <summary>
    /// Draws the pipe between two shafts as two parallel polylines. The lower one runs from the
    /// previous shaft's right wall to the current shaft's left wall. Its ends are dropped by how
    /// far the pipe's start and end Z lie below each shaft's CenterDMP Z. The upper one is lifted
    /// by diameter × HeightFactor.
    /// </summary>
    private void drawPipe(Document doc, COM123CADWrapper ls,
        double station,
        Pipe lastPipe, Shaft lastShaft, double lastStation, Shaft shaft, LSPosition currentDmp, CreatedObjectsIdsList created)
    {
        LSPosition currentLeftSmp = ls.SectTerrain.GetPosition2dAtStation(ls.SectTerrain.GetStationAsLSStation(lastStation));
        double diameter = lastPipe.Diameter;
        // Example: a previous shaft diameter of 1.0 with ScaleFactor 1 moves x by +0.5; CenterDMP
        // Z 100, pipe start Z 99.2 and HeightFactor 10 move y down by 8.
        Point2d dmpEndPosition = new Point2d(currentLeftSmp.dX + lastShaft.Diameter / 2 * ls.Sect.ScaleFactor, currentLeftSmp.dY - (lastShaft.CenterDMP.Z - lastPipe.Start.Z) * ls.Sect.HeightFactor);
        Point2d dmpStartPosition = new Point2d(currentDmp.dX - shaft.Diameter / 2 * ls.Sect.ScaleFactor, currentDmp.dY - (shaft.CenterDMP.Z - lastPipe.End.Z) * ls.Sect.HeightFactor);

        using (TransactionWrapper wrapper = doc.StartTransaction())
        {
            Polyline pipeDmp = wrapper.CreateEntity<Polyline>(layerName: "123_Lschnitt_KSOpt_LS_Objekte");
            pipeDmp.AddPoints(dmpEndPosition, dmpStartPosition);

            Vector2d ortho = new Vector2d(0, diameter * ls.Sect.HeightFactor);
            Polyline pipeSmp = wrapper.CreateEntity<Polyline>(layerName: "123_Lschnitt_KSOpt_LS_Objekte");
            pipeSmp.AddPoints(dmpEndPosition.Add(ortho), dmpStartPosition.Add(ortho));

            // Both lines are adjusted at the current shaft's station passed in by the caller.
            created.AddRangeAdjusted(wrapper, station, pipeDmp, pipeSmp);

            wrapper.Commit();
        }
    }

    /// <summary>
    /// Draws the shaft as a closed rectangle centred on X, extending down from the given point.
    /// With diameter 1.0, ScaleFactor 2, depth 3 and HeightFactor 10, it spans x − 1 to x + 1 and
    /// is 30 units tall. It returns false only when the adjustment discards the whole shape; the
    /// caller then skips the shaft rows.
    /// </summary>
    private bool drawShaft(Document doc, COM123CADWrapper ls, Point2d dmpPointLS,
        double shaftDiameter, double shaftDepth, double station, CreatedObjectsIdsList created)
    {
        double xFactor = ls.Sect.ScaleFactor;
        double yFactor = ls.Sect.HeightFactor;
        double scaleDiameter = xFactor * shaftDiameter;
        double depthScale = yFactor * shaftDepth;

        Point2d pointPosition = dmpPointLS;
        using (TransactionWrapper wrapper = doc.StartTransaction())
        {
            Polyline pointShape = wrapper.CreateEntity<Polyline>(layerName: "123_Lschnitt_KSOpt_LS_Objekte");

            pointShape.Closed = true;
            pointShape.AddPoints(new[] { 
                new Point2d(pointPosition.X - scaleDiameter / 2, pointPosition.Y),
                new Point2d(pointPosition.X + scaleDiameter / 2, pointPosition.Y),
                new Point2d(pointPosition.X + scaleDiameter / 2, pointPosition.Y - depthScale),
                new Point2d(pointPosition.X - scaleDiameter / 2, pointPosition.Y - depthScale),
            });

            var adjustingResult = created.AddRangeAdjusted(wrapper, station, pointShape);
            wrapper.Commit();

            return adjustingResult != AdjustingResult.AllDiscarded;
        }
    }

}
