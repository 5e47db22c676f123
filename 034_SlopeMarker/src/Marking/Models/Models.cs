using Bricscad.EditorInput;
using Newtonsoft.Json;
using SlopeMarker.Marking.Models.Core;
using SlopeMarker.Marking.Models.PlSections.Core;
using SlopeMarker.Marking.Services;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;

namespace SlopeMarker.Marking.Models;

/// <summary>
/// Represents a line that is being used when marking slopes, with its distance and whether it is a short one.
/// </summary>
class StepLine
{
	public Line LineId { get; set; }
	public bool IsShort { get; set; }
	public double Distance { get; set; }
}

public class LineManager
{
	/// <summary>
	/// Read-only view of the same list exposed by the public field below.
	/// </summary>
	public IReadOnlyList<LineWrapper> Lines => _lines;
	public readonly List<LineWrapper> _lines = [];

	public void Add(params LineWrapper[] l)
	{
		_lines.AddRange(l);
	}
}
