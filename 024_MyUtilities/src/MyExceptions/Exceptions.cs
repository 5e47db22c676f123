/*
 * Defines a project-specific exception family in which an abstract base derives from
 * System.Exception and every concrete type passes an optional message and inner exception to it.
 * The concrete types share names with System types but derive only from this base, so a handler
 * for System.ArgumentException or System.NotSupportedException will not catch these classes.
 */
using System;

namespace MyExceptions {
    /// <summary>
    /// Inside this namespace, a bare Exception means this abstract class, so every class below
    /// inherits from it and not from System.Exception directly.
    /// </summary>
    public abstract class Exception : System.Exception {
        protected Exception(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class ArgumentException : Exception {
        public ArgumentException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class ArgumentNullException : Exception {
        public ArgumentNullException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class DuplicateElementException : Exception {
        public DuplicateElementException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class FileFormatException : Exception {
        public FileFormatException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class GeneralException : Exception {
        public GeneralException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class NotSupportedException : Exception {
        public NotSupportedException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }

    public class NullReferenceException : Exception {
        public NullReferenceException(string msg = null, System.Exception inner = null) : base(msg, inner) { }
    }
}
