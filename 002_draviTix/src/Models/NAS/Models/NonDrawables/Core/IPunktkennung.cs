/*
 * Gives a model a settable Punktkennung held as a string.
 */
namespace _draviTix.Models.NAS.Models.NonDrawables.Core
{
    public interface IPunktkennung
    {
        string Punktkennung { get; set; }

    }
}
