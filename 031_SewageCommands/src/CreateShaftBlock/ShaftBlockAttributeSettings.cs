/*
 * Formatting values for one block attribute. Json.NET builds an instance through the name-only
 * constructor, then fills Prefix, Suffix and DecimalCount through their public setters.
 */
using Newtonsoft.Json;

namespace SewageCommands.CreateShaftBlock;

public class ShaftBlockAttributeSettings
{
    public string Name { get; private set; }
    public string Prefix { get; set; }
    public string Suffix { get; set; }
    public int DecimalCount { get; set; }

    [JsonConstructor]
    public ShaftBlockAttributeSettings(string name)
        => Name = name;

    public ShaftBlockAttributeSettings(string name, string prefix) : this(name)
        => Prefix = prefix;

    public ShaftBlockAttributeSettings(string name, string prefix, string suffix) : this(name, prefix)
        => Suffix = suffix;

    public ShaftBlockAttributeSettings(string name, string prefix, string suffix, int decimals) : this(name, prefix, suffix)
        => DecimalCount = decimals;

    /// <summary>
    /// Returns a separate object with the same four values, so edits to the copy leave this
    /// instance unchanged.
    /// </summary>
    public ShaftBlockAttributeSettings Clone()
    {
        var att = new ShaftBlockAttributeSettings(Name, Prefix, Suffix, DecimalCount);
        return att;
    }
}
