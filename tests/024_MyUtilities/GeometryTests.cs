/*
 * Tests the geometry helpers (vector rotation, matrices, arc centres, slope, plane height, tangent
 * points), HSL colour conversion, invariant number formatting and parsing, and ComboBox2's
 * selection by value.
 */
using System;
using System.Drawing;
using MyUtilities.Drawing;
using MyUtilities.Forms;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using Xunit;

namespace Tests.MyUtilities
{
    public class GeometryTests
    {
        [Fact]
        public void RotationAboutZTurnsXAxisIntoYAxis()
        {
            // The angle is in degrees.
            Vector3d v = Vector3d.XAxis.Rotate(Vector3d.ZAxis, 90);
            Assert.Equal(Vector3d.YAxis, v);
        }

        [Fact]
        public void LocalAxisMatrixMapsPointsAndItsInverseMapsThemBack()
        {
            // Local axes turned by 90 degrees about Z, origin at (10, 20, 5).
            Matrix3d m = Matrix3d.Create(Vector3d.YAxis, Vector3d.XAxis.Negate(), Vector3d.ZAxis, new Point3d(10, 20, 5));
            // Local (1, 2, 3) maps to origin + 1·Y + 2·(−X) + 3·Z = (10 − 2, 20 + 1, 5 + 3) = (8,
            // 21, 8).
            Point3d world = m.Transform(new Point3d(1, 2, 3));
            Assert.Equal(new Point3d(8, 21, 8), world);
            Assert.Equal(new Point3d(1, 2, 3), m.CreateInverted().Transform(world));
            // Vectors ignore the offset.
            Assert.Equal(new Vector3d(0, 1, 0), m.Transform(Vector3d.XAxis));
            // A scale of zero along y is singular, so inverting it throws.
            Assert.Throws<InvalidOperationException>(() => Matrix3d.CreateScale(new Vector3d(1, 0, 1)).CreateInverted());
        }

        [Fact]
        public void TranslationThenScaleAppliesInThatOrder()
        {
            // The translation is applied first: (1, 1, 0) becomes (2, 1, 0), then scaled by 2
            // gives (4, 2, 0); the other order would give (3, 2, 0).
            Matrix3d m = Matrix3d.Multiply(Matrix3d.CreateTranslation(new Vector3d(1, 0, 0)), Matrix3d.CreateScale(new Vector3d(2, 2, 2)));
            Assert.Equal(new Point3d(4, 2, 0), m.Transform(new Point3d(1, 1, 0)));
        }

        [Fact]
        public void CalculationsGiveArcCentreSlopeAndPlaneHeight()
        {
            // All three points lie on the circle of radius 2 about the origin.
            Point2d c = global::MyUtilities.Helpers.Calculations.GetArcCenter(new Point2d(2, 0), new Point2d(0, 2), new Point2d(-2, 0));
            Assert.Equal(new Point2d(0, 0), c);
            // Horizontal length 5 and height change 2.5 give 0.5, which is positive though z is
            // negative; compared to 9 decimals.
            Assert.Equal(0.5, new Vector3d(3, 4, -2.5).GetSlope(), 9);
            // The plane through these points is z = x, so at (5, 5) the height is 5.
            double h = global::MyUtilities.Helpers.Calculations.PointHeightInPlane(new Point3d(0, 0, 0), new Point3d(10, 0, 10), new Point3d(0, 10, 0), new Point2d(5, 5));
            Assert.Equal(5, h, 9);
        }

        [Fact]
        public void ArcCentreOfPointsWhereTheFirstTwoShareX()
        {
            // The first two points share x = 0, so the chord between them is vertical; the centre
            // is still the origin.
            Point2d c = global::MyUtilities.Helpers.Calculations.GetArcCenter(new Point2d(0, 2), new Point2d(0, -2), new Point2d(2, 0));
            Assert.Equal(new Point2d(0, 0), c);
        }

        [Fact]
        public void TangentPointsOfAVerticalAndAHorizontalTangent()
        {
            // From (1, 1) the tangents to the unit circle are x = 1 and y = 1.
            var t = GeometryCalculation.GetTangentPointsWithPoint(new Point2d(0, 0), 1, new Point2d(1, 1));
            // The first tangent point is (1, 0), on x = 1, and the second is (0, 1), on y = 1.
            Assert.Equal((new Point2d(1, 0), new Point2d(0, 1)), (t.Item1, t.Item2));
        }

        [Fact]
        public void ColourConvertsToHslAndBack()
        {
            Color c = Color.FromArgb(255, 200, 40, 120);
            HSLColor hsl = c.ToHSL();
            Color back = hsl.ToRGB();
            // ToRGB truncates, so a channel may come back one lower.
            Assert.InRange(c.R - back.R, 0, 1);
            Assert.InRange(c.G - back.G, 0, 1);
            Assert.InRange(c.B - back.B, 0, 1);
            // Equality of HSLColor allows a hue difference of 0.005.
            Assert.Equal(new HSLColor(hsl.Hue + 0.005f, hsl.Saturation, hsl.Luminance), hsl);
        }
    }

    public class InvariantNumberTests
    {
        [Fact]
        public void FormatsAndParsesWithThePointWhateverTheCulture()
        {
            Assert.Equal("1234.57", 1234.567.ToStringInvariant(2, noInteger: false));
            // Rounded to two decimals; with true the thousands are grouped by a comma.
            Assert.Equal("1,234.57", 1234.567.ToStringInvariant(2, true));
            Assert.Equal("2.500", 2.5.ToStringInvariant(3));
            Assert.True(DoubleHelper.TryParseDoubleInvariant("-3.25", out double d));
            Assert.Equal(-3.25, d);
            // A comma decimal and trailing characters are rejected.
            Assert.False(DoubleHelper.TryParseDoubleInvariant("3,25x", out _));
            // A difference of 1e-8 counts as equal and 1e-3 does not.
            Assert.True(1.0.AreEqual(1.00000001));
            Assert.False(1.0.AreEqual(1.001));
        }
    }

    public class ComboBox2Tests
    {
        [Fact]
        public void SelectsByValueRaisesTheEventAndPaints()
        {
            using (var cb = new ComboBox2())
            {
                cb.SetItems(new[] { Tuple.Create("A", "first"), Tuple.Create("B", "second") });
                int raised = 0;
                cb.SelectedValueChanged += (s, e) => raised++;
                // Selecting by value sets the index and raises the event exactly once.
                cb.SelectedValue = "B";
                Assert.Equal(1, cb.SelectedIndex);
                Assert.Equal(1, raised);
                // An unknown value clears the selection to −1.
                cb.SelectedValue = "none";
                Assert.Equal(-1, cb.SelectedIndex);
                // Drawing runs the paint code; the test passes as long as nothing throws.
                using (var bmp = new Bitmap(cb.Width, cb.Height))
                    cb.DrawToBitmap(bmp, new Rectangle(0, 0, cb.Width, cb.Height));
            }
        }
    }
}
