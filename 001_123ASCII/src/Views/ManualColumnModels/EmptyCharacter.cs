/*
 * Represents a column boundary in a row, and it never has content.
 */
namespace _123ASCII.Views.ManualColumnModels
{
    public class EmptyCharacter : IndexedCharacter
    {
        public override bool HasContent => false;
    }
}
