/*
 * Draws a fixed set of entities during a jig. Each redraw moves the entities by the step since the
 * last sample, so they follow the cursor.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CadPlugin.Common.CAD
{
    public class DefaultDrawJig: DrawJigBase
    {
        private IEnumerable<Entity> entities;

        public DefaultDrawJig(Point3d startPosition, IEnumerable<Entity> entities) : base(startPosition)
        {
            this.entities = entities;
        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw)
        {
            foreach (Entity entity in entities)
            {
                // TransformBy changes the entity itself. Offsets therefore add up across redraws,
                // which is why only the step since the last sample is applied.
                entity.TransformBy(transformFromLastPoint);
                draw.Draw(entity);
            }
        }
    }

}
