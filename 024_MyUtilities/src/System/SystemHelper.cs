/*
 * Lets code attach key/value strings to any exception's Data and get the same exception back, so
 * the call can stay inside a throw expression.
 */
using System;

namespace System
{
    public static class SystemExtensions
    {
        public static T AddData<T>(this T e, params StringPair[] data) where T : Exception
        {
            foreach (StringPair pair in data)
            {
                // The indexer overwrites, so a repeated key keeps its last value.
                e.Data[pair.Key] = pair.Value;
            }
            return e;
        }
    }

    public struct StringPair
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public StringPair(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
