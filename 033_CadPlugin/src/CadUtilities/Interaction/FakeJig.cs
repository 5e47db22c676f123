/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Bricscad.EditorInput;

namespace CadUtilities.Interaction
{
    public class FakeJig
    {
        public FakeJig()
        {
        }
    }
}
