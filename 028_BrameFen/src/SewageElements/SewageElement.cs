using Isybau2015.Isybau2015.ReferenceTableEnums;
using System;

namespace BrameFen.SewageElements
{
    /// <summary>
    /// The base class for the other elements.  
    /// Implements <see cref="ISewageElement"/>
    /// </summary>
    public abstract class SewageElement : ISewageElement
    {
        /// <summary>
        /// Unique element ID for referencing
        /// </summary>
        public virtual int Id { get; set; }

        /// <summary>
        /// Element name (Haltung, Sonderbauwerk, etc.)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Material of the element - necessary to read <see cref="ISewageElement"/> that has 'RohrReibung' atribute in it.
        /// </summary>
        public string Material { get; set; } = "";

        /// <summary>
        /// <see cref="G105_Status"/>
        /// </summary>
        public G105_Status Status { get; set; } = G105_Status.geplant;
        /// <summary>
        /// Class constructor
        /// </summary>
        public SewageElement()
        {

        }

        /// <summary>
        /// Copy contructor
        /// </summary>
        /// <param name="se"></param>
        public SewageElement(SewageElement se)
        {
            // Id is copied as well, so a copy shares the original's Id.
            Name = se.Name;
            Material = se.Material;
            Id = se.Id;
            Status = se.Status;
        }

        #region Object Implementation

        /// <summary>
        /// Method checks equallity of the objects.
        /// </summary>
        /// <param name="obj">The other Object for checking.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only Name and Material take part, and a null Material counts as equal to an empty
            // one. Id and Status are not compared.
            if (!(obj is SewageElement))
                return false;
            else if (this == obj)
                return true;

            SewageElement se = (SewageElement)obj;
            SewageElement se1 = this;

            if (se1.Name != se.Name)
                return false;
            else if ( (se1.Material ?? "") != (se.Material ?? "") )
                return false;

            return true;
        }

        public static bool operator ==(SewageElement e1, SewageElement e2) {
            // Two nulls are equal. A null and a non-null are not.
            if (ReferenceEquals(e1, null))
                return ReferenceEquals(e1, e2);

            return e1.Equals(e2);
        }

        public static bool operator !=(SewageElement s1, SewageElement s2) {
            return !(s1 == s2);
        }

        /// <summary>
        /// Method sets the HashCode to bi unique for each type <see cref="SewageElement"/>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name?.GetHashCode() ?? 0) * 397) ^ (Material ?? "").GetHashCode();
            }
        }
        #endregion

        public override string ToString() => $"{GetType().Name}: '{Name}'";
    }
}
