/*
 * Keeps the slope colour scheme for the session and stores it in application settings as JSON. The
 * static constructor builds a five-band default, with starts 0, 20, 40, 60 and 80, and then calls
 * Load, which adopts the stored scheme when it deserializes. Current falls back to that default
 * whenever no stored scheme is active, so Save writes the default after Reset.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DTM.DTM.Markings.Coloring;

internal class ColorSourceManager
{
    private static List<TriangleSlopeColorSource> sources;
    private static TriangleSlopeColorSource current { get; set; }
    public static TriangleSlopeColorSource Default { get; }

    public static TriangleSlopeColorSource Current => GetCurrent();



    static ColorSourceManager()
    {
        sources = new();

        TriangleSlopeColorSource source = new();
        source.AddRange(0, Color.FromArgb(10, 10, 200));
        source.AddRange(20, Color.FromArgb(10, 200, 10));
        source.AddRange(40, Color.FromArgb(140, 200, 10));
        source.AddRange(60, Color.FromArgb(200, 140, 10));
        source.AddRange(80, Color.FromArgb(200, 10, 10));
        Default = source;

        Load();
    }

    public static TriangleSlopeColorSource GetCurrent()
    {
        return current ?? Default;
    }

    public static void Reset()
    {
        // Clears the active scheme, then persists, which stores Default because Current now falls
        // back to it.
        current = null;
        sources.Clear();
        Save();
    }

    public static void Load()
    {
        sources.Clear();
        try
        {
            var settings = Properties.Settings.Default.CurrentColor;
            var currentColor = Newtonsoft.Json.JsonConvert.DeserializeObject<TriangleSlopeColorSource>(settings);
            sources.Add(currentColor);
            current = currentColor;
        }
        catch
        {
            current = null;
        }
    }

    public static void Save()
    {
        var json = Newtonsoft.Json.JsonConvert.SerializeObject(Current);
        Properties.Settings.Default.CurrentColor = json;
        Properties.Settings.Default.Save();
    }
}
