/*
 * KSopt exception whose message and inner exception both default to null.
 */
namespace KSopt.Exceptions
{
    class PathPointsCountException : KsoptBaseException
    {
        public PathPointsCountException(string? msg = null, System.Exception? inner = null) : base(msg, inner)
        {
        }
    }
}
