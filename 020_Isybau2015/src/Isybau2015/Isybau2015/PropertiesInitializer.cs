using System;
using System.Reflection;

namespace Isybau2015.Isybau2015
{
  public class PropertiesInitializer
  {
    /// <summary>
    /// Sets the given value on all public properties of the object, optionally only on those whose name ends with the suffix.
    /// </summary>
    /// <param name="o">The object to be initialized.</param>
    /// <param name="newValue">The new vaue to be set for string properties.</param>
    /// <param name="suffix">If a string is provided, the properties will be filtered using this suffix.</param>
    public static void InitializeAll(object o, string newValue, string? suffix = null)
    {
      var properties = o.GetType().GetProperties();

      foreach (var property in properties)
      {
        if (suffix is not null &&  !property.Name.EndsWith(suffix))
        {
          continue; // Skip properties without the suffix.
        }

        property.SetValue(o, newValue);
      }
    }
  }
}
