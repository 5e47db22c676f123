/*
 * Supplies default colours for drawn pipes (blue) and shafts (green) as settable IColors
 * properties.
 */
using Teigha.Colors;

namespace BrameFen.CADModels.SewageColors;
public class DefaultColor : IColors
{
	public Color PipeColor { get; set; } = Color.FromColor(System.Drawing.Color.Blue);
	public Color ShaftColor { get; set; } = Color.FromColor(System.Drawing.Color.Green);
}
