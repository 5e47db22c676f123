/*
 * Maps, in both directions, between the type names used in the settings XML and SupportedType.
 */
namespace Reggae.Models
{
    public class SupportedTypeConverter
    {
        public static SupportedType Parse(string type)
        {
            // Matching ignores case and surrounding spaces, so " Double " parses as Double; a null
            // name throws.
            type = type.Trim().ToLower();

            // Any name not listed stays UNKNOWN, which CreateProperty turns into a plain string
            // property.
            var st = SupportedType.UNKNOWN;

            switch (type)
            {
                case "bool":
                    st = SupportedType.Bool;
                    break;
                case "double":
                    st = SupportedType.Double;
                    break;
                case "char":
                    st = SupportedType.Char;
                    break;
                case "int":
                    st = SupportedType.Int;
                    break;
                case "layer":
                    st = SupportedType.Layer;
                    break;
                case "textstyle":
                    st = SupportedType.Textstyle;
                    break;
                case "linetype":
                    st = SupportedType.Linetype;
                    break;
            }

            return st;
        }

        /// <summary>
        /// Returns the lowercase name that Parse accepts, so each known type round-trips.
        /// </summary>
        public static string GetString(SupportedType t)
        {
            // UNKNOWN and unlisted values give an empty string, which Parse reads back as UNKNOWN,
            // so saving and reloading such a property keeps it untyped.
            string s = "";

            switch (t)
            {
                case SupportedType.Double:
                    s = "double";
                    break;

                case SupportedType.Char:
                    s = "char";
                    break;

                case SupportedType.Bool:
                    s = "bool";
                    break;

                case SupportedType.Int:
                    s = "int";
                    break;

                case SupportedType.Layer:
                    s = "layer";
                    break;

                case SupportedType.Linetype:
                    s = "linetype";
                    break;

                case SupportedType.Textstyle:
                    s = "textstyle";
                    break;
            }

            return s;
        }
    }
}
