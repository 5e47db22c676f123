using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Runtime;

namespace MyBlocks
{
    /// <summary>
    /// Менеджер блоков AutoCad
    /// </summary>
    public class SingleBlockBCAD
    {
        /// <summary>
        /// Имя блока
        /// </summary>
        public string BlockName;

        /// <summary>
        /// Полный путь к блоку(!)
        /// </summary>
        public string FullBlockPath;

        /// <summary>
        /// Список описаний атрибутов
        /// </summary>
        public List<AttributeDefinition> Attributes;

        /// <summary>
        /// Список объектов не атрибутов
        /// </summary>
        public List<Entity> NonAttributes;

        /// <summary>
        /// конструктор класса
        /// </summary>
        public SingleBlockBCAD(string name, string path)
        {
            BlockName = name;
            // Path and name are joined with no separator, so path must already end with a
            // directory separator, for example "C:\blocks\" plus "door.dwg".
            FullBlockPath = path + name;
            // Both lists start empty and nothing in this class fills them, so readers must handle
            // empty lists.
            Attributes = new List<AttributeDefinition>();
            NonAttributes = new List<Entity>();
        }
    }
}
