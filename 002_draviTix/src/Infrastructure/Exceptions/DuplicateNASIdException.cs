/*
 * An exception for duplicate ids, with a message built from a list of ids or from id and number
 * pairs.
 */
using System.Collections;

namespace _draviTix.Infrastructure.Exceptions
{
    internal class DuplicateNASIdException : Exception
    {
        public DuplicateNASIdException(string message) : base(message) { }
        public DuplicateNASIdException(IEnumerable<string> ids) : base("Duplicate ids found: " + string.Join(", ", ids)) { }
        /// <summary>
        /// Example: the pairs ("a",2) and ("b",3) produce "Duplicate ids found: a (2), b (3)".
        /// </summary>
        public DuplicateNASIdException(IEnumerable<Tuple<string,int>> ids) : base("Duplicate ids found: " + string.Join(", ", ids.Select(x=> $"{x.Item1} ({x.Item2})"))) { }
    }
}
