namespace CadPlugin.PositionMaker.Models.CadInterface
{
	/// <summary>
	/// The kind of drawing objects selected for a position, and what is summed over them.
	/// </summary>
	enum CadObjectGroup
	{
		Count,
		Length,
		Area,
		Volume
	}
}
