/*
 * Exception type with a required message and no further members.
 */
using System;

namespace MyExceptions
{
    public class UserCanceledException : Exception
    {
        public UserCanceledException(string msg) : base(msg) { }
    }

}
