/*
 * Holds one stored row as an object array, read by cell index.
 */
namespace BlockExportLib
{
    internal struct Block
    {
        public Object[] Cells { set; get; }
        public object this[int index]
        {
            get
            {
                return Cells[index];
            }
        }
    }
}
