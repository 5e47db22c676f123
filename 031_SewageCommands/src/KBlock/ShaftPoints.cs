/*
 * Points and flags for one shaft. Nullable points are optional, and each CreateBlock flag decides
 * whether DrawBlocks inserts a block at that point. PipeIns holds the inflows in polyline order,
 * and each inflow carries its own point, flag and diameter in metres.
 */
using System.Collections.Generic;
using Teigha.Geometry;

namespace SewageCommands.KBlock
{
    public class ShaftPoints
    {
        public Point3d SMP { get; set; }
        public Point3d? SMP2 { get; set; }
        public Point3d? RAPout { get; set; }
        public Point3d? DMP { get; set; }
        public bool CreateBlock_SMP { get; set; } = false;
        public bool CreateBlock_SMP2 { get; set; } = false;
        public bool CreateBlock_RAPout { get; set; } = false;
        public bool CreateBlock_DMP { get; set; } = false;
        public double? RAPOutDiameter { get; set; }
        public double? ShaftDiameter { get; set; }
        /// <summary>
        /// DrawBlocks and UpdateSMPShaftBlockValues use only the first three entries.
        /// </summary>
        public List<ShaftPipeIn> PipeIns { get; } = new List<ShaftPipeIn>();
    }


    public class ShaftPipeIn
    {
        public Point3d? Point { get; set; }
        public bool CreateBlock { get; set; }
        public double? Diameter { get; set; }
    }
}
