/*
 * Lays out and draws the damage entries of one inspection station as images. AlignStationTexts
 * gives each drawn damage a slot in a row along the X axis beside the object and stores the pipe
 * direction as an angle in degrees. DrawText then lets the image wrapper and the base class emit
 * entities for those slots. It moves or rotates all of them together by the chosen ImageAlignment,
 * reading what alignment stored.
 */
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Drawers;
using CadPlugin.Inventories.Drawers.DamageDescriptionAlignments;
using CadPlugin.Inventories.Linetypes;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageTextAlignments.StationDamageDrawerManagerTypes
{
    class DamageImageDrawer : StationDamagesDrawer
    {
        private CadImageDrawerWrapper imageDrawWrapper;

        protected readonly ImageAlignment imageAlignment;


        public DamageImageDrawer(CadImageDrawerWrapper cadWrapper, ImageAlignment alignment =  ImageAlignment.PerpendicularToPipe) : base()
        {
            imageDrawWrapper = cadWrapper;
            imageAlignment = alignment;
        }

        /// <summary>
        /// Hours turn clockwise at 30 degrees each, so 3 gives -90 degrees, about -1.5708 radians.
        /// </summary>
        private static double ClockPositionToAngleRad(int clock)
        {
            var degree = -clock * 30;
            return degree * System.Math.PI / 180.0;
        }

        public override StationDamageDescriptionAligned AlignStationTexts(double stationDistance, double radius,
            PositionVector position, IEnumerable<SingleDamage> damages)
        {
            var damagesList = damages.Where(x => x.IsDrawn).ToList();
            var stationDesc = new StationDamageDescriptionAligned(position, stationDistance);

            int count = damagesList.Count;

            Vector3d yDirection = Vector3d.YAxis;
            Vector3d xDirection = Vector3d.XAxis;
            double textHeight = TextHeight;
            double textCountTotalHeight = count * (TextHeight + TextPadding) - TextPadding;
            double textOffsetH = TextHeight + TextPadding;
            var directY = yDirection;
            double radiusTopPlusTextOffset = TextOffset + radius;

            // The anchor sits unrotated on the X axis at radius plus TextOffset from the station;
            // DrawText applies the pipe angle later.
            stationDesc.PositionTextMerge =
                position.Position.Add(
                xDirection.FromCADVector().Multiply(radiusTopPlusTextOffset))
                .ToCADPoint();

            var PTM = stationDesc.PositionTextMerge.FromCADPoint();
            Point3d positionRotCircle = PTM.Add(directY.FromCADVector().Negate().Multiply(TextHeight / 2.0)).ToCADPoint();

            foreach (var damage in damagesList)
            {
                var descPos = new SingleDescriptionPosition
                {
                    Text = damage.GetDisplayText(),
                    DamageClass = damage.DamageClass,
                    RotationRad = 0,
                    Position = new Point3d(positionRotCircle.X, positionRotCircle.Y, position.Position.Z)
                };
                stationDesc.Texts.Add(descPos);
                // Slots step right by TextHeight + TextPadding. With radius 0.5, offset 0.3,
                // height 1 and padding 0.2, they start at 0.8, 2.0 and 3.2, half a height below
                // the anchor.
                positionRotCircle = positionRotCircle.Add(xDirection.MultiplyBy(textOffsetH));

            }



            var dir = new Vector3d(position.Direction.X, position.Direction.Y, 0);
            // GetAngleTo is unsigned, so the sign flip and the half turn below set the side; this
            // local holds radians. Direction (1,0) gives -90 degrees, and (1,-1) gives -135 + 180
            // = 45.
            var angleDeg = directY.GetAngleTo(dir);

            if (position.Direction.X > 0)
                angleDeg *= -1;

            if (position.Direction.Y < 0)
                angleDeg += System.Math.PI;

            stationDesc.AngleDeg = angleDeg * 180.0 / System.Math.PI;

            return stationDesc;
        }

        public override IEnumerable<Entity> DrawText(TransactionData data, StationDamageDescriptionAligned station, bool draw3d)
        {
            List<Entity> result = new List<Entity>();
            AdjustHeight adjust = new AdjustHeight(draw3d);
            var point3 = station.Position.Position;
            point3 = adjust.GetPoint(point3);
            imageDrawWrapper.DrawDamages(data, result, station, TextHeight, TextHeight);
            // Max needs at least one text, since it throws on an empty sequence; the marker shows
            // the station's highest damage class.
            DrawDamageStationAndClass(data, station, adjust, result, point3.ToCADPoint(), station.Texts.Max(x => x.DamageClass));

            Matrix3d XF = new Matrix3d();
            double angle = station.AngleDeg * System.Math.PI / 180.0;
            switch (imageAlignment)
            {
                case ImageAlignment.Horizontal:

                    // Horizontal leaves entities unrotated and shifts them by the rotated anchor
                    // offset minus the unrotated one, so the row lands where rotation would move
                    // it.
                    var v1 = point3.GetVectorTo(station.PositionTextMerge.FromCADPoint());
                    var p = v1.GetAsPoint();
                    var v = v1.ToCADVector().RotateBy(angle, Vector3d.ZAxis);
                    v1 = p.GetVectorTo(v.FromCADVector().GetAsPoint());
                    XF = Matrix3d.Displacement(v1.ToCADVector());
                    break;
                case ImageAlignment.PerpendicularToPipe:
                    // Pivots on the unadjusted station position, not on point3.
                    XF = Matrix3d.Rotation(angle, Vector3d.ZAxis, station.Position.Position.ToCADPoint());


                    break;
                default:
                    break;
            }


            Entity   ent;
            // The station marker is transformed along with the images.
            foreach (var ent2 in result)
            {
                ent = ent2;
                ent.TransformBy(XF);
            }

            return result;
        }
    }
}
