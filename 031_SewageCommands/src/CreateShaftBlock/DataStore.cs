/*
 * Stores attribute settings as a JSON string in a CreateShaftSettings property chosen by name
 * through reflection, and reads them back.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using SewageCommands.Properties;

namespace SewageCommands.CreateShaftBlock;

internal static class DataStore
{
    public static void SaveAttributes (
        string settingsEntry, IEnumerable<ShaftBlockAttributeSettings> attributes
    )
    {
        // An unknown property name makes the save do nothing, without an error.
        var pi = typeof(CreateShaftSettings).GetProperty(settingsEntry);
        if (pi == null) return;
        var serialized = JsonConvert.SerializeObject(attributes);
        pi.SetValue(CreateShaftSettings.Default, serialized);
        CreateShaftSettings.Default.Save();
    }

    public static IEnumerable<ShaftBlockAttributeSettings> LoadAttributes (string settingsEntry)
    {
        var pi = typeof(CreateShaftSettings).GetProperty(settingsEntry);
        // Returns null for an unknown property, an empty stored value, or JSON whose result isn't
        // a List of attribute settings.
        if (pi == null) return null;
        var json = pi.GetValue(CreateShaftSettings.Default) as string;
        if (string.IsNullOrEmpty(json)) return null;
        var deserialized = JsonConvert.DeserializeObject(
            json, typeof(IEnumerable<ShaftBlockAttributeSettings>)
        );
        // result must be List<> for compatibility
        if (deserialized.GetType() != typeof(List<ShaftBlockAttributeSettings>)) return null;
        return deserialized as List<ShaftBlockAttributeSettings>;
    }
}
