/*
 * Exception type carrying just a message, passed to the base Exception.
 */
using System;

namespace MyExceptions
{
    public class TypedValueException : Exception
    {
        public TypedValueException(string msg) : base(msg)
        {
        }
    }
}
