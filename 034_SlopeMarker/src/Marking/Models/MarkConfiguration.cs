using Bricscad.EditorInput;
using Newtonsoft.Json;

namespace SlopeMarker.Marking.Models;

class MarkConfiguration
{
	/// <summary>
	/// Layer name used for short lines.
	/// </summary>
	public string LayerShortLine { get; set; } = "123_ShortLine";


	public double Step { get; set; } = 1;
	/// <summary>
	/// How much should we scale the width of the short line? It's necessary for better visibility.
	/// </summary>
	public double ShortLineWidthScale { get; set; } = 0.5;
	/// <summary>
	/// Are we diagnosing using this tool? Should be false when used by the customer.
	/// </summary>
	public bool Diagnosing { get; set; } = false;

	public System.Drawing.Color ShortLineColor { get; set; } = System.Drawing.Color.Black;
}
