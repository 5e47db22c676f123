/*
 * Collects the ids of entities created while it is attached as an observer to a transaction
 * wrapper. On detach it drops any of those entities that are erased by then.
 */
using SharedUtilities.CAD;
using Teigha.DatabaseServices;

namespace SewageUtilities.Pipes.PipeCreate;

public class KDrawResult : TransactionWrapperObserverBase
{
    public List<ObjectId> CreatedObjects { get; } = new();

    protected override void EntityCreated(TransactionWrapper tw, Entity e)
    {
        CreatedObjects.Add(e.Id);
    }

    protected override void Detached(TransactionWrapper tw)
    {
        // Iterating over a copy lets entries be removed during the loop.
        foreach (var oid in CreatedObjects.ToList())
        {
            if (tw.GetObjectRead<Entity>(oid, true).IsErased)
                CreatedObjects.Remove(oid);
        }
    }
}
