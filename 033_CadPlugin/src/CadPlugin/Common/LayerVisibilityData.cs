/*
 * Holds a layer's name with its off and frozen flags; IsVisible is true only when neither flag is
 * set.
 */
namespace CadPlugin.Common
{
	public class LayerVisibilityData
	{
		public string Name { get; set; }
		public bool IsOff { get; set; }
		public bool IsFrozen { get; set; }
		public bool IsVisible => !IsOff && !IsFrozen;

		public LayerVisibilityData(string name, bool isOff, bool isFrozen)
		{
			this.Name = name;
			this.IsOff = isOff;
			this.IsFrozen = isFrozen;
		}
	}
}
