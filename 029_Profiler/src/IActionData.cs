namespace Profiler
{
	/// <summary>
	/// Payload of an undo/redo action: the data an Action carries to redo or undo its step.
	/// </summary>
	public interface IActionData
	{
	}
}
