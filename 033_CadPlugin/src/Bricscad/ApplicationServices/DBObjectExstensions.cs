using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Bricscad.ApplicationServices
{
    public static class DBObjectExstensions
    {
        /// <summary>
        /// Unerases the obj (if erased) and sets the Erase flag to false.
        /// Upgrades the object to write if the object is not, in fact, erased.
        /// </summary>
        public static void Unerase(this DBObject obj)
        {
            if (obj.IsErased)
            {
                if (!obj.IsWriteEnabled) obj.UpgradeOpen();
                // Erase(false) is the unerase call; objects that are not erased are neither
                // upgraded nor changed.
                obj.Erase(false);
            }
        }
    }
}
