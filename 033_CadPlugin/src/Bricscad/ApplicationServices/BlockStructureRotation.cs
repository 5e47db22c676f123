/*
 * Rotates a block reference, its attribute references, or both, about the block's insertion point.
 * BlockRotationParameters is built through one of three factories, and each factory fixes a
 * rotation mode: a relative angle, an absolute target angle, or aligning the block's X axis with a
 * given 2D direction. The Rotate extension asks the parameters for a delta in radians, measured
 * against the block's current Rotation. It then adds that delta to Rotation, applies a Z-axis
 * rotation matrix to each attribute, or does both, depending on the two flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Bricscad.ApplicationServices
{
    public class BlockRotationParameters
    {
        /// <summary>
        /// Selects how GetRotateByAngleRad turns angleDeg or directionX into a delta.
        /// </summary>
        enum RotationType
        {
            ByAngle,
            ToAngle,
            ToDirectionX
        }
        
        /// <summary>
        /// In degrees. It is a delta for ByAngle and an absolute target for ToAngle; it stays 0 for
        /// ToDirectionX, whose branch does not use it.
        /// </summary>
        private double angleDeg {set;get;}
        
        public bool RotateAttributes { set; get; }

        public bool RotateSymbol { set; get; }

        /// <summary>
        /// Only set and read for ToDirectionX.
        /// </summary>
        private Vector2d directionX { set; get; }
        RotationType rotationType { get; }

        /// <summary>
        /// Private, so instances come only from the factories, and each factory pairs the mode with
        /// its matching field.
        /// </summary>
        private BlockRotationParameters(RotationType t)
        {
            this.rotationType = t;
        }

        public static BlockRotationParameters CreateRotationBy(double angleDeltaDeg, bool rotateSymbol = true, bool rotateAttributes =true)
        {
            var r = new BlockRotationParameters(RotationType.ByAngle) { RotateSymbol = rotateSymbol, RotateAttributes = rotateAttributes };
            r.angleDeg = angleDeltaDeg;
            return r;
        }

        public static BlockRotationParameters CreateRotateTo(double newAngleDeg, bool rotateSymbol = true, bool rotateAttributes = true)
        {
            var r = new BlockRotationParameters(RotationType.ToAngle) { RotateSymbol = rotateSymbol, RotateAttributes = rotateAttributes };
            r.angleDeg = newAngleDeg;
            return r;
        }

        public static BlockRotationParameters CreateAlignDirection(Vector2d directionX, bool rotateSymbol = true, bool rotateAttributes = true)
        {
            var r = new BlockRotationParameters(RotationType.ToDirectionX) { RotateSymbol = rotateSymbol, RotateAttributes = rotateAttributes };
            r.directionX = directionX;
            return r;
        }

        /// <summary>
        /// Returns the radians to add to br.Rotation. ByAngle ignores the current rotation. Example
        /// for ToAngle: a target of 90° with a current rotation of π/6 (30°) gives π/2 − π/6 = π/3,
        /// a 60° turn.
        /// </summary>
        public double GetRotateByAngleRad(BlockReference br)
        {
            double angle = 0;

            double angleRad = Calculations.DegreesToRadians(angleDeg);

            switch (rotationType)
            {
                case RotationType.ByAngle:
                    angle = angleRad;
                    break;
                case RotationType.ToAngle:
                    angle = angleRad - br.Rotation;
                    break;
                case RotationType.ToDirectionX:
                    // The angle from the X axis to directionX, computed with MyUtilities vectors.
                    var angleMt = new MyUtilities.Geometry.Vector2d(1, 0)
                        .GetAngleRad(directionX.FromCADVector());
                    // A negative angle is shifted by 2π, so −π/2 becomes 3π/2; the delta to the
                    // current rotation is taken from this non-negative value.
                    angleMt += angleMt < 0 ? 2 * Math.PI : 0;
                    angle = angleMt - br.Rotation;
                    break;
            }

            return angle;
        }
    }

    public static class CADBlockReferenceExtensions
    {
        /// <summary>
        /// Rotates the block and/or its attributes around its insertion point,
        /// as specified by the rotation parameters.
        /// </summary>
        public static void Rotate(this BlockReference br, TransactionWrapper tw, BlockRotationParameters rParams)
        {
            // Both setting Rotation and transforming attributes need write access.
            if (!br.IsWriteEnabled) br.UpgradeOpen();

            double byAngle = rParams.GetRotateByAngleRad(br);
            

            // If both flags are false, nothing is rotated, although the reference has already been
            // upgraded to write.
            if (rParams.RotateAttributes && rParams.RotateSymbol)
            {
                br.Rotation += byAngle;
                // The attributes are turned by the same delta about the same insertion point, so
                // they stay in step with the symbol.
                RotateAttributesBy(tw, br, byAngle);
            }
            else if (rParams.RotateSymbol)
            {
                br.Rotation += byAngle;
            }
            else if (rParams.RotateAttributes)
            {
                RotateAttributesBy(tw, br, byAngle);
            }
        }

        /// <summary>
        /// Rotates the attributes by the specified angle around the block's insertion point.
        /// </summary>
        /// <param name="deltaAngleRad">angle in radians</param>
        private static void RotateAttributesBy(TransactionWrapper tw, BlockReference br, double deltaAngleRad)
        {
            Point3d origo = new Point3d();

            // for each attribute in a block, calculates its position relative to the first attribute
            List<Tuple<AttributeReference, Vector3d>> positions = new List<Tuple<AttributeReference, Vector3d>>();
            bool first = true;
            Vector3d origoTranslate = new Vector3d();
            foreach(var id in br.AttributeCollection)
            {
                var attr = tw.GetObjectRead<AttributeReference>(id);
                if (first)
                {
                    first = false;
                    origo = attr.Position;
                    origoTranslate = origo.GetAsVector().Negate();
                }
                var relPos = origoTranslate.Add(attr.Position.GetAsVector());
                positions.Add(new Tuple<AttributeReference, Vector3d>(attr, relPos));
            }

            // rotates the attributes around the block's insertion point
            if (positions.Any())
            {
                // This rotates about the Z axis through br.Position. For example, with π/2 an
                // attribute 1 unit to the right of the insertion point ends up 1 unit above it.
                var rotationMatrix = Matrix3d.Rotation(deltaAngleRad, Vector3d.ZAxis, br.Position);
                // Each attribute is reopened for write. A block without attributes skips this step
                // because of the Any check above.
                foreach (var id in br.AttributeCollection)
                {
                    var attr = tw.GetObjectWrite<AttributeReference>(id);
                    attr.TransformBy(rotationMatrix);
                }
            }
        }
    }
}
