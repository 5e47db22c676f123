/*
 * Exception raised when a distance query exceeds a section's length.
 */
using System;

namespace SlopeMarker.Marking.Models.PlSections.Core;

internal class PlSectionException : Exception
{
	public PlSectionException(string message) : base(message) { }
}
