/*
 * Base of PipeException and ShaftException; passes the optional message and inner exception on.
 */
namespace KSopt.Exceptions
{
    public class SewageElementException : KsoptBaseException
    {
        public SewageElementException(string? msg = null, System.Exception? inner = null) : base(msg, inner) { }
    }
}
