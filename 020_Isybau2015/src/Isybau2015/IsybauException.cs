/*
 * Defines the library's exception types. IsybauFileFormatException and
 * IsybauDuplicatedObjectException derive from IsybauException, so a single catch of
 * IsybauException handles both. Each constructor passes the message and the optional inner
 * exception straight to the base.
 */
using System;

namespace Isybau2015
{
   public class IsybauException:Exception
    {
        public IsybauException(string message, Exception inner=null) : base(message,inner) { }
    }

    public class IsybauFileFormatException : IsybauException
    {
        public IsybauFileFormatException(string message, Exception inner = null) : base(message, inner) { }
    }  
    public class IsybauDuplicatedObjectException : IsybauException
    {
        public IsybauDuplicatedObjectException(string message, Exception inner = null) : base(message, inner) { }
    }
     /// <summary>
     /// Derives from Exception directly rather than from IsybauException, so a catch of
     /// IsybauException does not catch it. The same holds for the next class.
     /// </summary>
     public class DwaFormatException : Exception
    {
        public DwaFormatException(string message, Exception inner = null) : base(message, inner) { }
    }
    public class IsybauInvalidDamageClassException : Exception
    {
        public IsybauInvalidDamageClassException(string message, Exception inner = null) : base(message, inner) { }
    }
}
