/*
 * Settings for a REB export. They hold on/off flags for each record type, horizon name mappings,
 * position entries and two numeric values. GetExportHorizontName maps an internal horizon name to
 * the name written in the output.
 */
using System.Collections.Generic;
using System.Linq;

namespace DTM.Save
{
    public class RebHorizont
    {
        public bool ShouldExport { get; set; }
        public string Name { get; set; }
        public string ExportName { get; set; }
    }

    public class HorizontItem
    {
        public string Name { get; } = "";
        public string OutputName { get; set; } = "";

        public HorizontItem(string name) => Name = name;

        /// <summary>
        /// The display text is OutputName, which starts as "" rather than Name.
        /// </summary>
        public override string ToString()
        {
            return OutputName;
        }
    }

    public class RebPosition
    {
        public string Text { get; set; } = "";

        public string Name1 { get; set; }
        public string OutputName1 { get; set; }
        public string Name2 { get; set; }
        public string OutputName2 { get; set; }
    }

    public class RebExportSettings
    {
        /// <summary>
        /// Each export flag defaults to true, so every record type is on until it is switched off.
        /// </summary>
        public bool Export00 { get; set; } = true;
        public string Value00 { get; set; }
        public bool Export45 { get; set; } = true;
        public bool Export49 { get; set; } = true;
        public bool Export57 { get; set; } = true;
        public bool Export58 { get; set; } = true;
        public bool Export59 { get; set; } = true;
        public bool Export99 { get; set; } = true;

        public List<RebHorizont> Horizonts { get; } = new List<RebHorizont>();

        public List<RebPosition> Positions { get; } = new List<RebPosition>();

        public double KWXY { get; set; }
        public double KWZ { get; set; }

        /// <summary>
        /// Matches Name exactly. A known horizon returns its ExportName, which may be null. An
        /// unknown one is returned padded left to width 2, e.g. "7" → " 7", "123" → "123".
        /// </summary>
        public string GetExportHorizontName(string horizont)
        {
            var oHorizont = Horizonts.FirstOrDefault(x => x.Name == horizont);
            if (oHorizont == null)
                return horizont.Substring(0).PadLeft(2);
            else
                return oHorizont.ExportName;
        }
    }
}
