/*
 * Carries one damage label to be drawn: its position, text, damage class, text color and rotation.
 * The rotation is stored in radians.
 */
using System;
using Teigha.Colors;
using Teigha.Geometry;

namespace CadPlugin.Inventories.Drawers.DamageDescriptionAlignments
{
    public class SingleDescriptionPosition
    {
        public virtual Point3d Position { get; set; }

        public virtual string Text { get; set; }

        public DamageClass DamageClass { get; set; }

        public double MiddleTextDistance { get; set; }

        public Teigha.Colors.Color TextColor { get; set; }

        public double RotationRad { get; set; }

        /// <summary>
        /// Degree view of RotationRad. Setting 90 stores π/2 (about 1.5708), and reading converts
        /// back.
        /// </summary>
        public double RotationDeg
        {
            get => RotationRad * 180.0 / Math.PI;
            set => RotationRad = value * Math.PI / 180.0;
        }
    }
}
