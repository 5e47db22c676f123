using Isybau2015.Isybau2015;

namespace Isybau2015.Formatterz
{
  public static class Formatter
  {
    /// <summary>
    /// Sets all "...Formatted" text properties of the object to the given value (extension form of PropertiesInitializer).
    /// </summary>
    public static void InitializeAll(this object o, string newValue = "", string suffix = "Formatted")
    {
      PropertiesInitializer.InitializeAll(o, newValue, suffix);
    }
  }
}
