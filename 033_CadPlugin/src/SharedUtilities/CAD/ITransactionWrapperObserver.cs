/*
 * Callbacks for a TransactionWrapper observer: attach, detach, and each entity the wrapper
 * creates.
 */
using Teigha.DatabaseServices;
namespace SharedUtilities.CAD
{
    public interface ITransactionWrapperObserver
    {
        public void EntityCreated(TransactionWrapper tw, Entity e);
        public void Attached(TransactionWrapper tw);
        public void Detached(TransactionWrapper tw);
    }
}
