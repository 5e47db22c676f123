/*
 * Abstract base for objects that render one Vehicle as CAD entities. Subclasses supply the entity
 * ids, drawing within a transaction, deletion from a document and disposal. GetCopy builds clones
 * of those entities. getSettings fetches GlobalSettings from the plugin container on each call.
 */
using Drawings = Teigha.DatabaseServices;
using myPlugin = Autotrack.myPlugin;
using BricscadApp = Bricscad.ApplicationServices;
using Autotrack.Models.VehicleModels;

namespace Autotrack.Models.Drawing
{
    public abstract class Drawer : IDrawerDuplicate, IDisposable
    {
        public Vehicle Vehicle { get; }

        protected Drawer(Vehicle vehicle)
        {
            this.Vehicle = vehicle;
        }

        protected GlobalSettings getSettings() => myPlugin.DI.Get<GlobalSettings>();

        public abstract IEnumerable<Drawings.ObjectId> GetObjectIds();

        public abstract void Draw(TransactionWrapper tw);

        public abstract void Delete(BricscadApp.Document doc);

        /// <summary>
        /// !!return new instance - call .Dispose after usage
        /// </summary>
        public virtual IEnumerable<Drawings.Entity> GetCopy(TransactionWrapper tw)
        {
            // Each id is opened through the transaction and cloned. The opened entity is disposed
            // after cloning, while the clones are returned undisposed. A clone that is not an
            // Entity throws NotSupportedException, and clones made before it are not returned.
            var res = new List<Drawings.Entity>();
            var ids = this.GetObjectIds();
            foreach (var id in ids)
            {
                using (var readEntity = tw.GetObjectWrite<Drawings.Entity>(id))
                {
                    var newEntity = readEntity.Clone() as Drawings.Entity;
                    if (newEntity is null)
                        throw new NotSupportedException($"Unable to create clone entity for {readEntity}!");
                    res.Add(newEntity);
                }
            }
            return res;
        }

        public abstract void Dispose();
    }
}
