/*
 * Declares an empty public class in the CadBaseLoader namespace, with no members.
 */
using Bricscad.EditorInput;
using Bricscad.Geometry;
using Teigha.Geometry;


namespace CadBaseLoader
{
    public class MyCommands
    {
    }
}
