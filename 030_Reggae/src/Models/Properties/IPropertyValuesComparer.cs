/*
 * Decides whether two stored property value strings mean the same setting.
 */
namespace Reggae.Models.Properties
{
    public interface IPropertyValuesComparer
    {
        bool AreValuesEqual(string value1, string value2);
    }
}
