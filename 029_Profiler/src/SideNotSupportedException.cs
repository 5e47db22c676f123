using System;

namespace Profiler
{
	/// <summary>
	/// Exception is thrown when the given side is not supported.
	/// </summary>
	public class SideNotSupportedException : Exception
	{
		public SideNotSupportedException()
		{ }
	}

}
