namespace CadPlugin.PositionMaker.Models
{
	/// <summary>
	/// What a position's unit of measurement counts in the drawing; a text associated with no unit
	/// is not a unit (also read as Unknown).
	/// </summary>
	public enum Unit
	{
		NotAUnit,
		Unknown = NotAUnit,
		Count,
		Length,
		Area,
		Volume
	}
}
