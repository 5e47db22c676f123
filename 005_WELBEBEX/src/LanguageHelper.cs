using System.Resources;

namespace C123AXGUI
{
	/// <summary>
	/// Texts of the axis administration dialogs (LanguageHelper.resx).
	/// </summary>
	public static class LanguageHelper
	{
		public static readonly ResourceManager RM = new ResourceManager(typeof(LanguageHelper));
	}
}
