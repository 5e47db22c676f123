
/*
 * Exception for node operations that forwards its optional message and inner exception to
 * MyExceptions.Exception.
 */
namespace BrameFen.Exceptions
{
    /// <summary>
    /// 节点操作异常。
    /// </summary>
    public class NodException : MyExceptions.Exception
    {
        public NodException(string? msg = null, Exception? inner = null) : base(msg, inner) { }
    }
}
