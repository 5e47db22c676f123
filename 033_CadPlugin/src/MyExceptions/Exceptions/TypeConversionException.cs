/*
 * Exception type carrying just a message, passed straight to Exception.
 */
using System;

namespace MyExceptions.Exceptions
{
    public class TypeConversionException : Exception
    {
        public TypeConversionException(string msg) : base(msg) { }
    }
}
