/*
 * A plain exception type that only passes its message to the base Exception.
 */
using System;

namespace SlopeMarker.Markings.Exceptions
{
    internal class IntersectionException(string message) : Exception(message) { }
}
