/*
 * Holds one requested position name, the reader used to parse quantities for it, and the quantity
 * total and object count accumulated for it.
 */
namespace CadPlugin.PositionMaker.Models.CadInterface.AttributesReader
{
    class CadPositionData
    {
        public CadPositionData(string name)
        {
            Position = name;
        }
        public string Position { get; }

        public double Quantity { get; set; }
        public int TotalObjects { get; set; }

        public AttributeReader AttributeReader { get; set; }
    }
}
