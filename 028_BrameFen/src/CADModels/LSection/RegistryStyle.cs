/*
 * Holds the display settings of one named row style: row height, text height, text offsets, layer,
 * colour and text style. The document constructor starts from fixed defaults and overrides each
 * setting from a string value under a current-user registry key. Each value name is a fixed prefix
 * joined with registryName. A missing key or value, or an unparsable entry, leaves the default in
 * place. The copy constructor assigns every property from another instance.
 */
using Teigha.DatabaseServices;
using Teigha.Colors;
using Microsoft.Win32;
using Bricscad.ApplicationServices;

namespace BrameFen.CADModels.LSection
{
    public class RegistryStyle
    {
        public double RowHeight { get; set; }
        public double TextHeight { get; set; }
        public string Layer { get; set; }
        public Color Color { get; set; }
        public double TextOffsetX { get; set; }
        public double TextOffsetY { get; set; }
        public string RegistryName { get; set; }
        /// <summary>
        /// Stays null unless a Style value names a text style that exists in the document's text
        /// style table.
        /// </summary>
        public ObjectId? TextStyleId { get; set; }

        public RegistryStyle(Bricscad.ApplicationServices.Document doc, string registryName)
        {
            RegistryName = registryName;

            RowHeight = 5;
            TextHeight = 0.8;
            Layer = null;
            Color = Color.FromColor(System.Drawing.Color.Black);
            TextOffsetX = 0.2;
            TextOffsetY = 0;

            // OpenSubKey gives null when the key is missing. GetRegistryValue then returns null
            // for every lookup, so all defaults stand.
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\talnorio\LSect"))
            {
                //row height
                {
                    // For example, registryName "A" reads the value "Row_HeightA".
                    string subkey = "Row_Height" + registryName;
                    var tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        if (DoubleHelper.TryParseDoubleInvariant(tmp, out double result))
                            RowHeight = result;
                    }
                }

                //text style
                {
                    // The value names below are this prefix plus a suffix, for example
                    // "TxtLayoutAHeight" for registryName "A".
                    string name = "TxtLayout" + registryName;
                    string subkey;

                    //height
                    subkey = name + "Height";
                    var tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        if (DoubleHelper.TryParseDoubleInvariant(tmp, out double result))
                            TextHeight = result;
                    }

                    //offset x
                    subkey = name + "OffsetX";
                    tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        if (DoubleHelper.TryParseDoubleInvariant(tmp, out double result))
                            TextOffsetX = result;
                    }

                    //offset y
                    subkey = name + "OffsetY";
                    tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        if (DoubleHelper.TryParseDoubleInvariant(tmp, out double result))
                            TextOffsetY = result;
                    }

                    //layer
                    subkey = name + "Layer";
                    tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        // The part before '|' is the layer, and the part after it is an ACI colour
                        // index. A value without '|' sets Layer and then throws at split[1]; the
                        // exception is swallowed, so Color keeps its default.
                        var split = tmp.Split('|');//10000_KS|39
                        try
                        {
                            Layer = split[0];
                            // A non-numeric index throws FormatException, which is caught, leaving
                            // the new Layer with the default colour.
                            int colorIndex = int.Parse(split[1]);
                            // The colour index is stored with ByAci as the colour method.
                            Color = Color.FromColorIndex(ColorMethod.ByAci, (short)colorIndex);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    //text style
                    subkey = name + "Style";
                    tmp = GetRegistryValue(registryKey, subkey);
                    if (tmp != null)
                    {
                        // Only the text before '|' is used, as the style name.
                        var split = tmp.Split('|');
                        try
                        {
                            string styleName = split[0];

                            using var tr = doc.StartTransaction();
                            var data = tr.GetObjectRead<TextStyleTable>(tr.Database.TextStyleTableId);
                            // Has filters out unknown names first. The loop then finds the
                            // matching record to get its ObjectId.
                            if (data != null && data.Has(styleName))
                            {
                                foreach (ObjectId textStyleId in data)
                                {
                                    var rec = tr.GetObjectRead<TextStyleTableRecord>(textStyleId);
                                    if (rec.Name == styleName)
                                    {
                                        TextStyleId = textStyleId;
                                        break;
                                    }
                                }
                            }

                            tr.Commit();
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each property value from the source as it stands; nothing is reread from the
        /// registry.
        /// </summary>
        public RegistryStyle(RegistryStyle style)
        {
            this.RegistryName = style.RegistryName;
            this.Color = style.Color;
            this.Layer = style.Layer;
            this.RowHeight = style.RowHeight;
            this.TextHeight = style.TextHeight;
            this.TextOffsetX = style.TextOffsetX;
            this.TextOffsetY = style.TextOffsetY;
            this.TextStyleId = style.TextStyleId;
        }

        public static string GetRegistryValue(RegistryKey key, string subkey)
        {
            try
            {
                // A null key gives null. A value that is not a string, such as a DWORD, also gives
                // null through the as cast. Any exception thrown by GetValue is caught and null is
                // returned.
                return key?.GetValue(subkey) as string;
            }
            catch (Exception ex)
            {
            }

            return null;
        }
    }
}
