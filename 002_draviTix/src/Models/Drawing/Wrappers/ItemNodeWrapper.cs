using System;
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.Models.Drawing.Wrappers
{
    /// <summary>
    /// Wrapper for <see cref="NASItemNode"/> vrapping additional data needed per drawing
    /// Should not be used outside of this specific drawing logic
    /// </summary>
    class ItemNodeWrapper
    {
        public string Id => this.Source.Id;
        public NASItemNode Source { get;  }

        public bool IsDrawn { get; set; }

        public ItemNodeWrapper(NASItemNode source)
        {
            this.Source = source;
        }

        /// <summary>
        /// The hash comes from the Id alone, so wrappers with the same Id land in the same bucket.
        /// Id must not be null.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Equality against another wrapper is judged by Id, matching GetHashCode's basis;
        /// a NASItemNode argument is compared with the Source.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj is ItemNodeWrapper other)
                return Id == other.Id;
            return Source.Equals(obj as NASItemNode);
        }

        public override string ToString()
        {
            return $"Item: {Id} ({Source.GetType().Name})";
        }
    }
}
