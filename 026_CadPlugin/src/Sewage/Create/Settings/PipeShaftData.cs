/*
 * Holds the values for planning one sewer pipe between two shafts. ShaftData keeps a shaft's
 * heights, and its Update shifts the dependent heights along with the one that changed. PipeData
 * keeps the pipe's end points, diameter, slope and segment settings. PipeShaftData ties a pipe to
 * an optional start and end shaft: setting a point moves that shaft's center, and the start point
 * is read at the start shaft's pipe-out height. Save and Restore bring back a shaft that was
 * removed, Clone copies the shafts and the pipe, and MoveNextShaft carries the shared point over
 * to the next pipe.
 */
using MyUtilities.Geometry;
using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Create.Settings
{
    public enum WaterDirection { Downstream, Upstream }

    /// <summary>
    /// Shaft values the view edits; deltas are in metres here (the view converts cm/mm/%).
    /// </summary>
    public enum ShaftFields { Diameter, InnerSlope, Cover, CoverTerrainDelta, Terrain, TerrainPipeOutDelta, PipeOut, PipeOutBottomDelta, Bottom }

    /// <summary>
    /// The manager's UpdatePipe writes MinSlope to the pipe-shaft MinPipeSlope and MinDelta to the
    /// end shaft's MinPipeOutDelta; the other numeric fields go to PipeData.
    /// </summary>
    public enum PipeFields { Diameter, MinSlope, SegmentLength, StartEndSegmentLength, SegmentsUsed, StepAngle, StepAngleUsed, Slope, MinDelta }

    public interface IShaftData
    {
        Point2d Center { get; }
        double Diameter { get; }
        double Radius { get; }
        double InnerSlope { get; }
        /// <summary>Drop of the inner channel across the shaft: inner slope times diameter.</summary>
        double InnerSlopeDeltaH { get; }
        double CoverHeight { get; }
        double TerrainHeight { get; }
        double PipeOutHeight { get; }
        double BottomHeight { get; }
        double MinPipeOutDelta { get; set; }
        bool MinPipeOutDeltaUsed { get; set; }
        Point3d CenterPipeOutPoint { get; }
        Point3d CenterPipeInPoint { get; }
    }

    public class ShaftData : IShaftData
    {
        public Point2d Center { get; set; }
        public double Diameter { get; set; }
        public double Radius => Diameter / 2;
        public double InnerSlope { get; set; }
        /// <summary>
        /// For example, an inner slope of 0.02 across a 1.0 m shaft gives a drop of 0.02.
        /// </summary>
        public double InnerSlopeDeltaH => InnerSlope * Diameter;
        public double CoverHeight { get; set; }
        public double TerrainHeight { get; set; }
        public double PipeOutHeight { get; set; }
        public double BottomHeight { get; set; }
        public double MinPipeOutDelta { get; set; }
        public bool MinPipeOutDeltaUsed { get; set; }
        public Point3d CenterPipeOutPoint => Center.GetWithHeight(PipeOutHeight);
        /// <summary>
        /// The pipe enters above where it leaves, by the inner drop: with pipe out at 100.00 and a
        /// drop of 0.02, the pipe-in point is at 100.02.
        /// </summary>
        public Point3d CenterPipeInPoint => Center.GetWithHeight(PipeOutHeight + InnerSlopeDeltaH);

        /// <summary>
        /// PipeShaftData.Clone uses this, so edits to the copy's properties leave the original
        /// shaft as it was.
        /// </summary>
        public ShaftData Clone() => (ShaftData)MemberwiseClone();

        /// <summary>
        /// Sets one value. Cover, pipe out and bottom keep their distance to what they hang on:
        /// a new terrain moves all three (the pipe out to terrain - min delta when that is used),
        /// a new pipe out moves the bottom.
        /// </summary>
        public void Update(double d, ShaftFields field)
        {
            switch (field)
            {
                case ShaftFields.Diameter: Diameter = d; break;
                case ShaftFields.InnerSlope: InnerSlope = d; break;
                case ShaftFields.Cover: CoverHeight = d; break;
                // A negative d puts the cover below the terrain: terrain 120.0 and d = -0.1 give a
                // cover of 119.9.
                case ShaftFields.CoverTerrainDelta: CoverHeight = TerrainHeight + d; break;
                case ShaftFields.Terrain:
                    // The shift is taken before the terrain is overwritten. Example: terrain 120,
                    // cover 120, pipe out 118, bottom 117.8. With a min delta of 2.5 in use, a
                    // terrain of 121 gives cover 121, pipe out 118.5 and bottom 118.3. Without it,
                    // pipe out becomes 119 and bottom 118.8.
                    var delta = d - TerrainHeight;
                    TerrainHeight = d;
                    CoverHeight += delta;
                    // Routing through the PipeOut case makes the bottom follow as well.
                    Update(MinPipeOutDeltaUsed ? d - MinPipeOutDelta : PipeOutHeight + delta, ShaftFields.PipeOut);
                    break;
                case ShaftFields.TerrainPipeOutDelta: Update(TerrainHeight - d, ShaftFields.PipeOut); break;
                case ShaftFields.PipeOut:
                    // The bottom's shift is read before PipeOutHeight changes; swapping the two
                    // lines would make the shift zero.
                    BottomHeight += d - PipeOutHeight;
                    PipeOutHeight = d;
                    break;
                case ShaftFields.PipeOutBottomDelta: BottomHeight = PipeOutHeight - d; break;
                case ShaftFields.Bottom: BottomHeight = d; break;
            }
        }
    }

    public interface IPipeData
    {
        Point3d StartPoint { get; }
        Point3d EndPoint { get; }
        Vector3d Direction { get; }
        double Diameter { get; }
        double Slope { get; }
        double SegmentLength { get; }
        double StartEndSegmentLength { get; }
        bool SegmentsUsed { get; }
        int SegmentCount { get; }
        bool AngleSteppingUsed { get; }
        double AngleStepDeg { get; }
    }

    public class PipeData : IPipeData
    {
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        /// <summary>
        /// The length of this vector is the pipe length that SegmentCount divides into segments.
        /// </summary>
        public Vector3d Direction => StartPoint.GetVectorTo(EndPoint);
        public double Diameter { get; set; }
        public double Slope { get; set; }
        public double SegmentLength { get; set; }
        public double StartEndSegmentLength { get; set; }
        public bool SegmentsUsed { get; set; }
        /// <summary>Middle segments between the start and end pieces (0 without segments).</summary>
        public int SegmentCount => SegmentsUsed ? SegmentedDecorater.GetNumberOfSegments(Direction.Length, SegmentLength, StartEndSegmentLength) : 0;
        public bool AngleSteppingUsed { get; set; }
        public double AngleStepDeg { get; set; }

        public PipeData Clone() => (PipeData)MemberwiseClone();
    }

    public interface IPipeShaftData
    {
        /// <summary>Shaft center (or pipe end without shaft); with a start shaft at its pipe out height.</summary>
        Point3d StartPoint { get; }
        Point3d EndPoint { get; }
        bool StartPointSet { get; set; }
        bool EndPointSet { get; set; }
        IShaftData StartShaft { get; }
        IShaftData EndShaft { get; }
        IPipeData Pipe { get; }
        double MinPipeSlope { get; }
        bool ApplyMinPipeSlope { get; set; }
        /// <summary>
        /// Both of these are false when the shaft does not exist.
        /// </summary>
        bool ApplyStartShaftPipeOutDelta { get; }
        bool ApplyEndShaftPipeOutDelta { get; }
        void SaveCurrentStartShaft();
        void RestoreStartShaft();
        void SaveCurrentEndShaft();
        void RestoreEndShaft();
    }

    /// <summary>
    /// One pipe with its two shafts; a null shaft is not created.
    /// </summary>
    public class PipeShaftData : IPipeShaftData
    {
        /// <summary>
        /// These are the raw points as set; while a start shaft exists, StartPoint reads the shaft
        /// instead of startPoint.
        /// </summary>
        Point3d startPoint, endPoint;
        /// <summary>
        /// These are references kept by Save and used by Restore to bring back a shaft after it was
        /// set to null.
        /// </summary>
        ShaftData savedStartShaft, savedEndShaft;

        public ShaftData StartShaftData { get; set; }
        public ShaftData EndShaftData { get; set; }
        public PipeData PipeData { get; set; } = new PipeData();

        public Point3d StartPoint
        {
            // With a start shaft, the Z of the stored point is replaced by the shaft's pipe-out
            // height; EndPoint has no such substitution.
            get => StartShaftData != null ? StartShaftData.CenterPipeOutPoint : startPoint;
            // The shaft only takes the plan position; the point's Z stays in startPoint.
            set { startPoint = value; if (StartShaftData != null) StartShaftData.Center = value.GetAs2d(); }
        }
        public Point3d EndPoint
        {
            get => endPoint;
            set { endPoint = value; if (EndShaftData != null) EndShaftData.Center = value.GetAs2d(); }
        }
        public bool StartPointSet { get; set; }
        public bool EndPointSet { get; set; }
        public IShaftData StartShaft => StartShaftData;
        public IShaftData EndShaft => EndShaftData;
        public IPipeData Pipe => PipeData;
        public double MinPipeSlope { get; set; }
        public bool ApplyMinPipeSlope { get; set; }
        public bool ApplyStartShaftPipeOutDelta => StartShaftData != null && StartShaftData.MinPipeOutDeltaUsed;
        public bool ApplyEndShaftPipeOutDelta => EndShaftData != null && EndShaftData.MinPipeOutDeltaUsed;

        /// <summary>
        /// This keeps a reference, not a copy, so later edits of the current shaft also show in the
        /// saved one.
        /// </summary>
        public void SaveCurrentStartShaft() => savedStartShaft = StartShaftData;
        public void SaveCurrentEndShaft() => savedEndShaft = EndShaftData;
        public void RestoreStartShaft()
        {
            // Restore only acts when no shaft is present and one was saved, so a live shaft is
            // never replaced. The shaft is recentered because the point may have moved while it
            // was absent.
            if (StartShaftData != null || savedStartShaft == null) return;
            StartShaftData = savedStartShaft;
            StartShaftData.Center = startPoint.GetAs2d();
        }
        public void RestoreEndShaft()
        {
            if (EndShaftData != null || savedEndShaft == null) return;
            EndShaftData = savedEndShaft;
            EndShaftData.Center = endPoint.GetAs2d();
        }

        public PipeShaftData Clone()
        {
            // MemberwiseClone also copies the saved-shaft references, which stay shared. The live
            // shafts and the pipe are cloned anew so that edits to the copy do not reach the
            // original.
            var c = (PipeShaftData)MemberwiseClone();
            c.StartShaftData = StartShaftData?.Clone();
            c.EndShaftData = EndShaftData?.Clone();
            c.PipeData = PipeData.Clone();
            return c;
        }

        /// <summary>
        /// After the managers moved the shafts on: the point left unset is the new variable one,
        /// the other takes the old shared point (downstream the old end, upstream the old start)
        /// at the height where the pipe met it.
        /// </summary>
        public void MoveNextShaft()
        {
            // For example, if the pipe ended at (10, 5) with its end point at Z 98.7, an unset end
            // makes the start (10, 5, 98.7). With a start shaft, StartPoint then reads the shaft's
            // pipe-out height instead of that Z.
            if (!EndPointSet)
                StartPoint = new Point3d(endPoint.X, endPoint.Y, PipeData.EndPoint.Z);
            else if (!StartPointSet)
                EndPoint = new Point3d(startPoint.X, startPoint.Y, PipeData.StartPoint.Z);
            // Without this clearing, a Restore on the next pipe could bring back the previous
            // pipe's shaft.
            savedStartShaft = savedEndShaft = null;
        }
    }
}
