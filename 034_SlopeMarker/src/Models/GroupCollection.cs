/*
 * Holds a list of groups, keeping the exact list instance the caller passed in.
 */
namespace SlopeMarker.Models;

internal class GroupCollection
{
    public IList<Group> Groups { get; }

    public GroupCollection(IList<Group> groups)
    {
        Groups = groups;
    }
}
