/*
 * Pairs a reference-table key with its value; the one-argument constructor uses the key for both.
 */
namespace Isybau2015.ReferenceTables {
	public class ReferencePair {

		public string Key { get; private set; }
		public string Value { get; private set; }

		public ReferencePair(string key) : this(key, key) { }

		public ReferencePair(string key, string value) {
			this.Key = key;
			this.Value = value;
		}

	}
}
