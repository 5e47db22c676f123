/*
 * Exception type that carries only a message.
 */
using System;

namespace SewageCommands
{
    public class GeneralException : Exception
    {
        public GeneralException(string message) : base(message) { }
    }
}
