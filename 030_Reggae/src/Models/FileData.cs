/*
 * Holds the top-level Data trees read for one file plus a list of line-type strings, and applies
 * whole-tree operations to them. The reset methods and property collection walk every node
 * depth-first through private recursive helpers. HasChanges reads only the root nodes, relying on
 * Data to carry change flags up from below. Equals matches roots by key and name, while ApplyFrom
 * copies values from another FileData onto nodes and properties matched by name, skipping anything
 * without a match.
 */
using System.Collections.Generic;
using System.Linq;

namespace Reggae.Models
{
    /// <summary>
    /// Holds all data for a given file
    /// </summary>
    public class FileData
    {
        public bool HasChanges
        {
            get
            {
                // Only roots are checked; a changed property deep in a tree is seen here because
                // each Data updates its own flag when a child's flag changes.
                return Data.Where(x => x.HasChangedProperties).Any();
            }
        } 

        public void ResetToDefaults()
        {
            foreach (var data in Data)
            {
                resetDefault(data);
            }
        }
        public void ResetToRegistry()
        {
            foreach (var data in Data)
            {
                resetRegistry(data);
            }
        }
        private void resetDefault(Data d)
        {
            foreach (var p in d.Properties)
            {
                // Assigning Value makes each property recompute IsRegistryDifferent, so the change
                // flags of the nodes update as a side effect.
                p.Value = p.DefaultValue;
            }
            foreach (var cd in d.Children)
            {
                resetDefault(cd);
            }
        }
        private void resetRegistry(Data d)
        {
            foreach (var p in d.Properties)
            {
                // After this, a property's difference flag clears wherever its comparer treats the
                // value and registry value as equal.
                p.Value = p.RegistryValue;
            }
            foreach (var cd in d.Children)
            {
                resetRegistry(cd);
            }
        }

        /// <summary>
        /// Returns a flat list in depth-first order, each node's own properties before those of its
        /// children.
        /// </summary>
        public IEnumerable<SingleProperty> GetAllProperties()
        {
            var prop = new List<SingleProperty>();
            foreach (var d in Data)
            {
                addProperties(prop, d);
            }
            return prop;
        }
        private void addProperties(List<SingleProperty> properties, Data data)
        {
            properties.AddRange(data.Properties);
            foreach (var d in data.Children)
            {
                addProperties(properties, d);
            }
        }        


        public List<string> Linetypes { get; } = new List<string>();
        public List<Data> Data { get; } = new List<Data>();

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as FileData;
            if (other == null)
                return false;

            // A count mismatch fails at once; otherwise each root must find an equal root with the
            // same Key and Name.
            if (Data.Count != other.Data.Count)
                return false;

            for(var i = 0;i < Data.Count;i++)
            {
                var d1 = Data[i];
                var d2 = other.Data.FirstOrDefault(x=>x.Key == d1.Key && x.Name == d1.Name);
                if (d2 == null || d1.Equals(d2) == false)
                    return false;
            }

            return true;
        }

        public void ApplyFrom(FileData src)
        {
            foreach (var ds in src.Data)
            {
                // Roots are matched by Name alone, unlike Equals, and the first match wins if
                // names repeat; source roots with no match are ignored.
                var d = Data.FirstOrDefault(x => x.Name == ds.Name);
                if (d != null)
                    applyFrom(d, ds);
            }
        }
        private void applyFrom(Data dst,Data src)
        {
            foreach (var ps in src.Properties)
            {
                var p = dst.Properties.FirstOrDefault(x => x.Name == ps.Name);
                if (p != null)
                {
                    p.Value = ps.Value;
                }
            }
            foreach (var cs in src.Children)
            {
                // Children are also matched by Name only, recursing so nested values are copied at
                // every depth.
                var c = dst.Children.FirstOrDefault(x => x.Name == cs.Name);
                if (c != null)
                {
                    applyFrom(c, cs);
                }
            }
        }
    }
}
