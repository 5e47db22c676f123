using Teigha.DatabaseServices;
using CadPlugin.HatchToolbars.Data;
using CadPlugin.HatchToolbars.Menu.GalleryItems;

namespace CadPlugin.HatchToolbars
{
    /// <summary>One entry of the hatch toolbar: the name a new area's label starts with, its text size and the hatch.</summary>
    public class SingleHatchData
    {
        public string Name { get; set; }

        public double TextSize { get; set; }

        public HatchType HatchType { get; set; }

        public SingleHatchData()
        {
            Name = "[Flächen-Stempel]";
            TextSize = 1.0;
            HatchType = new Predefined();
        }

        /// <summary>Copy constructor; HatchType is cloned so edits to the copy do not reach the source.</summary>
        public SingleHatchData(SingleHatchData data)
        {
            Name = data.Name;
            TextSize = data.TextSize;
            HatchType = data.HatchType.Clone();
        }

        public void ApplyPattern(Hatch hatch, Polyline boundary) => HatchType.ApplyPattern(hatch, boundary);

    }
}
