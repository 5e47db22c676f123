/*
 * Exception type carrying only a message, for intersection failures.
 */
using System;

namespace SlopeMarker.Marking.Models.PlSections.Core;

internal class IntersectionException : Exception
{
	public IntersectionException(string message) : base(message) { }
}
