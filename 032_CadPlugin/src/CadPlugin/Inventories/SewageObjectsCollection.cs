/*
 * Holds all pipes and shafts in two dictionaries keyed by Objektbezeichnung. AddObject sorts each
 * object by its runtime type and rejects a repeated name within the same kind. The same name may
 * still exist once as a pipe and once as a shaft. Lookups return null for unknown names, and
 * enumeration yields all pipes followed by all shafts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CadPlugin.Inventories;
using CadPlugin.Inventories.Pipes;
using CadPlugin.Inventories.Shafts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using MyUtilities.Geometry;
using System.Linq;

namespace CadPlugin.Inventories
{
    using Shafts;

    /// <summary>
    /// Aggregates all existing sewage objects. Pipes can be obtained or added by shafts.
    /// </summary>
    public class SewageObjectsCollection : IEnumerable<SewageObject>
    {
        public void AddObject(SewageObject o)
        {
            // The type tests run in order: pipes, then shafts, and any other type throws. A null o
            // fails both tests and then throws a NullReferenceException at o.GetType().
            if (o is Pipe)
            {
                // A repeated pipe name throws NotSupportedException instead of replacing the
                // stored pipe.
                if (!pipes.ContainsKey(o.Abwasser.Objektbezeichnung)) // BAZ!!
                    pipes.Add(o.Abwasser.Objektbezeichnung, o as Pipe);
                else
                    throw new NotSupportedException("Pipe already exists in collection!");

            }
            else if (o is Shaft)
            {
                if (!shafts.ContainsKey(o.Abwasser.Objektbezeichnung)) // BAZ!!
                    shafts.Add(o.Abwasser.Objektbezeichnung, o as Shaft);
                else
                    throw new NotSupportedException("Shaft already exists in collection!");
            }
            else
                throw new NotSupportedException($"Object of type {o.GetType()} is not supported!");
        }

        public void Clear()
        {
            pipes.Clear();
            shafts.Clear();
        }

        /// <summary>
        /// Gets shafts
        /// </summary>
        public IEnumerable<Shaft> GetShafts() => shafts.Values;
        /// <summary>
        /// Gets pipes
        /// </summary>
        public IEnumerable<Pipe> GetPipes() => pipes.Values;


        /// <summary>
        /// Gets shaft by its user name
        /// </summary>
        public Shaft GetShaft(string name)
        {
            // GetShaft returns null for a null name instead of passing it to the dictionary.
            if (name == null)
                return null;

            if (this.shafts.ContainsKey(name))
                return shafts[name];

            return null;
        }

        /// <summary>
        /// Gets pipe by its user name; returns null if pipes does not exist
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Pipe GetPipe(string name)
        {
            // There is no null check here, so a null name reaches ContainsKey, which throws
            // ArgumentNullException.
            if (this.pipes.ContainsKey(name))
                return pipes[name];

            return null;
        }

        private Dictionary<string, Pipe> pipes = new Dictionary<string, Pipe>();
        private Dictionary<string, Shaft> shafts = new Dictionary<string, Shaft>();

        public IEnumerator<SewageObject> GetEnumerator()
        {
            // Pipes are cast to SewageObject so that Concat can join them with the shafts. Within
            // each group, the order follows the dictionary's enumeration.
            return pipes.Values.Select(x => (SewageObject)x).Concat(shafts.Values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator yields the same sequence as the generic one.
            return pipes.Values.Select(x => (SewageObject)x).Concat(shafts.Values).GetEnumerator();
        }
    }
}
