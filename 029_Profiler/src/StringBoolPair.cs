/*
 * Pairs a text with a flag and an optional tag object. The two-argument constructor leaves Tag
 * null.
 */
namespace Profiler
{
	public class StringBoolPair
	{
		public virtual string TextValue { get; set; }
		public virtual bool BoolValue { get; set; }
		public object Tag { get; set; }

		public StringBoolPair(string text, bool value)
			: this(text, value, null)
		{ }

		public StringBoolPair(string text, bool value, object tag)
		{
			this.TextValue = text;
			this.BoolValue = value;
			this.Tag = tag;
		}
	}
}
