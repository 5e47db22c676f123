/*
 * Walks the stations of one axis in order and formats the values the PDF table prints for the
 * current station. These are the name, the distance, the gap to the previous station, the width,
 * offset, height and gradient of one line per column group, and the height of the axis point.
 * PDFExporter builds it with the left and right line names the user picked, calls MoveToFirst
 * once, then alternates reading getters with MoveNext. Each line getter finds a line of the
 * current station by name and side, turns its start and end points into positions and renders the
 * result as culture-independent text.
 */
using System.Collections.Generic;
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler.PDFSupport
{
    public class PDFDataExtractor
    {
        /// <summary>
        /// Names of the lines picked for the left and right Boschung groups; a null or empty name
        /// makes those columns print empty text.
        /// </summary>
        private Axis axis;
        private string leftLine;
        private string rightLine;
        /// <summary>
        /// Created by MoveToFirst; every getter reads the current station through it, so
        /// MoveToFirst must run first.
        /// </summary>
        private IEnumerator<Station> enumerator;


        public PDFDataExtractor(Axis a, string leftLine, string rightLine)
        {
            this.axis = a;
            this.leftLine = leftLine;
            this.rightLine = rightLine;
        }

        private Station current => enumerator.Current;

        /// <summary>
        /// Distance of the station before the current one; it stays 0 until the first MoveNext, so
        /// the first station's difference equals its own distance.
        /// </summary>
        private double lastStationDistance;

        public bool MoveToFirst()
        {
            // Restarts from the first station on each call and returns false for an axis without
            // stations.
            enumerator = axis.GetAllStations().GetEnumerator();
            return enumerator.MoveNext();
        }
        public bool MoveNext()
        {
            // Saved before advancing, so DistanceDifference yields the step between the two
            // stations: 100.0 then 125.0 gives "25.000".
            lastStationDistance = current.DistanceOfStation;
            return enumerator.MoveNext();
        }
        public bool IsFinished()
        {
            return enumerator.Current != null;
        }

        public string ProfileName => current.Name;
        public string Distance => DoubleToString(current.DistanceOfStation);
        public string DistanceDifference => DoubleToString(current.DistanceOfStation - lastStationDistance);

        /// <summary>
        /// Boschung groups use the line picked for that side and print empty text when none was
        /// picked. Fahrbahn groups use the default left or right names from
        /// Settings.BasicObjectsNames. GetHohe and GetNeigung choose lines the same way.
        /// </summary>
        public string GetBreite(DataGroup group)
        {
            string name = "";
            DisplaySide side = DisplaySide.MIDDLE;
            switch (group)
            {
                case DataGroup.BoschungLinks:
                    if (string.IsNullOrEmpty(leftLine))
                        return "";

                    name = leftLine;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.FahrbahnLinks:
                    name = Settings.BasicObjectsNames.DefaultLAName;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.BoschungRechts:
                    if (string.IsNullOrEmpty(rightLine))
                        return "";
                    name = rightLine;
                    side = DisplaySide.RIGHT;
                    break;
                case DataGroup.FahrbahnRechts:
                    name = Settings.BasicObjectsNames.DefaultRAName;
                    side = DisplaySide.RIGHT;
                    break;
            }

            var line = current.GetLineForEdit(name, side);
            var a = current.GetPointPosition(line.StartPoint, side);
            var b = current.GetPointPosition(line.EndPoint, side);
            if(a.X > b.X)
            {
                var t = a;
                a = b;
                b = t;
            }
            // This is the horizontal span only, whatever the point order: end points at X -3.5 and
            // -7.25 give "3.750".
            var width = System.Math.Abs(a.X - b.X);

            return DoubleToString(width);
        }

        /// <summary>
        /// Horizontal offset of one end of a line. Fahrbahn groups prefer the picked line of their
        /// side and fall back to the default line name only when none was picked.
        /// </summary>
        public string GetAbstand(DataGroup group)
        {
            string name = "";
            DisplaySide side = DisplaySide.MIDDLE;
            switch (group)
            {
                case DataGroup.BoschungLinks:
                    if (string.IsNullOrEmpty(leftLine))
                        return "";

                    name = leftLine;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.FahrbahnLinks:
                    if (!string.IsNullOrEmpty(leftLine))
                        name = leftLine;
                    else
                        name = Settings.BasicObjectsNames.DefaultLAName;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.BoschungRechts:
                    if (string.IsNullOrEmpty(rightLine))
                        return "";
                    name = rightLine;
                    side = DisplaySide.RIGHT;
                    break;
                case DataGroup.FahrbahnRechts:
                    if (!string.IsNullOrEmpty(rightLine))
                        name = rightLine;
                    else
                        name = Settings.BasicObjectsNames.DefaultRAName;
                    side = DisplaySide.RIGHT;
                    break;

            }

            var line = current.GetLineForEdit(name, side);
            var a = current.GetPointPosition(line.StartPoint, side);
            var b = current.GetPointPosition(line.EndPoint, side);

            Format066Holder.Point2D k = a;
            // The end point is used for both Boschung groups and for Fahrbahn groups without a
            // picked line. The start point remains only for a Fahrbahn group whose side has a
            // picked line.
            if (group == DataGroup.BoschungLinks || group == DataGroup.BoschungRechts || (group == DataGroup.FahrbahnLinks && string.IsNullOrEmpty(leftLine)) || (group == DataGroup.FahrbahnRechts && string.IsNullOrEmpty(rightLine)))
                k = b;

            var distance = k.X;
            // Left-side offsets are negated, so a left point at X -6.2 prints as "6.200".
            if (side == DisplaySide.LEFT)
                distance *= -1;



            return DoubleToString(distance);
        }

        /// <summary>
        /// The endpoints are ordered by X, and the Y of the one with the larger X is returned:
        /// (-7.0, 102.1) and (-3.5, 103.0) give "103.000".
        /// </summary>
        public string GetHohe(DataGroup group)
        {
            string name = "";
            DisplaySide side = DisplaySide.MIDDLE;

            switch (group)
            {
                case DataGroup.BoschungLinks:
                    if (string.IsNullOrEmpty(leftLine))
                        return "";
                    name = leftLine;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.FahrbahnLinks:
                    name = Settings.BasicObjectsNames.DefaultLAName;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.BoschungRechts:
                    if (string.IsNullOrEmpty(rightLine))
                        return "";
                    name = rightLine;
                    side = DisplaySide.RIGHT;
                    break;
                case DataGroup.FahrbahnRechts:
                    name = Settings.BasicObjectsNames.DefaultRAName;
                    side = DisplaySide.RIGHT;
                    break;

            }

            var line = current.GetLineForEdit(name, side);
            var a = current.GetPointPosition(line.StartPoint, side);
            var b = current.GetPointPosition(line.EndPoint, side);
            if (a.X > b.X)
            {
                var t = a;
                a = b;
                b = t;
            }

            var height = b.Y;

            return DoubleToString(height);
        }

        /// <summary>
        /// Fahrbahn groups print a signed percentage; Boschung groups print a ratio such as 1:1.5.
        /// </summary>
        public string GetNeigung(DataGroup group)
        {
            string name = "";
            DisplaySide side = DisplaySide.MIDDLE;

            switch (group)
            {
                case DataGroup.BoschungLinks:
                    if (string.IsNullOrEmpty(leftLine))
                        return "";
                    name = leftLine;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.FahrbahnLinks:
                    name = Settings.BasicObjectsNames.DefaultLAName;
                    side = DisplaySide.LEFT;
                    break;
                case DataGroup.BoschungRechts:
                    if (string.IsNullOrEmpty(rightLine))
                        return "";
                    name = rightLine;
                    side = DisplaySide.RIGHT;
                    break;
                case DataGroup.FahrbahnRechts:
                    name = Settings.BasicObjectsNames.DefaultRAName;
                    side = DisplaySide.RIGHT;
                    break;

            }

            var line = current.GetLineForEdit(name, side);
            var a = current.GetPointPosition(line.StartPoint, side);
            var b = current.GetPointPosition(line.EndPoint, side);


            if (group == DataGroup.FahrbahnRechts || group == DataGroup.FahrbahnLinks)
                return GetPercent(a, b);
            else
                return GetRatio(a, b);
        }

        /// <summary>
        /// Writes the incline as a ratio with 1 on the smaller side. x becomes the vertical rise
        /// and y the horizontal run, both as magnitudes, and the larger is divided by the smaller.
        /// Rise 2 and run 3 give y = 1.5 and "1:1.5"; rise 3 and run 2 give "1.5:1".
        /// </summary>
        private string GetRatio(Format066Holder.Point2D p1, Format066Holder.Point2D p2)
        {
            double slope = AngleBetweenPoint(p1.X, p2.X, p1.Y, p2.Y);

            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;

            double diagonal = System.Math.Sqrt(dx * dx + dy * dy);

            double x = System.Math.Sin(slope) * diagonal;
            double y = System.Math.Cos(slope) * diagonal;
            x = System.Math.Abs(x);
            y = System.Math.Abs(y);

            double factor = 0;

            if (x <= y)
            {
                factor = 1 / x;
                y = y * factor;

                string yval = "";
                // A fractional part below boundary prints as a whole number, so 2.04 shows "1:2"
                // while 2.5 shows "1:2.5".
                if (System.Math.Abs(y - (int)y) < boundary)
                    yval = ((int)y).ToString();
                else yval = DoubleToString1Decimal(y);
                return "1" + ":" + yval;
            }
            else
            {
                factor = 1 / y;
                x = x * factor;
                string xval = "";
                if (System.Math.Abs(x - (int)x) < boundary)
                    xval = ((int)x).ToString();
                else xval = DoubleToString1Decimal(x);
                return xval + ":" + "1";
            }
        }
        /// <summary>
        /// Percentage is tan of the segment angle times 100, printed with one decimal after a sign
        /// and a space.
        /// </summary>
        private string GetPercent(Format066Holder.Point2D p1, Format066Holder.Point2D p2)
        {
            double alpha = AngleBetweenPoint(p1.X, p2.X, p1.Y, p2.Y);


            string sign = "";

            double dalpha = alpha * 180 / System.Math.PI;

            dalpha = System.Math.Tan(alpha) * 100;

            // When the start point lies at the axis (|X| ≤ 0.0001), plus means the end point is
            // higher; otherwise plus means the start point is higher. Example: (0, 100.00) to
            // (3.5, 99.93) gives tan -0.02, printed "- 2.0".
            if (System.Math.Abs(p1.X) > 0.0001)
            {
                if (p1.Y > p2.Y)
                    sign = "+ ";
                else
                    sign = "- ";
            }
            else
            {
                if (p2.Y > p1.Y)
                    sign = "+ ";
                else
                    sign = "- ";
            }

            dalpha = System.Math.Abs(dalpha);

            return sign + DoubleToString1Decimal(dalpha);
        }

        /// <summary>
        /// Radians from atan of dy/dx, so the result lies between -π/2 and π/2; the parameter order
        /// is x1, x2, y1, y2. A segment with dx exactly 0 returns π/2 instead of dividing by zero.
        /// Example: (0, 0) to (4, 1) gives atan(0.25) ≈ 0.245.
        /// </summary>
        private static double AngleBetweenPoint(double x1, double x2, double y1, double y2)
        {
            double angle = 0;

            x2 -= x1;
            x1 = 0;

            y2 -= y1;
            y1 = 0;

            if (x2 == 0)
                return System.Math.PI / 2;

            angle = System.Math.Atan(y2 / x2);

            return angle;
        }

        /// <summary>
        /// Y of the point named "A" on the middle side of the current station, which PDFExporter
        /// prints in the single axis column.
        /// </summary>
        public string GetAchseHohe()
        {
            var line = current.GetPointPosition("A", DisplaySide.MIDDLE);

            return DoubleToString(line.Y);
        }

        private const double boundary = 0.1;

        /// <summary>
        /// Three decimals with a dot separator whatever the system culture: 12.5 becomes "12.500".
        /// </summary>
        private static string DoubleToString(double val)
        {
            return val.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string DoubleToString1Decimal(double val)
        {
            return val.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Column groups of the table. The line-based getters have no case for Achse; its column is
    /// filled through GetAchseHohe.
    /// </summary>
    public enum DataGroup
    {
        BoschungLinks,
        FahrbahnLinks,
        BoschungRechts,
        FahrbahnRechts,
        Achse
    }
}
