using System.Collections.Generic;
using System.Linq;
using Inventory.CAD.Geometry;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;
using InventoryPipe = Inventory.CAD.GeometryAssignment.Data.Pipe;

namespace CadPlugin.Inventories.GeometryAssignment.Data
{
    /// <summary>
    /// Links an inventory pipe to the drawn line or polyline that gives its geometry.
    /// </summary>
    public class PipeAdapter : IAdapter
    {
        public InventoryPipe Pipe { get; }

        public ObjectId AssociatedCadEntity { get; private set; }

        public PipeAdapter(InventoryPipe pipe)
        {
            Pipe = pipe;
        }

        public string Name => Pipe.Name;

        public IEnumerable<ObjectId> GetAssociatedObjectIds()
        {
            if (!AssociatedCadEntity.IsNull) yield return AssociatedCadEntity;
        }

        public bool IsCadObjectAssigned => !AssociatedCadEntity.IsNull;
        public bool IsGeometryAssigned => Pipe.IsGeometryAssigned;
        public bool IsybauGeometryExists => Pipe.GeometryExists;

        /// <summary>
        /// The points become the pipe's points (first and last are the pipe ends).
        /// </summary>
        public void AssignGeometry(List<Point3d> points, ObjectId entity)
        {
            AssociatedCadEntity = entity;
            if (points.Count > 1) Pipe.SetPoints(points.Select(x => new Point(x, PointType.RAP)).ToList());
        }
    }

    /// <summary>
    /// Links an inventory shaft to the drawn block reference or circle at its centre.
    /// </summary>
    public class ShaftAdapter : IAdapter
    {
        public Inventory.CAD.GeometryAssignment.Data.Shaft Shaft { get; }

        public ObjectId AssociatedCadEntity { get; private set; }

        public ShaftAdapter(Inventory.CAD.GeometryAssignment.Data.Shaft shaft)
        {
            Shaft = shaft;
        }

        public string Name => Shaft.Name;

        public IEnumerable<ObjectId> GetAssociatedObjectIds()
        {
            if (!AssociatedCadEntity.IsNull) yield return AssociatedCadEntity;
        }

        public bool IsCadObjectAssigned => !AssociatedCadEntity.IsNull;
        public bool IsGeometryAssigned => Shaft.IsGeometryAssigned;
        public bool IsybauGeometryExists => Shaft.GeometryExists;

        /// <summary>
        /// Centre of the shaft bottom (SMP).
        /// </summary>
        public Point3d CenterBottom
        {
            get => Shaft.CenterSMP?.GetAsMyPoint3d() ?? new Point3d();
            set => Shaft.CenterSMP = new Point(value, PointType.SMP);
        }

        public void AssignCadEntity(ObjectId entity, Point3d center)
        {
            AssociatedCadEntity = entity;
            CenterBottom = center;
        }
    }
}
