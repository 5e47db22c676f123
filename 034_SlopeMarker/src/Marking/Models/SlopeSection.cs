using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Marking.Models;

/// <summary>
/// This represents a clear section of a cad polyline or a regular 2d polyline.
/// The Higher/Lower properties are included to improve rendering by being able to predecide which one
/// is the higher one.
/// </summary>
class SlopeSection
{
	public SlopeMarker.Marking.Models.PlSections.Core.IPlSection Higher { get; set; } = null!;
    public SlopeMarker.Marking.Models.PlSections.Core.IPlSection Lower { get; set; } = null!;
	/// <summary>
	/// Records whether the source polyline direction is inverted for this section.
	/// </summary>
	public bool InvertedSourcePolyline { get; set; }
}
