/*
 * A pipe-shaft manager in which the end point is the variable point. SetVariablePoint and
 * UpdateVariablePoint move the end point, and UpdateVariablePoint also recalculates. Changing the
 * start point clears the end point, and MoveNextShaft then refuses to advance until the end point
 * is set again. RecalculatePoint updates the position through Calculation and then writes the end
 * shaft's terrain height and pipe-out height. MoveNextShaft saves a snapshot, turns the end shaft
 * into the new start shaft, and carries each shaft's minimum pipe-out delta settings across the
 * move.
 */
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using System;

namespace CadPlugin.Sewage.Planning.PipeShaftDataManagers
{
    class DownstreamManager : PipeShaftDataManager
    {
        #region Functions

        /// <summary>
        /// Funkce posune uzly dál. EndPoint se stane StartPoint. EndPoint není definovaný.
        ///
        /// Uzel dolu se stane uzlem vzadu.
        /// </summary>
        public override void MoveNextShaft()
        {
            bool prevDataExists = PreviousDataExists;
            if (!Data.EndPointSet)
                throw new NotSupportedException("Unable to move to the next pipe. End point is not set!");

            // The snapshot is taken before any field changes, so the history holds the pipe as it
            // stood.
            dataHistory.Add(__Data.Clone());

            bool sPipeOutDeltaSet = false;
            bool ePipeOutDeltaSet = false;
            double sPipeOutDelta = 0;
            double ePipeOutDelta = 0;
            // The delta settings are read before the shaft data are reassigned below and are
            // written back afterwards.
            if (Data.StartShaft != null)
            {
                sPipeOutDeltaSet = Data.StartShaft.MinPipeOutDeltaUsed;
                sPipeOutDelta = Data.StartShaft.MinPipeOutDelta;
            }

            if (Data.EndShaft != null)
            {
                ePipeOutDeltaSet = Data.EndShaft.MinPipeOutDeltaUsed;
                ePipeOutDelta = Data.EndShaft.MinPipeOutDelta;
            }

            // Přesun headerů
            __Data.StartShaftData = __Data.EndShaftData;
            // The new end shaft is a clone of the old end shaft, or a fresh ShaftData when there
            // was no end shaft.
            if(Data.EndShaft != null)
                __Data.EndShaftData = __Data.EndShaftData.Clone();
            else
                __Data.EndShaftData = new ShaftData();

            // Vymazání dat
            Data.EndPointSet = false;

            // nastaveni pipe out delty
            if (Data.StartShaft != null)
            {
                __Data.StartShaftData.MinPipeOutDeltaUsed = sPipeOutDeltaSet;
                __Data.StartShaftData.MinPipeOutDelta = sPipeOutDelta;
                // With the minimum delta in use, the pipe-out height is terrain height minus that
                // delta; for example, 250.0 − 1.5 = 248.5. Otherwise it is the pipe's end Z minus
                // the shaft's inner slope drop.
                if (sPipeOutDeltaSet)
                    __Data.StartShaftData.PipeOutHeight = Data.StartShaft.TerrainHeight - sPipeOutDelta;
                else
                    __Data.StartShaftData.PipeOutHeight = Data.Pipe.EndPoint.Z - Data.StartShaft.InnerSlopeDeltaH;
            }

            if (Data.EndShaft != null)
            {
                __Data.EndShaftData.MinPipeOutDeltaUsed = ePipeOutDeltaSet;
                __Data.EndShaftData.MinPipeOutDelta = ePipeOutDelta;
            }

            __Data.MoveNextShaft();
        }

        /// <summary>
        /// Funkce nastaví variabilní bod v uzlu vzadu a přepočítá pozice
        /// </summary>
        public override void UpdateVariablePoint(Point3d point, double? terrainHeight = null)
        {
            // The terrainHeight argument is not used. The height comes from the terrain calculator
            // during Recalculate.
            SetEndPoint(point);
            Recalculate();
        }

        protected override void StartPointUpdated()
        {
            // Moving the start point invalidates the end point, so it must be set again before
            // MoveNextShaft can run.
            Data.EndPointSet = false;
        }

        protected override void RecalculatePoint()
        {
            var terrainHeightCalculator = TerrainHeightCalculator;
            System.Diagnostics.Debug.Assert(terrainHeightCalculator != null, "Terrain calculator does not exist in downstream!");

            // The position must be updated first, because the terrain lookup and the pipe-out
            // height read Calculation.EndPoint and EndPointOffset.
            Calculation.UpdatePosition(this, terrainHeightCalculator);
            double terrainHeight = terrainHeightCalculator.GetHeight(Calculation.EndPoint);
            if (Data.EndShaft != null)
            {
                UpdateEndShaft(terrainHeight, ShaftFields.Terrain);
                double pipeOutH = 0;
                pipeOutH = Calculation.EndPointOffset.Z - Data.EndShaft.InnerSlopeDeltaH;                            
                UpdateEndShaft(pipeOutH, ShaftFields.PipeOut);
            }
        }

        public override void SetVariablePoint(Point3d position)
        {
            SetEndPoint(position);
        }
 
        #endregion
    }
}
