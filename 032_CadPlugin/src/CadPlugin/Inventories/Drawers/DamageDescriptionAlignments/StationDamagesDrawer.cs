/*
 * Base for drawers that lay out and draw damage labels at stations along an object. All spacing
 * values are static and derived from TextHeight, so setting TextHeight once rescales every drawer.
 * Subclasses implement the alignment and the text drawing. The shared DrawDamageStationAndClass
 * draws the station number above a leader line and a boxed maximum damage class below it. Every
 * entity it creates is added to the caller's list.
 */
using CadPlugin.Common;
using CadPlugin.Inventories.Colors;
using CadPlugin.Inventories.Damages;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.Drawers.DamageDescriptionAlignments
{
    public abstract class StationDamagesDrawer
    {
        private static double __TextHeight;
        public static double TextHeight
        {
            get => __TextHeight;
            // Heights under 0.05 are replaced by 0.1. The backing field must be written before the
            // derived values, because they read TextHeight. With 0.5 this gives padding 0.15,
            // offset 0.375, text distance 0.3375, station distance 0.1875, underline distance
            // 0.075 and class padding 0.1.
            set
            {
                var v = value;
                if (v < 0.05)
                    v = 0.1;

                __TextHeight = v;
                TextPadding = TextHeight * 0.3;
                TextOffset = TextHeight * 0.75;
                TextDistance = (TextOffset) * 0.9;
                StationDistance = TextOffset / 2;
                StationUnderlineDistance = TextPadding / 2;
                DamageClassPadding = TextHeight * 0.2;
            }
        }

        protected static double TextPadding
        {
            get; private set;
        }

        public SewageObject SewageObject { get; private set; }
        protected static double TextOffset { get; private set; }
        protected static double TextDistance { get; private set; }
        protected static double StationDistance { get; private set; }
        protected static double StationUnderlineDistance { get; private set; }
        protected static double DamageClassPadding { get; private set; }

        /// <summary>
        /// Sets the default through the setter so the derived spacings are not left at zero.
        /// </summary>
        static StationDamagesDrawer()
        {
            TextHeight = 0.5;
        }

        public abstract StationDamageDescriptionAligned AlignStationTexts(double stationDistance, double radius, PositionVector position, IEnumerable<SingleDamage> damages);

        /// <summary>
        /// When 3D drawing is off, passes points through GetOnZ(0). It does this for both the
        /// Teigha and the MyUtilities point types.
        /// </summary>
        protected class AdjustHeight
        {
            bool draw3d = true;
            public AdjustHeight(bool draw3d)
            {
                this.draw3d = draw3d;
            }

            public Point3d GetPoint(Point3d pt)
            {
                if (!draw3d)
                    return pt.GetOnZ(0);
                return pt;
            }

            public MyUtilities.Geometry.Point3d GetPoint(MyUtilities.Geometry.Point3d pt)
            {
                if (!draw3d)
                    return pt.GetOnZ(0);
                return pt;
            }
        }

        public abstract IEnumerable<Entity> DrawText(TransactionData data, StationDamageDescriptionAligned station, bool draw3d);

        /// <summary>
        /// The station text is first placed at station.Position and measured. It is then shifted
        /// left by its width plus StationDistance and up by its height plus
        /// StationUnderlineDistance. The line runs from that left offset to stationPosition, and
        /// the class box hangs below the line's start.
        /// </summary>
        protected void DrawDamageStationAndClass(TransactionData data, StationDamageDescriptionAligned station, 
            AdjustHeight adjustZ,
            List<Entity> entities,
            Point3d stationPosition,
            DamageClass maxDamageClass)
        {
            
            // draw station
            var stationText = DoubleHelper.ToStringInvariant(station.Distance, 2);
            var t = new MText();
            var l = new Line();
            // The text and line are appended to the block and registered with the transaction, so
            // they are committed with it.
            data.Btr.AppendEntity(t);
            data.Btr.AppendEntity(l);

            data.Tr.AddNewlyCreatedDBObject(t, true);
            data.Tr.AddNewlyCreatedDBObject(l, true);

            entities.Add(t);
            entities.Add(l);

            t.Contents = stationText;
            t.TextHeight = TextHeight;
            
            t.Location = adjustZ.GetPoint(station.Position.Position.ToCADPoint());
            // Extents are read after contents and height have been set, so tW and tH reflect the
            // final text size.
            var t_ext = t.GeometricExtents;
            var tW = t_ext.MaxPoint.X - t_ext.MinPoint.X;
            var tH = t_ext.MaxPoint.Y - t_ext.MinPoint.Y;

            l.StartPoint = adjustZ.GetPoint(stationPosition.Add(new Vector3d(-tW - StationDistance, 0, 0)));
            l.EndPoint = adjustZ.GetPoint(stationPosition);
            t.TransformBy(Matrix3d.Displacement(new Vector3d(-tW - StationDistance, StationUnderlineDistance + tH , 0)));

            // classP lies StationUnderlineDistance below the line's left end and is the top-left
            // corner of the class box.
            var classP = l.StartPoint.Add(new Vector3d(0, -StationUnderlineDistance, 0));
            var mDmgClassText = data.CreateEntity<MText>();
            var pDmgClassText = data.CreateEntity<Teigha.DatabaseServices.Polyline>();
            entities.Add(mDmgClassText);
            entities.Add(pDmgClassText);
            mDmgClassText.Contents = DamageClassConverter.ToString(maxDamageClass);
            mDmgClassText.TextHeight = TextHeight;
            var m_ext = mDmgClassText.GeometricExtents;
            var mW = m_ext.MaxPoint.X - m_ext.MinPoint.X;

            // With TextHeight 0.5 the padding is 0.1, so the box is 0.7 high and 0.2 wider than
            // the measured class text.
            var polyWidth = DamageClassPadding * 2 + mW;
            var polyHeight = DamageClassPadding * 2 + TextHeight;
            mDmgClassText.Location = classP.Add(new Vector3d(DamageClassPadding, -DamageClassPadding, 0));
            mDmgClassText.Location = adjustZ.GetPoint(mDmgClassText.Location);
            // The polyline takes 2D vertices, so its height comes from Elevation, which is set
            // from the adjusted Z of classP.
            pDmgClassText.AddPoints(new[] { classP.GetAs2d(), classP.Add(new Vector3d(polyWidth, 0, 0)).GetAs2d(),
                classP.Add(new Vector3d(polyWidth, -polyHeight, 0)).GetAs2d(),
                classP.Add(new Vector3d(0, -polyHeight, 0)).GetAs2d()
            });
            pDmgClassText.Elevation = adjustZ.GetPoint(classP).Z;
            // The box outline carries the damage-class color; the text inside keeps its own color.
            pDmgClassText.Color = ColorAssociations.GetDamageClassColor(maxDamageClass);
            pDmgClassText.LineWeight = LineWeight.LineWeight030;
            pDmgClassText.Closed = true;
        }
    }
}
