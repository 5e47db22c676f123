/*
 * Exception type whose message defaults to an empty string when omitted.
 */
using System;

namespace MyExceptions
{
    public class IsybauException : Exception
    {
        public IsybauException(string msg = "") : base(msg) { }
    }
}
