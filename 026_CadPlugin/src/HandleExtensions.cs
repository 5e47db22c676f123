using Teigha.DatabaseServices;

namespace CadPlugin
{
    public static class HandleExtensions
    {
        /// <summary>The handle as the drawing shows it: upper-case hexadecimal, e.g. "2A".</summary>
        public static string ConvertToString(this Handle handle) => handle.Value.ToString("X");
    }
}
