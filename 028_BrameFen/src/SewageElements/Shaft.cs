/*
 * Shaft element carrying its two center points, pipe in and out heights and size values that start
 * from KsoptDefaults.Current when constructed. The copy constructor copies these values, and
 * MoveShaft shifts both centers by one vector and both heights by the Z change. Equality compares
 * doubles with AreEqual and center points with !=.
 */
using BrameFen.Networks.NetworkItems;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using MyUtilities.Geometry;
using SewageUtilities;

namespace BrameFen.SewageElements
{
    public class Shaft : SewageElement
    {
        public G305_Aufbauform Shape { get; set; } = G305_Aufbauform.rund;

        public virtual Point3d CenterSMP
        {
            get { return _CenterSMP; }
            set
            {
                // PreSetNewSmp runs before the stored value changes, so it sees the old CenterSMP.
                PreSetNewSmp(value);
                _CenterSMP = value;
            }
        }
        public Point3d CenterDMP { get; set; }

        public double MinDelta { get; set; }
        public virtual double PipeOutHeight { get; set; }
        public double PipeInHeight { get; set; }
        /// <summary>
        /// Initializers read KsoptDefaults.Current when each shaft is created; later default
        /// changes do not touch existing shafts.
        /// </summary>
        public virtual double Diameter { get; set; } = KsoptDefaults.Current.ShaftDiameter;
        public virtual double DiameterCover { get; set; } = KsoptDefaults.Current.ShaftCoverDiameter;
        public double ConeDepth { get; set; } = KsoptDefaults.Current.ShaftConeDepth;
        public double TotalDepth { get; set; } = KsoptDefaults.Current.ShaftTotalDepth;

        private Point3d _CenterSMP = new Point3d();


        public Shaft() { }
        public Shaft(Shaft s) : base(s)
        {
            Diameter = s.Diameter;
            DiameterCover = s.DiameterCover;
            TotalDepth = s.TotalDepth;
            MinDelta = s.MinDelta;
            PipeOutHeight = s.PipeOutHeight;
            PipeInHeight = s.PipeInHeight;
            // Assigned through the setter, so the copy also runs PreSetNewSmp.
            CenterSMP = s.CenterSMP;
            CenterDMP = s.CenterDMP;
            ConeDepth = s.ConeDepth;
            Shape = s.Shape;
        }

        public void MoveShaft(Point3d newSmp)
        {
            // deltaZ is taken before CenterSMP moves: CenterSMP Z 100 to newSmp Z 98.5 gives -1.5,
            // so PipeInHeight 97 becomes 95.5 and CenterDMP moves by the same vector as CenterSMP.
            var deltaZ = newSmp.Z - CenterSMP.Z;
            var moveVector = CenterSMP.GetVectorTo(newSmp);
            CenterSMP = CenterSMP.Add(moveVector);
            CenterDMP = CenterDMP.Add(moveVector);
            PipeInHeight += deltaZ;
            PipeOutHeight += deltaZ;
        }

        private void PreSetNewSmp(Point3d smp)
        {
            var deltaZ = smp.Z - CenterSMP.Z;

        }

        public override bool Equals(object obj)
        {
            var s = obj as Shaft;
            if (s == null) return false;
            // obj is typed object here, so this compares references rather than calling the Shaft
            // operator.
            if (this == obj) return true;

            var s1 = s;
            var s2 = this;

            // Shape, Name and Id are not compared, so shafts differing only there are equal.
            if (!s2.TotalDepth.AreEqual(s1.TotalDepth)) return false;
            if (!s2.Diameter.AreEqual(s1.Diameter)) return false;
            if (!s2.DiameterCover.AreEqual(s1.DiameterCover)) return false;
            if (!s2.PipeInHeight.AreEqual(s1.PipeInHeight)) return false;
            if (!s2.PipeOutHeight.AreEqual(s1.PipeOutHeight)) return false;
            if (!s2.MinDelta.AreEqual(s1.MinDelta)) return false;
            if (s2.CenterSMP != s1.CenterSMP) return false;
            if (s2.CenterDMP != s1.CenterDMP) return false;

            return true;
        }

        public static bool operator ==(Shaft s1, Shaft s2)
        {
            // With s1 null the result is true only when s2 is null too; otherwise Equals decides,
            // returning false for a null s2.
            if ((object)s1 == null)
                return s1 == (object)s2;
            return s1.Equals(s2);
        }

        public static bool operator !=(Shaft s1, Shaft s2)
        {
            return !(s1 == s2);
        }
        public override int GetHashCode()
        {
            // Equals compares only values within tolerances, so none of them can feed the hash.
            return 0;
        }
    }
}
