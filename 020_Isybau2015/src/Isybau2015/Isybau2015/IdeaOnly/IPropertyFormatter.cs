/*
 * Contract for turning any value into its string form through one Format method.
 */
namespace Isybau2015.Isybau2015.IdeaOnly
{
    public interface IPropertyFormatter
    {
        string Format(object val);
    }
}
