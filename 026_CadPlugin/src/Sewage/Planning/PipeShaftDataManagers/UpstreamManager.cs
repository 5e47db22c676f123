/*
 * A pipe-shaft manager in which the start point is the variable point, mirroring the downstream
 * manager. Setting the start point is how the variable point is set. Changing the end point clears
 * the start point, and MoveNextShaft throws until the start point is set again. MoveNextShaft
 * saves a snapshot, turns the start shaft into the new end shaft, and starts a cloned or fresh
 * start shaft. RecalculatePoint writes the start shaft's terrain height and the end shaft's
 * pipe-out height.
 */
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using System;

namespace CadPlugin.Sewage.Planning.PipeShaftDataManagers
{
    class UpstreamManager : PipeShaftDataManager
    {
        #region Functions

        /// <summary>
        /// Funkce posune uzly dál. StartPoint se stane EndPoint. StartPoint není definovaný.
        ///
        /// Uzel vpředu se stane uzlem dole.
        /// </summary>
        public override void MoveNextShaft()
        {
            bool prevDataExists = PreviousDataExists;
            if (!Data.StartPointSet)
                throw new NotSupportedException("Unable to move to the next pipe. Start point is not set!");

            // The snapshot is saved before the shafts are swapped.
            dataHistory.Add(__Data.Clone());

            // Přesun headerů
            __Data.EndShaftData = __Data.StartShaftData;
            // The new start shaft is a clone of the old start shaft, or a new ShaftData when none
            // existed.
            if (Data.StartShaft != null)
                __Data.StartShaftData = __Data.EndShaftData.Clone();
            else
                __Data.StartShaftData = new ShaftData();

            // Vymazání dat
            __Data.StartPointSet = false;
            // The new start shaft always has its minimum pipe-out delta turned on.
            __Data.StartShaftData.MinPipeOutDeltaUsed = true;

            __Data.MoveNextShaft();
        }

        /// <summary>
        /// Funkce nastaví variabilní bod v nodě vpředu
        /// </summary>
        public override void SetVariablePoint(Point3d position)
        {
            SetStartPoint(position);
        }

        public override void UpdateVariablePoint(Point3d point, double? terrainHeight = null)
        {
            SetStartPoint(point);
            Recalculate();
        }

        /// <summary>
        /// Moving the end point forces the start point to be set again.
        /// </summary>
        protected override void EndPointUpdated()
        {
            __Data.StartPointSet = false;
        }

        protected override void RecalculatePoint()
        {
            var terrainHeightCalculator = TerrainHeightCalculator;
            System.Diagnostics.Debug.Assert(terrainHeightCalculator != null, "Terrain calculator does not exist in upstream!");

            // Terrain is read at the start point, while the pipe-out height goes to the end shaft,
            // using EndPointOffset.Z minus its inner slope drop.
            Calculation.UpdatePosition(this, terrainHeightCalculator);
            double terrainHeight = terrainHeightCalculator.GetHeight(Calculation.StartPoint);
            if (Data.StartShaft != null)
            {
                UpdateStartShaft(terrainHeight, ShaftFields.Terrain);
            }

            if (Data.EndShaft != null)
            {
                double pipeOutH = 0;
                pipeOutH = Calculation.EndPointOffset.Z - Data.EndShaft.InnerSlopeDeltaH;
                UpdateEndShaft(pipeOutH, ShaftFields.PipeOut);
            }
        }
        #endregion
    }
}
