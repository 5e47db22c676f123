using System.Collections.Generic;
using System.Linq;

namespace WELBEBEX.Export
{
    class Column
    {
        public List<string> Header { get; } = new List<string>();

        public List<IDataItem> Data { get; } = new List<IDataItem>();

        /// <summary>
        /// Throws if Header is empty, because Max has no element to compare.
        /// </summary>
        public int MinimumWidth() => 
            System.Math.Max(Header.Max(x => x.Length), Data.Select(x => x.Item.Length).DefaultIfEmpty(0).Max());
    }
}
