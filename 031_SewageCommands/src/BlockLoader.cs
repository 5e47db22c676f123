/*
 * Ensures a named block definition exists in a drawing database. When it is missing, the
 * definition is imported from a same-named DWG file in a fixed folder. A missing file gives false
 * instead of an exception.
 */
using Bricscad.EditorInput;
using System.IO;
using System.Linq;
using Teigha.DatabaseServices;
namespace SewageCommands
{
    internal class BlockLoader
    {
        /// <summary>
        /// loads blockname (dwg file name without extension) from blocks folder to db database
        /// </summary>
        /// <returns>false if the block file is not found, otherwise true</returns>
        public static bool LoadBlockFromFile(Database db, string blockName)
        {
            try
            {
                // The folder ends in a backslash, so the file path is built by plain concatenation
                // below.
                string blocksFolder = @"C:\Program Files\Common Files\TALNORIO Blöcke\";
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    // An existing definition is left untouched, and the method returns true
                    // without reading any file.
                    if (!bt.Has(blockName))
                    {
                        using (Database tempDb = new Database(false, true))
                        {
                            string path = blocksFolder + blockName + ".dwg";
                            if (!File.Exists(path))
                            {
                                MyLog.MyTraceSource.Error($"Block: {blockName} is not found on: <{blocksFolder}>");
                                // Thrown so the catch below returns false; leaving the transaction
                                // uncommitted discards it.
                                throw new FileNotFoundException(path);
                            }
                            tempDb.ReadDwgFile(path, FileOpenMode.OpenForReadAndAllShare, false, "");
                            // Copies the side database's model space into db as a block definition
                            // named blockName.
                            ObjectId id = db.Insert(blockName, tempDb, false);
                        }
                    }
                    tr.Commit();
                }
            }
            catch (FileNotFoundException)//ignore loading block
            {
                return false;//ignore loading block
            }
            return true;
        }
    }
}
