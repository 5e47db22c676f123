/*
 * Decides, for each edited field of a start shaft, end shaft or pipe, whether the pipe must be
 * recalculated and whether the end point must be cancelled, and returns both answers as an
 * ActionsRequired value. Each of the three static methods starts both flags at false, and a switch
 * over the field then sets them, so a field not listed yields no action. Several cases read the
 * current state in IPipeShaftData, such as whether pipe segments or angle stepping are in use.
 */
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Create
{
    /// <summary>
    /// A plain pair of flags returned by every DataViewStateManager method; a default instance has
    /// both flags false.
    /// </summary>
    internal struct ActionsRequired
    {
        public bool Recalculate { get; set; }
        public bool CancelEndPoint { get; set; }
    }
    class DataViewStateManager
    {
        /// <summary>
        /// A diameter change always asks for both actions, and the Terrain, TerrainPipeOutDelta and
        /// PipeOut edits always recalculate but cancel the end point only under a condition; the
        /// other listed fields ask for nothing.
        /// </summary>
        public static ActionsRequired StartShaftValueChanged(ShaftFields field, IPipeShaftData data)
        {
            var recalculate = false;
            var cancelEndPoint = false;
            switch (field)
            {
                case ShaftFields.Diameter:
                    recalculate = true;
                    cancelEndPoint = true;
                    break;
                case ShaftFields.InnerSlope:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Cover:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.CoverTerrainDelta:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Terrain:
                    recalculate = true;
                    // Cancels only when pipe segments are used and an end shaft exists that has
                    // MinPipeOutDeltaUsed set. The && operators short-circuit, so the cast is
                    // never applied to null, but an end shaft that is not a ShaftData makes the
                    // cast throw InvalidCastException. Example: with segments used and the end
                    // shaft's flag on, the result is Recalculate true and CancelEndPoint true;
                    // with segments off it is true and false.
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.TerrainPipeOutDelta:
                    recalculate = true;
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.PipeOut:
                    recalculate = true;
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.PipeOutBottomDelta:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Bottom:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                default:
                    break;
            }
            return new ActionsRequired { Recalculate = recalculate, CancelEndPoint = cancelEndPoint };
        }
        /// <summary>
        /// Maps each field exactly as StartShaftValueChanged does, including the test on the end
        /// shaft's MinPipeOutDeltaUsed flag.
        /// </summary>
        public static ActionsRequired EndShaftValueChanged(ShaftFields field, IPipeShaftData data)
        {
            var recalculate = false;
            var cancelEndPoint = false;
            switch (field)
            {
                case ShaftFields.Diameter:
                    recalculate = true;
                    cancelEndPoint = true;
                    break;
                case ShaftFields.InnerSlope:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Cover:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.CoverTerrainDelta:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Terrain:
                    recalculate = true;
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.TerrainPipeOutDelta:
                    recalculate = true;
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.PipeOut:
                    recalculate = true;
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    break;
                case ShaftFields.PipeOutBottomDelta:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case ShaftFields.Bottom:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                default:
                    break;
            }
            return new ActionsRequired { Recalculate = recalculate, CancelEndPoint = cancelEndPoint };
        }
        /// <summary>
        /// There is no default branch, so any field not listed leaves both flags false.
        /// </summary>
        public static ActionsRequired PipeValueChanged(PipeFields field, IPipeShaftData data)
        {
            var recalculate = false;
            var cancelEndPoint = false;
            switch (field)
            {
                case PipeFields.Diameter:
                    recalculate = false;
                    cancelEndPoint = false;
                    break;
                case PipeFields.MinSlope:
                    recalculate = true;
                    // A new minimum slope always triggers recalculation, but it cancels the end
                    // point only when segments are used and ApplyMinPipeSlope is on.
                    cancelEndPoint = data.Pipe.SegmentsUsed && data.ApplyMinPipeSlope;
                    break;
                case PipeFields.SegmentLength:
                    // Segment-related edits matter only while segments are in use, so both flags
                    // copy the SegmentsUsed value currently held in data; when that value is
                    // false, the edit yields no action.
                    recalculate = data.Pipe.SegmentsUsed;
                    cancelEndPoint = data.Pipe.SegmentsUsed;
                    break;
                case PipeFields.StartEndSegmentLength:
                    recalculate = data.Pipe.SegmentsUsed;
                    cancelEndPoint = data.Pipe.SegmentsUsed;
                    break;
                case PipeFields.SegmentsUsed:
                    recalculate = data.Pipe.SegmentsUsed;
                    cancelEndPoint = data.Pipe.SegmentsUsed;
                    break;
                case PipeFields.StepAngle:
                    // Angle-step edits work the same way but follow AngleSteppingUsed instead of
                    // SegmentsUsed.
                    recalculate = data.Pipe.AngleSteppingUsed;
                    cancelEndPoint = data.Pipe.AngleSteppingUsed;
                    break;
                case PipeFields.StepAngleUsed:
                    recalculate = data.Pipe.AngleSteppingUsed;
                    cancelEndPoint = data.Pipe.AngleSteppingUsed;
                    break;
                case PipeFields.Slope:
                    recalculate = data.Pipe.SegmentsUsed;
                    cancelEndPoint = data.Pipe.SegmentsUsed;
                    break;
                case PipeFields.MinDelta:
                    // Recalculates only if an end shaft exists and uses its minimum pipe-out
                    // delta; CancelEndPoint then mirrors that result.
                    recalculate = data.EndShaft != null && ((ShaftData)data.EndShaft).MinPipeOutDeltaUsed;
                    cancelEndPoint = recalculate;
                    break;
            }
            return new ActionsRequired { Recalculate = recalculate, CancelEndPoint = cancelEndPoint };
        }
    }
}
