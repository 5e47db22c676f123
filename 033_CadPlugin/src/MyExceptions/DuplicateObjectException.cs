/*
 * Exception type that only forwards its message to the base Exception constructor.
 */
using System;

namespace MyExceptions
{
    public class DuplicateObjectException : Exception
    {
        public DuplicateObjectException(string msg) : base(msg)
        {
        }
    }
}
