/*
 * Holds a profile as one base entity plus a list of inner entities, so the group can be
 * deep-copied, transformed by one matrix and released together. Dispose handles each entity by
 * where it lives: entities with an ObjectId are erased from their database, and others are
 * disposed.
 */
using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
    public class ComplexSolidProfile : IDisposable
    {
        public ComplexSolidProfile(Entity baseProfil)
        {
            BaseProfileEntity = baseProfil;
        }

        public Entity BaseProfileEntity { get; set; }
        public List<Entity> InnerEntities { get; } = new List<Entity>();
        public ComplexSolidProfile Clone()
        {
            // Entity.Clone gives copies that are not in any database, so a cloned profile is later
            // disposed rather than erased.
            var copy = new ComplexSolidProfile((Entity)BaseProfileEntity.Clone());
            copy.InnerEntities.AddRange(InnerEntities.Select(x => (Entity)x.Clone()));
            return copy;
        }

        public Entity CloneBaseEntity()
        {
            return (Entity)BaseProfileEntity.Clone();
        }

        public IEnumerable<Entity> CloneInnerEntities()
        {
            var List = InnerEntities.Select(x => (Entity)x.Clone()).ToList();
            return List;
        }

        public void TransformAll(Teigha.Geometry.Matrix3d transformation)
        {
            BaseProfileEntity.TransformBy(transformation);
            foreach (var ent in InnerEntities)
                ent.TransformBy(transformation);
        }

        public void Dispose()
        {
            if (BaseProfileEntity != null)
            {
                // Erase needs the entity open for write, so Dispose has to run while its
                // transaction is still active.
                if (BaseProfileEntity.ObjectId != ObjectId.Null)
                {
                    BaseProfileEntity.Erase();
                }
                else
                    BaseProfileEntity.Dispose();
            }

            foreach (var ent in InnerEntities)
            {
                if (ent.ObjectId != ObjectId.Null)
                {
                    ent.Erase();
                }
                else
                    ent.Dispose();
            }

        }
    }
}
