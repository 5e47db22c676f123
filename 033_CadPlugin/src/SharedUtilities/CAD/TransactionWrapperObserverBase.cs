/*
 * Turns ITransactionWrapperObserver into three protected virtual hooks with empty bodies, so a
 * subclass overrides only the notifications it needs. The interface members are implemented
 * explicitly and each one forwards to the hook of the same name, which keeps them off the class's
 * public surface.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SharedUtilities.CAD
{
    public abstract class TransactionWrapperObserverBase: ITransactionWrapperObserver
    {
        protected virtual void EntityCreated(TransactionWrapper tw, Entity e) { }
        protected virtual void Attached(TransactionWrapper tw) { }
        protected virtual void Detached(TransactionWrapper tw) { }

        #region ITransactionWrapperObserver Interface implementation

        void ITransactionWrapperObserver.EntityCreated(TransactionWrapper tw, Entity e)
        {
            this.EntityCreated(tw, e);
        }

        void ITransactionWrapperObserver.Attached(TransactionWrapper tw)
        {
            this.Attached(tw);
        }

        void ITransactionWrapperObserver.Detached(TransactionWrapper tw)
        {
            this.Detached(tw);
        }

        #endregion
    }
}
