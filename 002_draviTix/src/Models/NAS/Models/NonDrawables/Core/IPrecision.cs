/*
 * Gives a model a settable precision held as a string.
 */
namespace _draviTix.Models.NAS.Models.NonDrawables.Core
{
    public interface IPrecision
    {
        string Precision { get; set; }

    }
}
