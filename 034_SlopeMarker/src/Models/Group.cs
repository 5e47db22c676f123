using SlopeMarker.Samples;

namespace SlopeMarker.Models;

/// <summary>
/// Represents a group built from a source group.
/// There is no any particular logic here, used for being a base class.
/// </summary>
class Group
{
	/// <summary>
	/// Base groups never mark slopes; GroupDisplayed overrides this with the value passed to its
	/// constructor.
	/// </summary>
	public virtual bool MarkSlope => false;
	public SourceGroup Source { get; }

	public Group(SourceGroup source)
	{
		Source = source;
	}
}
