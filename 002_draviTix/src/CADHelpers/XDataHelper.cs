using _draviTix.Models.NAS.Models.Core;
using Teigha.DatabaseServices;

namespace _draviTix.CADHelpers
{
    public static class XDataHelper
    {
        /// <summary>
        /// Tags the entity with its source id under the "TALNORIO_NASId" key, but only when
        /// MyCommands.WriteLog is set.
        /// </summary>
        public static void SaveNASId<T>(this T entity, TransactionWrapper tw, NASItem item)
            where T : Entity
        {
            if (MyCommands.WriteLog)
            {
                entity.SaveExtensionDataString(tw, "TALNORIO_NASId", item.Id);
            }
        }
    }
}
