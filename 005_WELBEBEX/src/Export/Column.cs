using System.Collections.Generic;
using System.Linq;

namespace WELBEBEX.Export
{
    class Column
    {
        public List<string> Header { get; } = new List<string>();

        public List<IDataItem> Data { get; } = new List<IDataItem>();

        /// <summary>
        /// Throws if either Header or Data is empty, because Max has no element to compare.
        /// </summary>
        public int MinimumWidth() => 
            System.Math.Max(Header.Max(x => x.Length), Data.Max(x => x.Item.Length));
    }
}
