using System.Collections.Generic;


using Teigha;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.BoundaryRepresentation;
using Teigha.Runtime;

namespace MyBlocks
{
    /// <summary>
    /// Объект для обработки блоков
    /// </summary>
    public class BlockManagerBCAD : BlockManager
    {
        /// <summary>
        /// База
        /// </summary>
        public Database MyDatabase;

        /// <summary>
        /// Пара ИмяБлока-Данные блока
        /// </summary>
        private Dictionary<string, SingleBlockBCAD> BlockNameAndData;

        /// <summary>
        /// Список объектов для загрузки 
        /// Внимания!!! Этот список может меняться 
        /// </summary>
        public List<Entity> EntitiesForLoad = null;

        /// <summary>
        /// Конструктор
        /// </summary>
        public BlockManagerBCAD()
        {
            BlockNameAndData = new Dictionary<string, SingleBlockBCAD>();
        }

        /// <summary>
        /// Загрузить блок и запомнить информацию
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <param name="Layers"></param>
        /// <param name="attributesNames"></param>
        /// <returns></returns>
        public bool OpenBlock
        (
            string path,
            string name,
            ref List<string> Layers,
            ref List<string> attributesNames
        )
        {
            // The database is created without default objects because ReadDwgFile replaces its
            // contents with the file being read.
            using (Database localDb = new Database(false, true))
            {
            // The file is opened for read with sharing allowed, so a drawing open elsewhere can
            // still be read; an empty password is passed.
            localDb.ReadDwgFile(path + name, FileOpenMode.OpenForReadAndAllShare, false, "");

            SingleBlockBCAD Block = new SingleBlockBCAD(name, path);

            using (Transaction trans = localDb.TransactionManager.StartTransaction())
            {

                // Only model space is scanned; attribute definitions inside other block table
                // records are not collected.
                BlockTable bt = (BlockTable)trans.GetObject(localDb.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = 
                    (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                // The layer table is opened but Layers is never filled here.
                LayerTable layerTable = (LayerTable)trans.GetObject(localDb.LayerTableId, OpenMode.ForRead);

                // Смотрим какие атрибуты есть в блоке
                foreach (ObjectId id in btr)
                {
                    Entity entity = (Teigha.DatabaseServices.Entity)trans.GetObject(id, OpenMode.ForRead);

                    // Entities that are not attribute definitions are skipped; tags are appended
                    // to the caller's list, so repeated calls and duplicate tags both add entries.
                    AttributeDefinition ad = entity as AttributeDefinition;
                    if (ad != null)
                    {
                        // Если это объект атрибут
                        attributesNames.Add(ad.Tag);
                    }
                }
            }
            // A name already stored keeps its first entry, even if it was opened from a different
            // path.
            if (!BlockNameAndData.ContainsKey(name)) BlockNameAndData.Add(name, Block);
            // The file is read fully into memory before the input is closed, so the database no
            // longer depends on the file.
            localDb.CloseInput(true);
            return true;
            }
        }

        /// <summary>
        /// Очистить загруженные блоки 
        /// </summary>
        public void ClearBlocks()
        {
            BlockNameAndData.Clear();
        }

        /// <summary>
        /// Получение информации по одному блоку
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetSingleBlock(string name)
        {
            // The indexer throws KeyNotFoundException when the name was never opened or was
            // cleared.
            return BlockNameAndData[name];
        }
    }

    public interface BlockManager
    {
        bool OpenBlock
        (
            string path,
            string name,
            ref List<string> Layers,
            ref List<string> attributesNames
        );

        void ClearBlocks();
        object GetSingleBlock(string name);
    }
}
