using System.Collections.Generic;
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Persistence;
using MyUtilities.Geometry;

namespace CadPlugin.Sewage.Plannings
{
    /// <summary>
    /// Holds the pipe being planned with its shafts and the pipes already drawn; the Up/Downstream
    /// managers say which point follows the user and how the shafts move on.
    /// </summary>
    public abstract class PipeShaftDataManager
    {
        protected PipeShaftData __Data;
        protected List<PipeShaftData> dataHistory = new List<PipeShaftData>();

        public IPipeShaftData Data => __Data;
        public IEnumerable<IPipeShaftData> DataHistory => dataHistory;
        public bool PreviousDataExists => dataHistory.Count > 0;

        public PipeCalculation Calculation { get; set; }
        public TerrainCalculator TerrainHeightCalculator { get; set; }

        protected PipeShaftDataManager()
        {
            __Data = new PipeShaftData();
            DataPersistence.LoadLastPipe(__Data.PipeData);
            DataPersistence.LoadLastMinValues(__Data);
        }

        public abstract void MoveNextShaft();
        public abstract void SetVariablePoint(Point3d position);
        public abstract void UpdateVariablePoint(Point3d point, double? terrainHeight = null);
        protected abstract void RecalculatePoint();
        protected virtual void StartPointUpdated() { }
        protected virtual void EndPointUpdated() { }

        /// <summary>
        /// Creates the shaft with the last used values around the start point's terrain, or removes it.
        /// </summary>
        public void CreateStartShaft(bool create)
        {
            if (!create) { __Data.StartShaftData = null; return; }
            var start = __Data.StartPoint;
            var shaft = new ShaftData { Center = start.GetAs2d() };
            DataPersistence.LoadLastStartShaft(shaft);
            __Data.StartShaftData = shaft;
            if (__Data.StartPointSet) UpdateStartShaft(TerrainAt(start), ShaftFields.Terrain);
        }

        public void CreateEndShaft(bool create)
        {
            if (!create) { __Data.EndShaftData = null; return; }
            var shaft = new ShaftData { Center = __Data.EndPoint.GetAs2d() };
            DataPersistence.LoadLastEndShaft(shaft);
            __Data.EndShaftData = shaft;
            DataPersistence.LoadLastMinValues(__Data);
            if (__Data.EndPointSet) UpdateEndShaft(TerrainAt(__Data.EndPoint), ShaftFields.Terrain);
        }

        double TerrainAt(Point3d p) => TerrainHeightCalculator?.GetHeight(p) ?? p.Z;

        /// <summary>
        /// Places the start shaft (its terrain from the terrain source, or the point's own Z).
        /// </summary>
        public void SetStartPoint(Point3d p)
        {
            __Data.StartPoint = p;
            __Data.StartPointSet = true;
            if (__Data.StartShaftData != null) UpdateStartShaft(TerrainAt(p), ShaftFields.Terrain);
            StartPointUpdated();
        }

        public void SetEndPoint(Point3d p)
        {
            __Data.EndPoint = p;
            __Data.EndPointSet = true;
            if (__Data.EndShaftData != null) UpdateEndShaft(TerrainAt(p), ShaftFields.Terrain);
            EndPointUpdated();
        }

        /// <summary>
        /// Places the pipe between both set points by the calculation and takes over its points and slope.
        /// </summary>
        public void Recalculate()
        {
            if (!__Data.StartPointSet || !__Data.EndPointSet || Calculation == null || TerrainHeightCalculator == null)
                return;
            RecalculatePoint();
            __Data.StartPoint = Calculation.StartPoint;
            __Data.EndPoint = Calculation.EndPoint;
            __Data.PipeData.StartPoint = Calculation.StartPointOffset;
            __Data.PipeData.EndPoint = Calculation.EndPointOffset;
            __Data.PipeData.Slope = MyUtilities.Helpers.Calculations.GetSlope(Calculation.PipeVector);
        }

        public void UpdateStartShaft(double d, ShaftFields field) => __Data.StartShaftData?.Update(d, field);
        public void UpdateEndShaft(double d, ShaftFields field) => __Data.EndShaftData?.Update(d, field);

        public void UpdatePipe(double d, PipeFields field)
        {
            var pipe = __Data.PipeData;
            switch (field)
            {
                case PipeFields.Diameter: pipe.Diameter = d; break;
                case PipeFields.MinSlope: __Data.MinPipeSlope = d; break;
                case PipeFields.SegmentLength: pipe.SegmentLength = d; break;
                case PipeFields.StartEndSegmentLength: pipe.StartEndSegmentLength = d; break;
                case PipeFields.StepAngle: pipe.AngleStepDeg = d; break;
                case PipeFields.Slope: pipe.Slope = d; break;
                case PipeFields.MinDelta: if (__Data.EndShaftData != null) __Data.EndShaftData.MinPipeOutDelta = d; break;
            }
        }

        public void ToggleSegmentsCreation(bool used) => __Data.PipeData.SegmentsUsed = used;
        public void ToggleStepAngleUsed(bool used) => __Data.PipeData.AngleSteppingUsed = used;
    }

    /// <summary>
    /// Terrain height under a point.
    /// </summary>
    public abstract class TerrainCalculator
    {
        public abstract double GetHeight(Point3d point);
        public abstract double GetHeight(Point2d point);
    }

    /// <summary>
    /// Terrain as the plane through three vertices of a 3D face.
    /// </summary>
    public class Face3dHeight : TerrainCalculator
    {
        readonly Point3d origin;
        readonly Vector3d normal;

        public Face3dHeight(Point3d p1, Point3d p2, Point3d p3)
        {
            origin = p1;
            normal = p1.GetVectorTo(p2).CrossProduct(p1.GetVectorTo(p3));
        }

        public override double GetHeight(Point3d point) => GetHeight(point.GetAs2d());

        /// <summary>
        /// Solves n·(p - origin) = 0 for Z; a vertical face gives the origin's height.
        /// </summary>
        public override double GetHeight(Point2d point)
        {
            if (System.Math.Abs(normal.Z) < 1e-12) return origin.Z;
            return origin.Z - (normal.X * (point.X - origin.X) + normal.Y * (point.Y - origin.Y)) / normal.Z;
        }
    }
}
