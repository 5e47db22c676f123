/*
 * Abstract root of the KSopt exceptions, built on MyExceptions.Exception with an optional message
 * and inner exception.
 */
using MyExceptions;

namespace KSopt.Exceptions
{
    public abstract class KsoptBaseException : MyExceptions.Exception
    {
        public KsoptBaseException(string? msg = null, System.Exception? inner = null) : base(msg, inner) { }


    }
}
