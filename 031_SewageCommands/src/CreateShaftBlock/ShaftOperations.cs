/*
 * Builds a shaft symbol from a group of block references, either by fitting a circle through pipe
 * or Bauwerk block positions or by using a fixed selected diameter at the lowest SMP block. Both
 * paths read heights from the group. When no shaft block name is configured they draw a plain
 * Circle. Otherwise they insert the shaft block at the invert height through
 * CreateShaftBlockWithEntities, which scales it, snaps the diameter to an available size and fills
 * its attributes. Afterwards ArrangeAttributes runs over the group's blocks, and an optional
 * callback receives the diameter and a centre point. All database work uses the caller's
 * transaction.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using System;
using System.Collections.Generic;
using SewageCommands.Attributes;
using System.Linq;
using Teigha.Runtime;
using System.Diagnostics;
using CadPlugin.Common;

namespace SewageCommands.CreateShaftBlock
{
    /// <summary>
    /// Thrown when the group yields too few distinct positions to define a circle.
    /// </summary>
    public class NotEnoughPointsException : GeneralException
    {
        public NotEnoughPointsException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown by the circle geometry helpers when fewer than two points are given or the diameter
    /// cannot be computed.
    /// </summary>
    public class InvalidCirclePointsException : GeneralException
    {
        public InvalidCirclePointsException(string message) : base(message) { }
    }

    /// <summary>
    /// Named set of block references that belong to one shaft. Both creation methods read the scale
    /// from the first entry, so a group must hold at least one reference.
    /// </summary>
    public class ShaftGroup
    {
        public string ShaftName { get; private set; }

        public readonly List<BlockReference> BlockReferences = new List<BlockReference>();

        public ShaftGroup(string name)
        {
            ShaftName = name;
        }
    }

    public class ShaftOperations
    {
        /// <summary>
        /// Fits a circle to the group's positions, then creates a Circle or a shaft block. The
        /// circle comes from Bauwerk blocks when UseBauwerk is set, otherwise from pipe-in and
        /// pipe-out blocks. A cover block, when present, fixes the centre. Returns null when only a
        /// Circle is drawn. The out diameter is the fitted value, not the one snapped to available
        /// sizes.
        /// </summary>
        public static BlockReference CreateShaftTriangulation(TransactionWrapper tw, ShaftBlocksNames blockNames, ShaftGroup gr, out double diameter, Action<double, Point3d> executeWithDiameter = null)
        {
            // The new shaft block is later rescaled to match this X scale of the group's first
            // block.
            double existingScale = gr.BlockReferences[0].ScaleFactors.X;
            List<Point3d> points = new List<Point3d>();
            List<Point3d> bauwerkPoints = new List<Point3d>();
            BlockReference pipeOutBlock = null;
            BlockReference cover = null;
            List<BlockReference> pipeInBlocks = new List<BlockReference>();
            // One pass sorts blocks into Bauwerk positions, pipe positions (keeping the pipe-out
            // block and the inlet blocks) and the cover. If several covers exist, the last one
            // wins.
            foreach (BlockReference br in gr.BlockReferences)
            {
                string brName = br.Name;
                if (string.IsNullOrEmpty(brName))
                    continue;
                if (blockNames.UseBauwerk)
                {
                    if (brName == blockNames.Bauwerk?.BlockName)
                        bauwerkPoints.Add(br.Position);
                }
                else 
                {
                    if (brName == blockNames.PipeIn?.BlockName ||
                    brName == blockNames.PipeOut?.BlockName)
                    {
                        if (brName == blockNames.PipeOut?.BlockName)
                            pipeOutBlock = br;
                        else pipeInBlocks.Add(br);
                        points.Add(br.Position);
                    }
                }
                if (brName == blockNames.Cover?.BlockName)
                    cover = br;
            }
            // Ascending Z, so the unique-point filter below keeps the lowest pipe position at each
            // XY location. Bauwerk points keep their group order.
            points.Sort((p1, p2) => p1.Z.CompareTo(p2.Z));

            IList<Point3d> inputPoints;
            if (blockNames.UseBauwerk)
                inputPoints = getUniquePoints(bauwerkPoints);
            else inputPoints = getUniquePoints(points);
            Point3d circleCenter = new Point3d();
            diameter = 0;
            // With a cover, at least one point is needed; without one, at least two are needed,
            // otherwise this throws.
            if (!calculateCircleProperties(inputPoints, cover, ref circleCenter, ref diameter))
            {
                throw new NotEnoughPointsException("Not enough points to create a circle for shaft: <" + gr.ShaftName + ">. Has <" + gr.BlockReferences.Count + "> blocks, but only " + 
                inputPoints.Count + " calculation points");
            }

            // create shaft entities
            ShaftHeight shaftHeight = calculateShaftHeight(tw, gr.BlockReferences, blockNames);

            double arrangedAttributesHeight = 0;
            BlockReference shaftBlock = null;

            // no shaft block was selected for shaft, so only circle is drawn
            if(string.IsNullOrEmpty(blockNames.ShaftBlock?.BlockName))
            {
                // Plain circle at Z 0. No attributes are set, shaftBlock stays null, and the
                // attribute height passed on stays 0.
                Circle circle = tw.CreateEntity<Circle>();
                circle.Center = new Point3d(circleCenter.X, circleCenter.Y, 0);
                circle.Diameter = diameter;
                circle.Normal = Vector3d.ZAxis;
                MyLog.MyTraceSource.Warning("Circle is created for shaft: <" + blockNames.ShaftBlock?.ToString() + ">");
                executeWithDiameter?.Invoke(diameter, circle.Center);
            }
            // shaft block was selected
            else
            {
                // Without a pipe-out, the lowest inlet height serves as invert. With neither (e.g.
                // a Bauwerk group), the cover height (0 without a cover) stands in, giving depth 0.
                double minPipeOut = shaftHeight.PipeOutHeights.Count > 0 ? shaftHeight.PipeOutHeights.Min() : shaftHeight.PipeInHeights.DefaultIfEmpty(shaftHeight.CoverHeight).Min();
                // Without a cover, 0 is used as the cover height. Example: cover 105.20 and lowest
                // outlet 102.70 give depth 2.50.
                double coverHeight = shaftHeight.CoverExists ? shaftHeight.CoverHeight : 0;
                double depth = coverHeight - minPipeOut;
                bool coverIsValue = shaftHeight.CoverExists;
                bool minIsValue = shaftHeight.PipeOutHeights.Count > 0;
                // The out argument receives the diameter corrected to an available size, which is
                // then handed to ArrangeAttributes.
                shaftBlock = CreateShaftBlockWithEntities(tw, tw.Bt, tw.MS, blockNames, gr, existingScale,
                    circleCenter, diameter, out arrangedAttributesHeight, minPipeOut, coverHeight, depth,
                    coverIsValue, minIsValue);
                // Runs only after the block exists, because it writes into the new block's
                // attribute references.
                setParametersForInOutPipes(tw, blockNames, shaftBlock, pipeOutBlock, pipeInBlocks);
                // The callback gets the fitted diameter and the block position lifted to cover
                // height.
                executeWithDiameter?.Invoke(diameter, shaftBlock.Position.GetOnZ(coverHeight));
            }

            AttributesManager.ArrangeAttributes(tw, gr.BlockReferences,
               circleCenter, arrangedAttributesHeight);

            return shaftBlock;
        }

        /// <summary>
        /// Returns false when no circle can be defined. With a cover, the centre is the cover's XY
        /// at the first point's Z, and the radius is the plan distance to that first point (the
        /// lowest pipe point when pipes are used). Example: cover at (0,0) and first point at (3,4)
        /// give diameter 10. Without a cover, two or three points are passed to
        /// getCircleProperties.
        /// </summary>
        static bool calculateCircleProperties(IList<Point3d> points, BlockReference cover, ref Point3d center, ref double diameter)
        {
            bool success = true;

            if (points.Count > 0 && cover != null)
            {
                center = cover.Position.GetOnZ(points[0].Z);
                diameter = center.To2d().GetVectorTo(points[0].To2d()).Length;
                diameter *= 2;
            }
            else if (points.Count >= 2)
            {
                Point3d circleCenter;
                double circleDiameter;
                getCircleProperties(points, out circleCenter, out circleDiameter);
                center = circleCenter;
                diameter = circleDiameter;
            }
            else
                success = false;
            return success;
        }

        /// <summary>
        /// Writes the outlet height to tag A and the inlet heights to E1, E2 and so on. When an
        /// outlet exists, it also writes each inlet's angle to that inlet block's WINKEL attribute.
        /// With no outlet block, angles are measured against a reference point one unit along +X
        /// from the shaft position. Heights default to 2 decimals unless the tag's settings give a
        /// DecimalCount. Prefix and suffix are added when configured.
        /// </summary>
        static void setParametersForInOutPipes(Transaction tr, ShaftBlocksNames blockNames,
            BlockReference shaft, BlockReference pipeOutBlock, IEnumerable<BlockReference> pipeInBlocks)
        {
            Point3d center = shaft.Position;
            Point3d pipeOut = pipeOutBlock?.Position ?? center.Add(Vector3d.XAxis);

            // sort pipe in blocks by sewage flow direction pipe out -> center -> pipe in-
            List<(double Angle, BlockReference Block)> sortedInPipeBlocks = pipeInBlocks.
                Select(p => (Angle: CivilCalculations.PipeOutToInAngleDeg(center, pipeOut, p.Position), Block: p)).
                OrderBy(p => p.Angle).
                ToList();

            // The attribute variable is reused: it holds A's settings first, then each E tag's
            // settings in turn.
            ShaftBlockSettings settingForShaft = blockNames.ShaftBlock;
            ShaftBlockAttributeSettings attribute = null;
            if (settingForShaft.Attributes.ContainsKey("A"))
                attribute = settingForShaft.Attributes["A"];
            
            Dictionary<string, string> data = new Dictionary<string, string>();

            // set A point
            if (pipeOutBlock != null)
            {
                string pipeOutZValue = pipeOutBlock.Position.Z.ToStringInvariant(attribute?.DecimalCount ?? 2);
                data.Add("A", attribute?.Prefix + pipeOutZValue + attribute?.Suffix);
            }

            // set E points and angles
            int counter = 1;
            // Inlets are numbered in ascending angle order, so E1 is the inlet with the smallest
            // angle. Each tag is unique, so Dictionary.Add cannot collide.
            foreach(var pipeIn in sortedInPipeBlocks)
            {
                string attributeTag = "E" + counter;
                attribute = null;
                if (settingForShaft.Attributes.ContainsKey(attributeTag))
                    attribute = settingForShaft.Attributes[attributeTag];
                string value = pipeIn.Block.Position.Z.ToStringInvariant(attribute?.DecimalCount ?? 2);
                data.Add(attributeTag, attribute?.Prefix + value + attribute?.Suffix);
                counter++;
            }

            // Skipped when there is neither an outlet nor any inlet, which leaves the block's
            // attributes untouched.
            if(data.Any())
                shaft.SetAttributesValues(tr, data);

            // set out + in angles
            if (pipeOutBlock != null)
            {
                foreach (var pipeIn in sortedInPipeBlocks)
                {
                    string angle = pipeIn.Angle.ToStringInvariant(2);
                    pipeIn.Block.SetAttributeValue(tr, "WINKEL", angle);
                }
            }
        }

        /// <summary>
        /// Inserts the shaft block with its attributes at the centre's XY and the invert Z. It
        /// scales the block to the group's existing scale, then resizes the symbol to the nearest
        /// available diameter. Finally it writes cover height, invert, name and depth into the
        /// attributes. The corrected diameter leaves through correctedDiameter.
        /// </summary>
        static BlockReference CreateShaftBlockWithEntities(Transaction tr,
            BlockTable bt, BlockTableRecord modelSpace,
            ShaftBlocksNames blockNames,
            ShaftGroup gr,
            double existingScale,
            Point3d center, double diameter,
            out double correctedDiameter,
            double minPipeOut, double coverHeight, double depth, bool coverIsValue, bool minPipeOutIsValue)
        {
            // Step 1: create shaft block
            TempAttributeData data = new TempAttributeData() { attributeData = new Dictionary<string, string>() };

            ShaftBlockSettings shaftBlockSettings = blockNames.ShaftBlock;

            // The literal "None" is written when no cover or outlet height exists; SetAttribute
            // formats only doubles numerically.
            SetAttribute(shaftBlockSettings, "DECKELHOEHE", coverIsValue ? coverHeight : "None", ref data);
            SetAttribute(shaftBlockSettings, "SOHLHOEHE", minPipeOutIsValue ? minPipeOut : "None", ref data);
            SetAttribute(shaftBlockSettings, "BEZEICHNUNG", gr.ShaftName, ref data);
            SetAttribute(shaftBlockSettings, "TIEFE", depth, ref data);

            // The block table lookup by name must succeed; the name was already checked to be
            // non-empty by both callers.
            var shaftBlock = tr.GetObject(bt[blockNames.ShaftBlock.BlockName], OpenMode.ForRead) as BlockTableRecord;

            Point3d insertPoint = new Point3d(center.X, center.Y, minPipeOut);
            BlockReference br = createBlockReference(shaftBlock, modelSpace, tr, insertPoint);

            // set circle block scale
            double resultingScale = existingScale / br.ScaleFactors.X;
            Matrix3d scaling = Matrix3d.Scaling(resultingScale, br.Position);
            br.TransformBy(scaling);

            // Snapping happens after scaling, so the symbol's measured width already reflects the
            // group scale.
            correctedDiameter = setAvailableDiameter(diameter, blockNames.Diameters);

            MyLog.MyTraceSource.Warning($"Shaft <{gr.ShaftName}> has diameter {diameter.ToString("0.0000")}, corrected to {correctedDiameter.ToString("0.0000")}");
            Debug.WriteLine("Diameter set from: " + diameter.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + " to " + correctedDiameter.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
            // Resizing comes before filling text, because setBlockSymbolDiameter blanks and
            // restores the attribute text while it measures.
            setBlockSymbolDiameter(br, tr, correctedDiameter);
            setshaftBlockAttributesText(br, tr, data.attributeData);
            return br;
        }

        /// <summary>
        /// Creates the shaft at the lowest SMP block, using the configured SelectedDiameter instead
        /// of a fitted circle. A cover block and at least one SMP block are required, otherwise a
        /// NullReferenceException is thrown. The out diameter is the selected value. When a shaft
        /// block is created, its drawn size is still snapped to the available diameters.
        /// </summary>
        public static BlockReference CreateShaftFromDiameter(TransactionWrapper tw, ShaftBlocksNames blockNames, ShaftGroup gr, out double diameter, Action<double, Point3d> executeWithDiameter = null)
        {
            double existingScale = gr.BlockReferences[0].ScaleFactors.X;
            BlockReference cover = null;
            List<BlockReference> shafts = new List<BlockReference>();
            foreach (BlockReference br in gr.BlockReferences)
            {
                string brName = br.Name;
                if (string.IsNullOrEmpty(brName))
                    continue;
                if (brName == blockNames.Cover?.BlockName)
                    cover = br;
               else if (brName == blockNames.SMP?.BlockName)
                    shafts.Add(br);
          }

            if (cover == null)
                throw new NullReferenceException("Cover BlockReference was not added to group! Does selected cover Block <" + blockNames.Cover?.BlockName + "> has BEZEICHNUNG attribute?");
            else if (shafts.Count == 0)
                throw new NullReferenceException("SMP BlockReference was not added to group! BEZEICHNUNG attribute is invalid, or is not set for block <" + blockNames.SMP?.BlockName + ">?");

            // Lowest SMP position by Z; with equal heights the earliest block in the group is
            // kept, because only a strictly lower Z replaces it.
            Point3d minimalPoint = shafts.Aggregate(shafts[0].Position,
            (min, curr) => (min.Z > curr.Position.Z) ? curr.Position : min);

            Point3d circleCenter = new Point3d();
            diameter = blockNames.SelectedDiameter;

            double arrangedAttributesHeight = 0;
            BlockReference shaftBlock = null;

            // no shaft block was selected for shaft, so only circle is drawn
            if (string.IsNullOrEmpty(blockNames.ShaftBlock?.BlockName))
            {
                Circle circle = tw.CreateEntity<Circle>();
                circle.Center = new Point3d(minimalPoint.X, minimalPoint.Y, 0);
                circle.Normal = Vector3d.ZAxis;
                circle.Diameter = diameter;
                circleCenter = circle.Center;
                MyLog.MyTraceSource.Warning("Circle is created for shaft: <" + blockNames.ShaftBlock?.ToString() + ">");
            }
            // shaft block was selected
            else
            {
                // Both heights always exist here, so the attributes get numbers rather than
                // "None". Depth is cover Z minus the lowest SMP Z.
                double minPipeOut = minimalPoint.Z;
                double coverHeight = cover.Position.Z;
                double depth = coverHeight - minPipeOut;
                bool coverIsValue = true;
                bool minIsValue = true;
                shaftBlock = CreateShaftBlockWithEntities(tw, tw.Bt, tw.MS, blockNames, gr, existingScale,
                    minimalPoint, diameter, out arrangedAttributesHeight, minPipeOut, coverHeight, depth,
                    coverIsValue, minIsValue);
                circleCenter = shaftBlock.Position.GetOnZ(coverHeight);
            }
            // Unlike the triangulation path, the callback runs for both branches. It gets the
            // circle centre at Z 0 or the block position at cover height.
            executeWithDiameter?.Invoke(diameter, circleCenter);

            // Attributes are arranged around the lowest SMP point, not around the block position.
            AttributesManager.ArrangeAttributes(tw, gr.BlockReferences,
               minimalPoint, arrangedAttributesHeight);

            return shaftBlock;
        }

        /// <summary>
        /// Keeps the first point seen at each exact XY position, up to maxPoints, and ignores Z.
        /// Example: (0,0,5), (0,0,3), (1,0,2) gives (0,0,5) and (1,0,2). Comparison is exact, so
        /// points that differ by a tiny amount both count.
        /// </summary>
        static IList<Point3d> getUniquePoints(IList<Point3d> input, int maxPoints = 3)
        {
            int addedPoints = 0;
            List<Point3d> result = new List<Point3d>();
            foreach (var p in input)
            {
                bool add = true;
                foreach (var item in result)
                {
                    if (p.X == item.X && p.Y == item.Y)
                    {
                        add = false;
                        break;
                    }
                }
                if (add)
                {
                    result.Add(p);
                    addedPoints++;
                    if (addedPoints >= maxPoints)
                        break;
                }
            }
            return result;
        }

        /// <param name="points">Minimal 2 points</param>
        static void getCircleProperties(IList<Point3d> points, out Point3d center, out double diameter)
        {
            // Two points give a circle with them as diameter ends, and three give the
            // circumcircle. Any points past the third are ignored.
            if (points.Count < 2)
                throw new InvalidCirclePointsException("Minimum 2 points is required for circle");

            Point2d circleCenter;
            if (points.Count == 2)
                circleCenter = get2PointsCircleCenter(points[0], points[1]);
            else circleCenter = get3PointsCircleCenter(points[0], points[1], points[2]);
            // The centre is flattened to Z 0; only plan coordinates matter for the diameter.
            center = new Point3d(circleCenter.X, circleCenter.Y, 0);

            try
            {
                // The radius is the plan distance from the first point to the centre. Example:
                // (0,0) and (2,0) give centre (1,0) and diameter 2.
                double r = Math.Pow(points[0].X - center.X, 2) + Math.Pow(points[0].Y - center.Y, 2);
                r = Math.Sqrt(r);
                diameter = 2 * r;
            }
            catch (ArithmeticException)
            {
                InvalidCirclePointsException exception = new InvalidCirclePointsException("Diameter arithmetic error - circle cannot be created");
                exception.Data.Add("Point1", points[0]);
                exception.Data.Add("Point2", center);
                throw exception;
            }
        }

        static Point2d get2PointsCircleCenter(Point3d p1, Point3d p2)
        { return get2PointsCircleCenter(p1.X, p1.Y, p2.X, p2.Y); }

        static Point2d get2PointsCircleCenter(Point2d p1, Point2d p2)
        { return get2PointsCircleCenter(p1.X, p1.Y, p2.X, p2.Y); }

        /// <summary>
        /// Midpoint of the two points; used as the centre when a diameter is defined by its two
        /// ends.
        /// </summary>
        static Point2d get2PointsCircleCenter(double x1, double y1, double x2, double y2)
        {
            double x = (x1 + x2) / 2;
            double y = (y1 + y2) / 2;
            return new Point2d(x, y);
        }

        static Point2d get3PointsCircleCenter(Point3d p1, Point3d p2, Point3d p3)
        { return get3PointsCircleCenter(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y); }

        static Point2d get3PointsCircleCenter(Point2d p1, Point2d p2, Point2d p3)
        { return get3PointsCircleCenter(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y); }

        /// <summary>
        /// Circumcentre of three points. Collinear points make the divisor zero, giving infinity or
        /// NaN, which is turned into an exception. When x1 equals x2, x is taken from the first and
        /// third points.
        /// </summary>
        static Point2d get3PointsCircleCenter(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double y = 0;
            y = (x1 - x2) * (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3) - (x1 - x3) * (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2);
            y /= 2 * ((y1 - y3) * (x1 - x2) - (x1 - x3) * (y1 - y2));

            // Worked case: (0,0), (2,0), (0,2) give y = 8/8 = 1 and x = -4/-4 = 1. The centre is
            // (1,1), so the later diameter is about 2.828.
            double x = x1 != x2
                ? (x1 * x1 - x2 * x2 + y1 * y1 - y2 * y2 - 2 * y * (y1 - y2)) / (2 * (x1 - x2))
                : (x1 * x1 - x3 * x3 + y1 * y1 - y3 * y3 - 2 * y * (y1 - y3)) / (2 * (x1 - x3));

            if (double.IsInfinity(y) || double.IsNaN(y))
                throw new ArithmeticException("Not possible to create a circle!");
            if (double.IsInfinity(x) || double.IsNaN(x))
                throw new ArithmeticException("Not possible to create a circle!");
            return new Point2d(x, y);
        }

        /// <summary>
        /// Snaps a diameter to the closest entry of availableDiameters, which must hold at least
        /// one value in ascending order. Values at or below the first entry return the first, and
        /// values at or above the last return the last. When both neighbours are equally far, the
        /// larger is returned. Example: sizes 0.8, 1.0, 1.2 and value 0.93 give diffup 0.13 and
        /// diffdown 0.07, so the result is 1.0.
        /// </summary>
        static double setAvailableDiameter(double calculatedDiameter, double[] availableDiameters)
        {
            int availableDiamLength = availableDiameters.Length;
            if (calculatedDiameter <= availableDiameters[0])
            { return availableDiameters[0]; }
            else if (calculatedDiameter >= availableDiameters[availableDiamLength - 1])
            { return availableDiameters[availableDiamLength - 1]; }
            else
            {
                for (int i = 0; i < availableDiamLength - 1; i++)
                {
                    double down = availableDiameters[i];
                    double up = availableDiameters[i + 1];
                    // The half-open interval puts each value inside the range into exactly one
                    // pair. For an ascending list the loop therefore always returns before the
                    // final throw.
                    if (down <= calculatedDiameter && calculatedDiameter < up)
                    {
                        double diffup = calculatedDiameter - down;
                        double diffdown = up - calculatedDiameter;
                        if (diffup < diffdown)
                            return down;
                        else
                            return up;
                    }
                }
                throw new GeneralException("Must not reach here!");
            }
        }

        /// <summary>
        /// Collects the Z values of pipe-in, pipe-out and cover blocks, with each sorted ascending.
        /// Setting CoverHeight also marks CoverExists, so a group without a cover reports a height
        /// of 0 and CoverExists false. A block is matched against pipe-in first, so a name shared
        /// by several roles counts only once.
        /// </summary>
        static ShaftHeight calculateShaftHeight(Transaction tr, IEnumerable<BlockReference> brs, ShaftBlocksNames names)
        {
            ShaftHeight result = new ShaftHeight();
            foreach (var br in brs)
            {
                string brName = br.Name;
                if (brName == null)
                    continue;
                if (brName == names.PipeIn?.BlockName)
                    result.PipeInHeights.Add(br.Position.Z);
                else if (brName == names.PipeOut?.BlockName)
                    result.PipeOutHeights.Add(br.Position.Z);
                else if (brName == names.Cover?.BlockName)
                    result.CoverHeight = br.Position.Z;
            }
            result.PipeInHeights.Sort((p1, p2) => p1.CompareTo(p2));
            result.PipeOutHeights.Sort((p1, p2) => p1.CompareTo(p2));

            return result;
        }

        static BlockReference createBlockReference(BlockTableRecord block, BlockTableRecord modelSpace, Transaction tr,
            Point3d center)
        {
            // The reference is added to model space and the transaction before its attributes are
            // appended. Each attribute reference then belongs to a database-resident block.
            BlockReference result = new BlockReference(center, block.ObjectId);
            if (!modelSpace.IsWriteEnabled)
                modelSpace.UpgradeOpen();
            modelSpace.AppendEntity(result);
            tr.AddNewlyCreatedDBObject(result, true);
            // Each AttributeDefinition in the block definition becomes an AttributeReference
            // placed through the reference's BlockTransform. Other entities in the definition are
            // skipped.
            foreach (var id in block)
            {
                var attDef = tr.GetObject(id, OpenMode.ForRead) as AttributeDefinition;
                if (attDef != null)
                {
                    AttributeReference attRef = new AttributeReference();
                    Matrix3d m = result.BlockTransform;
                    attRef.SetAttributeFromBlock(attDef, m);
                    result.AttributeCollection.AppendAttribute(attRef);
                    tr.AddNewlyCreatedDBObject(attRef, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Scales the block about its position so its extents width equals newDiameter. It then
        /// puts each attribute back to its earlier height, position and text, and moves the
        /// attributes by the change in diameter along the direction to an attribute, minus the
        /// vector to that attribute.
        /// </summary>
        static void setBlockSymbolDiameter(BlockReference br, Transaction tr, double newDiameter)
        {
            Vector3d toAttribute;

            Vector3d unitVector = new Vector3d();
            bool firstFlag = false;

            List<Tuple<AttributeReference, double, Point3d, string>> existingattributes = new List<Tuple<AttributeReference, double, Point3d, string>>();

            foreach (ObjectId id in br.AttributeCollection)
            {
                var dbObj = tr.GetObject(id, OpenMode.ForWrite) as AttributeReference;

                existingattributes.Add(new Tuple<AttributeReference, double, Point3d, string>(
                    dbObj, dbObj.Height, dbObj.Position, dbObj.TextString));
                // Text is emptied before the extents are read, so attribute text does not count
                // toward the measured width.
                dbObj.TextString = "";

                if (!firstFlag)
                {
                    toAttribute = br.Position.GetVectorTo(dbObj.Position);

                    unitVector = toAttribute;
                }
            }

            // The current symbol diameter is taken as the width of the block's geometric extents
            // along X.
            double oldDiameter = Math.Abs(br.GeometricExtents.MaxPoint.X - br.GeometricExtents.MinPoint.X);

            double diurad = newDiameter - oldDiameter;

            Vector3d scaleVector = diurad * unitVector.GetNormal();

            // Example: an old width of 1.0 and a new diameter of 1.2 give a scale of 1.2. A zero
            // width would divide by zero.
            double resultingScale = newDiameter / oldDiameter;
            Matrix3d scaling = Matrix3d.Scaling(resultingScale, br.Position);
            br.TransformBy(scaling);

            // Restoring the saved values undoes what the scaling did to attribute height and
            // position, and brings the blanked text back.
            foreach (var item in existingattributes)
            {
                if (!item.Item1.IsWriteEnabled)
                    item.Item1.UpgradeOpen();
                item.Item1.Height = item.Item2;
                item.Item1.Position = item.Item3;
                item.Item1.TextString = item.Item4;
            }

            br.MoveAttributes(tr, scaleVector - unitVector);
        }

        /// <summary>
        /// Copies values into the attribute references whose tags appear in data. Tags without an
        /// entry keep their text, and each attribute is downgraded to read mode afterwards.
        /// </summary>
        static void setshaftBlockAttributesText(BlockReference br, Transaction tr, Dictionary<string, string> data)
        {
            foreach (ObjectId id in br.AttributeCollection)
            {
                var dbObj = (AttributeReference)tr.GetObject(id, OpenMode.ForWrite);
                string tag = dbObj.Tag;
                if (tag == null)
                    continue;

                if (data.ContainsKey(tag))
                    dbObj.TextString = data[tag];
                dbObj.DowngradeOpen();
            }
        }

        /// <summary>
        /// Adds one tag's formatted text to data. Doubles use the configured DecimalCount (1 by
        /// default), and other values use ToString. A missing prefix or suffix adds nothing. Adding
        /// the same tag twice throws, so each tag is set once per block.
        /// </summary>
        static void SetAttribute(ShaftBlockSettings settings, string attribute, object value, ref TempAttributeData data)
        {
            ShaftBlockAttributeSettings attributeSettings = null;
            if (settings.Attributes.ContainsKey(attribute))
                attributeSettings = settings.Attributes[attribute];
            string text;
            if (value is double number)
                text = number.ToStringInvariant(attributeSettings?.DecimalCount ?? 1, false);
            else text = value.ToString();
            data.attributeData.Add(attribute, attributeSettings?.Prefix + text + attributeSettings?.Suffix);
        }

        /// <summary>
        /// Heights read from a shaft group. CoverExists turns true only through the CoverHeight
        /// setter, which separates a real cover at Z 0 from no cover at all.
        /// </summary>
        class ShaftHeight
        {
            public bool CoverExists { get; private set; }
            double _coverHeight = 0;
            public double CoverHeight
            {
                get { return _coverHeight; }
                set
                {
                    CoverExists = true;
                    _coverHeight = value;
                }
            }

            public readonly List<double> PipeInHeights = new List<double>();
            public readonly List<double> PipeOutHeights = new List<double>();
        }

        /// <summary>
        /// Wrapper passed by ref to SetAttribute; callers must set attributeData before use.
        /// </summary>
        struct TempAttributeData
        {
            public Dictionary<string, string> attributeData;
        }
    }
}
