/*
 * Holds one shaft's string values by key in a dictionary that starts empty.
 */
using System.Collections.Generic;

namespace SewageCommands
{
    class SingleShaftData
    {

        internal readonly IDictionary<string, string> Values;

        public SingleShaftData()
        {
            Values = new Dictionary<string, string>();
        }
    }
}
