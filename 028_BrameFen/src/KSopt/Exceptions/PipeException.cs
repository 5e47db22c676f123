/*
 * Sewage element exception for pipes; message and inner exception are optional.
 */
namespace KSopt.Exceptions
{
    public class PipeException : SewageElementException
    {
        public PipeException(string? msg = null, System.Exception? inner = null) : base(msg, inner) { }
    }
}
