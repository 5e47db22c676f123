/*
 * Sibling of PipeException under SewageElementException, with optional message and inner
 * exception.
 */
namespace KSopt.Exceptions
{
    public class ShaftException : SewageElementException
    {
        public ShaftException(string? msg = null, System.Exception? inner = null) : base(msg, inner) { }
    }
}
