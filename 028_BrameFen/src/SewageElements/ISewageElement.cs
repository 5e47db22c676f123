/*
 * Shared identity of sewage elements: integer Id and Name.
 */
namespace BrameFen.SewageElements
{
    public interface ISewageElement
    {
        int Id { get; }
        string Name { get; }
    }
}
