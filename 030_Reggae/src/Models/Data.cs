/*
 * Builds a tree of nodes, each holding a key, name, header and help file, a list of SingleProperty
 * items and a list of child nodes. Adding a property or child subscribes this node to that item's
 * PropertyChanged. The handlers recompute HasChangedProperties from the node's own properties and
 * children, and raise a notification only when the flag flips, so a change moves up node by node
 * to the root. Dispose removes those subscriptions down the whole tree, and Equals compares
 * fields, then matches properties by name and children by key and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Reggae.Models.SingleProperty;

namespace Reggae.Models
{
    public class Data : Notify, IDisposable
    {
        public const string PathSeparator = " \\ ";

        /// <summary>
        /// Static counter shared by every Data; each new instance copies its current value into Id
        /// and then increments it, so ids follow creation order starting at 0.
        /// </summary>
        private static int _id = 0;

        public int Id = _id++;
        public string Key { get; set; }
        public string Name { get; set; }
        public string Header { get; set; }
        public string HelpFile { get; set; }
        public bool HasChangedProperties { get; private set; }

        public Data Parent { get; set; }
        private List<Data> _children = new List<Data>();
        private List<SingleProperty> _properties = new List<SingleProperty>();

        public void AddProperty(SingleProperty p)
        {
            // Sets the back-reference before subscribing; the changed flag is not recomputed here
            // and only updates when this property next raises IsRegistryDifferent.
            p.Parent = this;
            _properties.Add(p);

            p.PropertyChanged += P_PropertyChanged;
        }

        public IEnumerable<SingleProperty> Properties => _properties;
        public IEnumerable<Data> Children => _children;

        public void AddChild(Data d)
        {
            // Unlike AddProperty, this does not set d.Parent, so GetNamePath on the child only
            // climbs to this node if the caller sets Parent separately.
            _children.Add(d);
            d.PropertyChanged += D_PropertyChanged;
        }

        /// <summary>
        /// Reacts to any change raised by a child. The flag is then taken from the children and
        /// from this node's own properties.
        /// </summary>
        private void D_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any notification from a child triggers this check, including the child's own
            // HasChangedProperties change, which is how a flag set deep in the tree reaches the
            // root.
            var hasChildProperties = Children.Any(x => x.HasChangedProperties) || Properties.Any(x => x.IsRegistryDifferent);
            if (HasChangedProperties != hasChildProperties)
            {
                HasChangedProperties = hasChildProperties;
                OnPropertyChanged("HasChangedProperties");
            }
        }

        /// <summary>
        /// Only IsRegistryDifferent changes matter here. The flag is then taken from this
        /// node's own properties and from its children.
        /// </summary>
        private void P_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsRegistryDifferent":
                    // Same test as the child handler, so whichever event fires, the flag is true
                    // if any own property differs from the registry or any child reports changes.
                    var hasChildProperties = Properties.Any(x => x.IsRegistryDifferent) || Children.Any(x => x.HasChangedProperties);
                    if (HasChangedProperties != hasChildProperties)
                    {
                        HasChangedProperties = hasChildProperties;
                        OnPropertyChanged("HasChangedProperties");
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Recurses to the root and appends each name on the way back, so root "A" with child "B"
        /// gives "A \ B" using the default separator.
        /// </summary>
        public string GetNamePath(string separator = PathSeparator)
        {
            // This local shadows the Name property, which is why the own name is read through
            // this.Name.
            string Name = null;
            if (Parent != null)
            {
                Name = Parent.GetNamePath(separator);
                Name += separator + this.Name;
            }
            else
            {
                Name = this.Name;
            }

            return Name;
        }

        public override string ToString()
        {
            return Key + ":" + Name;
        }
        /// <summary>
        /// Detaches this node from its properties and children and disposes children recursively;
        /// the lists themselves are kept and outside subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            foreach (var p in Properties)
            {
                p.PropertyChanged -= P_PropertyChanged;
            }
            foreach(var d in Children)
            {
                d.PropertyChanged -= D_PropertyChanged;
                d.Dispose();
            }
        }

        /// <summary>
        /// Equal when key, name, header and help file match and every own property and child finds
        /// an equal counterpart in other.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Data;
            if (other == null)
                return false;

            if (Key != other.Key)
                return false;
            if (Name != other.Name)
                return false;
            if (Header != other.Header)
                return false;
            if (HelpFile != other.HelpFile)
                return false;

            for(var i = 0; i < _properties.Count; i++)
            {
                var p1 = _properties[i];               
                // Looks the counterpart up by name rather than position; when none exists p2 is
                // null and SingleProperty.Equals returns false for it.
                var p2 = other.Properties.FirstOrDefault(x => x.Name == p1.Name);
                if (p1 == null || p1.Equals(p2) == false)
                    return false;
            }
            for (var i = 0; i < _children.Count; i++)
            {
                var d1 = _children[i];
                // Children are matched on both Key and Name, then compared recursively through
                // this same method.
                var d2 = other.Children.FirstOrDefault(x => x.Key == d1.Key && x.Name == d1.Name);
                if (d2 == null || d1.Equals(d2) == false)
                    return false;
            }
            
            
            return true;
        }
    }
}
