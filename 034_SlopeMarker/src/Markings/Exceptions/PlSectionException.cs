/*
 * A plain exception type that only passes its message to the base Exception.
 */
using SlopeMarker.Markings.Models.Core;
using System;

namespace SlopeMarker.Markings.Exceptions
{
    internal class PlSectionException(string message) : Exception(message) { }
}
