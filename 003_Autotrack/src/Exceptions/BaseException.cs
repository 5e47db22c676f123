/*
 * Defines a small exception hierarchy for the plugin. BaseException forwards an optional message
 * and inner exception to Exception, and every other class here derives from it, so one catch of
 * BaseException handles them all. VehicleFileException also carries the name of the file involved.
 */
using System;

namespace Autotrack.Exceptions
{
    /// <summary>
    /// Represents a common base for all exceptions in trace objects.
    /// </summary>
    public class BaseException : Exception
    {
        /// <summary>
        /// Passing only a message chains to the two-argument constructor with a null inner
        /// exception.
        /// </summary>
        public BaseException(string msg = null) : this(msg, null)
        {

        }

        public BaseException(string msg = null, Exception inner = null) : base(msg, inner)
        {

        }
    }

    public class BuilderException : BaseException
    {
        public BuilderException(string msg = null) : base(msg)
        {
        }
    }

    public class FileFormatException : BaseException
    {
        public FileFormatException(string msg = null) : base(msg)
        {
        }
    }

    public class OuterPathCalculationException : BaseException
    {
        public OuterPathCalculationException(string msg = null) : base(msg)
        {
        }
    }

    public class PathCompletedException : BaseException
    {
        public PathCompletedException(string msg = null) : base(msg)
        {
        }
    }

    public class VehicleFileException : BaseException
    {
        public string FileName { get; set; }
        /// <summary>
        /// Only the message and inner exception are set here; FileName is assigned by the caller
        /// after construction.
        /// </summary>
        public VehicleFileException(string msg = null, Exception inner = null) : base(msg, inner)
        {
        }
    }
}
