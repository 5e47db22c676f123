/*
 * Derives the radius of a vertical curve at a profile point from its two neighbouring points and
 * its Length. The radius is written into current.Radius, and a ParaCurveDiagnostics holding the
 * construction points is returned. Stations serve as X and heights as Y, so the two grade legs
 * meet at the middle point. Calculate treats Length as the chord between the tangent points, while
 * Calculate1 steps half the Length along each leg and intersects lines through those points. Draw
 * can then put this construction on a layer per station.
 */
using CadPlugin.Common;
using FileConverter.Models.LandXML.Profiles;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using SharedUtilities.Geometry;
using System;
using System.Drawing;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;

namespace FileConverter.Helpers
{
    /// <summary>
    /// ReferencePoint11 and ReferencePoint21 are the tangent points on the back and forward legs,
    /// and ReferencePoint12 and ReferencePoint22 are the second points of the lines through them.
    /// Results from the short-length exit set only HasIntersection = false and Message, leaving
    /// Current null.
    /// </summary>
    internal class ParaCurveDiagnostics
    {
        public double Station => Current.Station;
        /// <summary>
        /// Reading Layer requires Current to be set, since the name is built from its station.
        /// </summary>
        public string Layer => "LandXML_ParaCurve_" + Station.ToStringInvariant(2);

        public LandXMLProfile Previous { get; set; }
        public LandXMLProfile Current { get; set; }
        public LandXMLProfile Next { get; set; }

        public Point2d ReferencePoint11 { get; set; }
        public Point2d ReferencePoint12 { get; set; }
        public Point2d ReferencePoint21 { get; set; }
        public Point2d ReferencePoint22 { get; set; }
        public Point2d IntersectionPoint { get; set; }

        public bool HasIntersection { get; set; }
        public string Message { get; set; }


        public ParaCurveDiagnostics()
        {
        }


        public void Draw(TransactionWrapper tr)
        {
            // Returning first also keeps Draw from reading Layer, Previous, Current or Next, which
            // the short-length results never fill.
            if (!HasIntersection)
                return;

            string applicationLayerName = Layer;

            try
            {
                CADLayerHelper.AddLayerIfDoesntExist(tr.Db, applicationLayerName);
            }
            catch (Exception ex)
            {
                // A layer creation failure is rethrown with the layer name and the inner stack
                // trace in its message, and the original exception is kept as the inner exception.
                throw new Exception("Error creating layer " + applicationLayerName + ". " + ex.StackTrace, ex);
            }


            var p1 = new Point2d(Previous.Station, Previous.Height);
            var p2 = new Point2d(Current.Station, Current.Height);
            var p3 = new Point2d(Next.Station, Next.Height);


            var draw = System.Drawing.Color.Red;
            var lPrevioysCurrent = tr.CreateEntity<Line>();
            lPrevioysCurrent.Layer = applicationLayerName;
            lPrevioysCurrent.Color = Color.FromColor(draw);
            lPrevioysCurrent.StartPoint = p1.To3d(0.0);
            lPrevioysCurrent.EndPoint = p2.To3d(0.0);

            var lCurrentNext = tr.CreateEntity<Line>();
            lCurrentNext.Layer = applicationLayerName;
            lCurrentNext.Color = Color.FromColor(draw);
            lCurrentNext.StartPoint = p2.To3d(0.0);
            lCurrentNext.EndPoint = p3.To3d(0.0);



            var circle = tr.CreateEntity<Circle>();
            circle.Layer = applicationLayerName;
            circle.Color = Color.FromColor(System.Drawing.Color.Orange);
            circle.Center = p2.To3d(0.0);
            circle.Radius = Current.Length;


            // Reference lines for parallels
            draw = System.Drawing.Color.Yellow;
            var r1 = tr.CreateEntity<Line>();
            r1.Layer = applicationLayerName;
            r1.Color = Color.FromColor(draw);
            r1.StartPoint = ReferencePoint11.To3d(0.0);
            r1.EndPoint = ReferencePoint12.To3d(0.0);

            var r2 = tr.CreateEntity<Line>();
            r2.Layer = applicationLayerName;
            r2.Color = Color.FromColor(draw);
            r2.StartPoint = ReferencePoint21.To3d(0.0);
            r2.EndPoint = ReferencePoint22.To3d(0.0);


            // Reference points for parallels
            var rp1 = tr.CreateEntity<DBPoint>();
            rp1.Layer = applicationLayerName;
            rp1.Color = Color.FromColor(System.Drawing.Color.Purple);
            rp1.Position = ReferencePoint11.To3d(0.0);

            var rp2 = tr.CreateEntity<DBPoint>();
            rp2.Layer = applicationLayerName;
            rp2.Color = Color.FromColor(System.Drawing.Color.Purple);
            rp2.Position = ReferencePoint12.To3d(0.0);

            var rp3 = tr.CreateEntity<DBPoint>();
            rp3.Layer = applicationLayerName;
            rp3.Color = Color.FromColor(System.Drawing.Color.MediumPurple);
            rp3.Position = ReferencePoint21.To3d(0.0);

            var rp4 = tr.CreateEntity<DBPoint>();
            rp4.Layer = applicationLayerName;
            rp4.Color = Color.FromColor(System.Drawing.Color.MediumPurple);
            rp4.Position = ReferencePoint22.To3d(0.0);



            // Marks the centre: the blue circle has the computed Current.Radius, the cyan line
            // joins the profile point to the centre, and green lines join each tangent point to
            // the centre.
            if (HasIntersection)
            {
                draw = System.Drawing.Color.Green;

                var intersectionPoint = tr.CreateEntity<DBPoint>();
                intersectionPoint.Layer = applicationLayerName;
                intersectionPoint.Position = IntersectionPoint.To3d(0.0);

                var ci = tr.CreateEntity<Circle>();
                ci.Layer = applicationLayerName;
                ci.Color = Color.FromColor(System.Drawing.Color.Blue);
                ci.Center = IntersectionPoint.To3d(0.0);
                ci.Radius = Current.Radius;

                var intersection = tr.CreateEntity<Line>();
                intersection.Layer = applicationLayerName;
                intersection.Color = Color.FromColor(System.Drawing.Color.Cyan);
                intersection.StartPoint = new Point3d(Current.Station, Current.Height, 0.0);
                intersection.EndPoint = new Point3d(IntersectionPoint.X, IntersectionPoint.Y, 0.0);



                // Reference lines for parallels
                var intersectionR1 = tr.CreateEntity<Line>();
                intersectionR1.Layer = applicationLayerName;
                intersectionR1.Color = Color.FromColor(draw);
                intersectionR1.StartPoint = ReferencePoint11.To3d(0.0);
                intersectionR1.EndPoint = IntersectionPoint.To3d(0.0);

                var intersectionR2 = tr.CreateEntity<Line>();
                intersectionR2.Layer = applicationLayerName;
                intersectionR2.Color = Color.FromColor(draw);
                intersectionR2.StartPoint = ReferencePoint21.To3d(0.0);
                intersectionR2.EndPoint = IntersectionPoint.To3d(0.0);
            }
        }
    }

    /// <summary>
    /// Both methods write current.Radius only when they produce a centre and leave it unchanged
    /// otherwise.
    /// </summary>
    internal class ParaCurveRadiusCalculator
    {
        /// <summary>
        /// Solution based on intercensting two parallel lines and adding radius to the diagonal. Works only for angles in 0-90 degree
        /// </summary>
        public static ParaCurveDiagnostics Calculate1(LandXMLProfile previous, LandXMLProfile current, LandXMLProfile next)
        {
            var p1 = new MyUtilities.Geometry.Point2d(previous.Station, previous.Height);
            var p2 = new MyUtilities.Geometry.Point2d(current.Station, current.Height);
            var p3 = new MyUtilities.Geometry.Point2d(next.Station, next.Height);

            MyUtilities.Geometry.Vector2d v1 = p1.GetVectorTo(p2);
            MyUtilities.Geometry.Vector2d v2 = p2.GetVectorTo(p3);


            var u1 = v1.GetUnitVector();
            var u2 = v2.GetUnitVector();

            // Lengths under 0.0001 end the calculation without touching current.Radius; the
            // returned object has no profile points, so Draw ignores it.
            if (current.Length < .0001)
                return new ParaCurveDiagnostics
                {
                    HasIntersection = false,
                    Message = $"Length {current.Length:0.00} is too small."
                };

            // 1.) Offset base points l distance in unit vector direction retrived from 
            //     the samplepoint
            var length = current.Length / 2.0;
            // The tangent points lie half the Length back along the incoming leg and half forward
            // along the outgoing leg, both measured from p2; for Length = 20, each is 10 units
            // from p2.
            var offsetPoint1 = p2.Add(u1 * length * -1.0);
            var offsetPoint2 = p2.Add(u2 * length);

            // 2.) Get reference points

            v1 = v1.Rotate(90);
            v2 = v2.Rotate(90);

            var referencePoint11 = offsetPoint1.Add(v1);
            var referencePoint12 = offsetPoint2.Add(v2);

            // 3.) Calculate intersection between the two parallel lines, which will 
            //     be the center of the circle with the radius same as axis profile point
            var l1 = new Line2dParameters(offsetPoint1, referencePoint11);
            var l2 = new Line2dParameters(offsetPoint2, referencePoint12);

            var spc = new ParaCurveDiagnostics
            {
                Current = current,
                Previous = previous,
                Next = next,
                ReferencePoint11 = CADGraphicsConverter.ToCADPoint(offsetPoint1),
                ReferencePoint21 = CADGraphicsConverter.ToCADPoint(offsetPoint2),
                ReferencePoint12 = CADGraphicsConverter.ToCADPoint(referencePoint11),
                ReferencePoint22 = CADGraphicsConverter.ToCADPoint(referencePoint12)
            };

            bool hasIntersection = true;
            // Slopes within 1e-5 count as parallel, and two vertical lines land here too because
            // both K equal double.MaxValue. Message is set, IntersectionPoint stays default and
            // current.Radius is left unchanged.
            if (Math.Abs(l1.K - l2.K) < 1e-5)
            {
                hasIntersection = false;
                spc.HasIntersection = false;
                spc.Message = "Lines are parallel.";
            }

            MyUtilities.Geometry.Point2d intersection = new MyUtilities.Geometry.Point2d();
            if (hasIntersection)
            {
                spc.HasIntersection = true;
                // https://sciencing.com/calculate-point-intersection-two-linear-equations-8451013.html
                // A leg with zero grade gives a vertical line (K double.MaxValue, N its x).
                var x = l1.K == double.MaxValue ? l1.N : l2.K == double.MaxValue ? l2.N : (l1.N - l2.N) / (l2.K - l1.K);
                var y = l1.K == double.MaxValue ? l2.K * x + l2.N : l1.K * x + l1.N;

                intersection = new MyUtilities.Geometry.Point2d(x, y);
                var vector = p2.GetVectorTo(intersection);
                // The radius is the distance from the profile point p2 to the centre, not from a
                // tangent point.
                var radius = vector.Length;
                current.Radius = radius;


                spc.IntersectionPoint = CADGraphicsConverter.ToCADPoint(intersection);
            }


            return spc;
        }

        /// <summary>
        /// Solution based on law of sine. Given that the length is defining a straight 
        /// hypotenuse this takes into account the previous and next point to calculate 
        /// the appropriate curve length.
        /// </summary>
        public static ParaCurveDiagnostics Calculate(LandXMLProfile previous, LandXMLProfile current, LandXMLProfile next)
        {
            var p1 = new MyUtilities.Geometry.Point2d(previous.Station, previous.Height);
            var p2 = new MyUtilities.Geometry.Point2d(current.Station, current.Height);
            var p3 = new MyUtilities.Geometry.Point2d(next.Station, next.Height);

            MyUtilities.Geometry.Vector2d v1 = p1.GetVectorTo(p2);
            MyUtilities.Geometry.Vector2d v2 = p2.GetVectorTo(p3);

            var u1 = v1.GetUnitVector();
            var u2 = v2.GetUnitVector();

            if (current.Length < .0001)
                return new ParaCurveDiagnostics
                {
                    HasIntersection = false,
                    Message = $"Length {current.Length:0.00} is too small."
                };


            // 1.) Offset base points l distance in unit vector direction retrived from 
            //     the samplepoint
            var alpha = v1.Negate().GetAngleRad(v2); // Angle between the two directions

            // With Length as the chord, r = Length / (2·sin(alpha/2)) is the tangent length and l
            // = r·tan(alpha/2) is the radius. Example: alpha = 90° and Length = 10 give r = l ≈
            // 7.071, and the chord 2·7.071·sin 45° returns 10. As alpha nears π, l grows very
            // large.
            var l = current.Length / (2.0 * Math.Cos(alpha / 2.0));
            var r = current.Length / (2.0 * Math.Cos((Math.PI / 2.0) - (alpha / 2.0)));

            // The tangent points sit r back along the incoming leg and r forward along the
            // outgoing one.
            var offsetPoint1 = p2.Add(u1 * r * -1.0);
            var offsetPoint2 = p2.Add(u2 * r);

            // 2.) Get reference points
            v1 = u1.Rotate(-90);
            v2 = u2.Rotate(-90);

            var referencePoint11 = offsetPoint1.Add(v1 * l);
            var referencePoint12 = offsetPoint2.Add(v2 * l);

            var spc = new ParaCurveDiagnostics
            {
                Current = current,
                Previous = previous,
                Next = next,
                ReferencePoint11 = CADGraphicsConverter.ToCADPoint(offsetPoint1),
                ReferencePoint21 = CADGraphicsConverter.ToCADPoint(offsetPoint2),
                ReferencePoint12 = CADGraphicsConverter.ToCADPoint(referencePoint11),
                ReferencePoint22 = CADGraphicsConverter.ToCADPoint(referencePoint12)
            };

            spc.HasIntersection = true;
            // The centre is taken as referencePoint11 with radius l; referencePoint12 is only
            // stored for drawing, and no line intersection is computed here.
            var intersection = referencePoint11;
            current.Radius = l;
            spc.IntersectionPoint = CADGraphicsConverter.ToCADPoint(intersection);


            return spc;
        }
    }
}
