/*
 * Groups the labels placed at one station along an object. It holds the anchor position vector and
 * the station distance, both fixed at construction. It also holds a list of
 * SingleDescriptionPosition entries, which starts empty and is filled by callers.
 */
using System.Collections.Generic;
using Teigha.Geometry;

namespace CadPlugin.Inventories.Drawers.DamageDescriptionAlignments
{
    public class StationDamageDescriptionAligned
    {
        public virtual double AngleDeg { get; set; }

        public virtual Point2d TopLeft { get; private set; }

        public virtual Point2d BottomLeft { get; private set; }

        public PositionVector Position { get; private set; }

        public Point3d PositionTextMerge { get; set; }

        public virtual IList<SingleDescriptionPosition> Texts { get; private set; }

        public double Distance { get; private set; }

        public StationDamageDescriptionAligned(PositionVector p, double distance)
        {
            Texts = new List<SingleDescriptionPosition>();
            this.Position = p;
            Distance = distance;
        }
    }
}
