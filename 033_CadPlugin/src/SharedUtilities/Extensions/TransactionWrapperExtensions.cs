/*
 * Erases entities through a TransactionWrapper by opening each one for write. Ids that are null or
 * already erased are skipped and never opened.
 */
using Teigha.DatabaseServices;

namespace SharedUtilities.Extensions
{
    public static class TransactionWrapperExtensions
    {
        public static void Erase(this TransactionWrapper tw, params ObjectId[] ids)
        {
            foreach (var id in ids)
            {
                if (!id.IsNull && !id.IsErased)
                    tw.GetObjectWrite<Entity>(id).Erase();
            }
        }
    }
}
