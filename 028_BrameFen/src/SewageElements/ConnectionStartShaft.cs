using KSopt.Exceptions;
using Isybau2015.ReferenceTables.G;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.SewageElements
{
    /// <summary>
    /// Help class for defining the kind of shaft of the starting pipe.
    /// </summary>
    public class ConnectionStartShaft : Shaft
    {
        /// <summary>
        /// Defines the kind of the shaft (HR, GRP, etc.).
        /// </summary>
        public ConnectionStartShaftKind ShaftKind { get; set; } = ConnectionStartShaftOptions.HR;

        /// <summary>
        /// Default diameter for the Starting Pipe.
        /// </summary>
        public ConnectionStartShaft()
        {
            // Every new start shaft begins with a diameter of 0.8; callers may overwrite it
            // afterwards.
            Diameter = 0.8;
        }
    }

    /// <summary>
    /// Class defines the kind of shaft to use where starting pipe is located on.
    /// </summary>
    public class ConnectionStartShaftKind
    {
        /// <summary>
        /// Shaft kind printed in header file.
        /// </summary>
        public string Code { get; }
        /// <summary>
        /// Shaft description printed in gui.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Constructor for the <see cref="ConnectionStartShaftKind"/>.
        /// </summary>
        /// <param name="code">Code from the tables.</param>
        /// <param name="description">Description from the tables.</param>
        public ConnectionStartShaftKind(string code, string description)
        {
            this.Code = code;
            this.Description = description;
        }
    }

    /// <summary>
    /// Represents all posibile shaft types for Starting Pipe.
    /// </summary>
    public class ConnectionStartShaftOptions
    {
        /// <summary>
        /// All shafts G301.
        /// </summary>
        public static IEnumerable<ConnectionStartShaftKind> Options { get; }
        /// <summary>
        /// Default value - 7 HR shaft.
        /// </summary>
        public static ConnectionStartShaftKind HR { get; }

        /// <summary>
        /// Runs once before Options or HR is first read. If a table lookup throws here, every later
        /// use of this type fails with a type initialization error.
        /// </summary>
        static ConnectionStartShaftOptions()
        {
            var list = new List<ConnectionStartShaftKind>();
            // The HR entry goes in first because HR is taken from the head of the list below.
            list.Add(new ConnectionStartShaftKind("HR", G301.Instance.GetValue("7")));
            list.AddRange(G310.Instance.Keys.Select(x => new ConnectionStartShaftKind(x, G310.Instance.GetValue(x))));

            Options = list;
            // HR is the same instance as the first item of Options, so comparing by reference
            // against a list entry matches it.
            HR = list.First();
        }
    }
}
