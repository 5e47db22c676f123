/*
 * Anything in a network identified by an integer Id.
 */
namespace BrameFen.Networks.NetworkItems
{
    public interface INetworkItem
    {
        int Id { get; }
    }
}
