using System.Collections.Generic;

namespace Isybau2015.ReferenceTables
{
    /// <summary>
    /// Code list built from key/text pairs, shaped like the single tables (Keys, Values, GetValue).
    /// </summary>
    public abstract class CodeTable : IReferenceTable
    {
        public List<ReferencePair> Values { get; private set; } = new List<ReferencePair>();

        public List<string> Keys { get; private set; } = new List<string>();

        private Dictionary<string, ReferencePair> pairsByKeys = new Dictionary<string, ReferencePair>();

        /// <summary>
        /// Arguments alternate key, text, key, text ...
        /// </summary>
        protected CodeTable(params string[] keysAndTexts)
        {
            for (int i = 0; i < keysAndTexts.Length; i += 2)
            {
                var pair = new ReferencePair(keysAndTexts[i], keysAndTexts[i + 1]);
                Keys.Add(pair.Key);
                Values.Add(pair);
                pairsByKeys.Add(pair.Key, pair);
            }
        }

        public string this[string key] => pairsByKeys.ContainsKey(key) ? pairsByKeys[key].Value : null;

        public string GetValue(string key) => this[key];
    }
}
