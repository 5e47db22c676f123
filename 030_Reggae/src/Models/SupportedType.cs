/*
 * The types a property value can have; UNKNOWN is 0 and the rest count up from 1.
 */
namespace Reggae.Models
{
    public enum SupportedType : int
    {
        UNKNOWN = 0,
        Double = 1,
        Char,
        Bool,
        Int,
        Layer,
        Linetype,
        Textstyle
    }
}
