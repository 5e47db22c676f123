using SewageUtilities.Pipes.PipeCreate;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.Linetypes
{
    /// <summary>
    /// Names of the pipe linetypes of the inventory drawing; the dashed ones are defined by
    /// KDrawLinetypeManager.
    /// </summary>
    internal static class LinetypeManager
    {
        public static readonly string Continuous = "CONTINUOUS";
        public static readonly string Dashed_21 = KDrawLinetypeManager.Dashed_21;
        public static readonly string Dashed_31p1 = KDrawLinetypeManager.Dashed_31p1;

        public static void LoadLinetypes(Transaction tr, Database db)
        {
            KDrawLinetypeManager.LoadLinetypes(tr, (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead));
        }
    }
}
