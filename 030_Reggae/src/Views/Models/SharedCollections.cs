/*
 * Holds process-wide lists of line type and font names in static properties; both stay null until
 * something assigns them.
 */
using Reggae.Models;
using System.Collections.Generic;

namespace Reggae.Views.Models
{
	public class SharedCollections
	{
		public static IEnumerable<string> Linetypes { get; set; }
		public static IEnumerable<string> FontNames { get; set; }
	}
}
