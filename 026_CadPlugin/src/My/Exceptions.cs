/*
 * Three exception types. Only UnsuportedOperationException carries text, kept in its own internal
 * message field instead of being passed to the base Exception.
 */
using System;

namespace CadPlugin.My
{
    class UnsuportedOperationException : Exception
    {
        internal string message;
        internal UnsuportedOperationException(string _message = "")
        {
            message = _message;
        }
    }
    class CanceledOperationException : Exception
    {
        public CanceledOperationException() { }
    }
    class InvalidDataException : Exception
    {
        public InvalidDataException() { }
    }
}
