/*
 * Reads a block's quantity attribute as a number and returns false, leaving the caller's value
 * unchanged, when the attribute is missing, empty or not parsable.
 */
namespace CadPlugin.PositionMaker.Models.CadInterface.AttributesReader
{
    class AttributeReader
    {
        public bool GetQuantity(BlockReferenceProxy br, ref double quantity)
        {
            string value = br.GetAttributeValue(CadAttributesReader.AttributeQuantity);
            if (string.IsNullOrEmpty(value)) return false;

            if (!value.TryParseInvariant(out double q)) return false;

            quantity = q;

            return true;
        }
    }
}
