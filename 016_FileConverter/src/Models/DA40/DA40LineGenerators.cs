/*
 * Writes and reads DA40 fixed-column text records. The generators fill a character buffer field by
 * field at set column offsets, producing 80-column 040 section lines and 35-column 021 lines; the
 * reader slices a line at the same 040 offsets and reports parse failures with the line index and
 * raw text. PrepareLine must run before any Add method, since it clears the buffer and writes the
 * record code and defaults.
 */
using FileConverter.Helpers;
using Teigha.Geometry;

namespace FileConverter.Models.DA40
{
    class DA40LineGeneratorBase
    {
        char[] buffer;
        protected DA40LineGeneratorBase(int bufferSize = 80)
        {
            buffer = new char[bufferSize];
        }

        /// <summary>
        /// Overwrites from the given column; padding only widens values, so a longer value also
        /// covers the following columns, and writing past the buffer end throws.
        /// </summary>
        protected void Write(string text, int startIndex)
        {
            for (int i = 0; i < text.Length; i++)
            {
                buffer[i + startIndex] = text[i];
            }
        }

        /// <summary>
        /// A new buffer holds '\0' characters, so Clear is what makes blank columns spaces.
        /// </summary>
        protected void Clear()
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = ' ';
            }
        }

        /// <summary>
        /// Formats with the given decimals and right-aligns to the field width; magnitudes below
        /// 0.0001 become plain 0, e.g. 0.00005 at width 10 is nine spaces then 0.
        /// </summary>
        protected static string FormatDouble(double d, int decimals, int padding)
        {
            var asString = d.ToStringInvariant(decimals);
            if (Math.Abs(d) < 0.0001)
            {
                asString = "0";
            }
            asString = asString.PadLeft(padding, ' ');
            return asString;
        }

        protected string GetLineInternal() => string.Join("", buffer);
    }

    /// <summary>
    /// This class creates a string 040 line in DA40 format.
    /// Has builder methods.
    /// </summary>
    class DA40SectionLineGenerator : DA40LineGeneratorBase
    {
        public DA40SectionLineGenerator() : base(80) { }

        /// <summary>
        /// Sets "040", axis 1 and zero station, length, radius and parameter; direction and point
        /// columns stay blank until their Add methods run.
        /// </summary>
        public DA40SectionLineGenerator PrepareLine()
        {
            Clear();
            Write("040", 0);
            AddAxis(1);
            AddStation(0);
            AddLength(0);
            AddArcRadius(0);
            AddClothoideParameterStation(0);
            return this;
        }

        public DA40SectionLineGenerator AddAxis(int index)
        {
            // Right-aligned to two columns and cut to two characters: 5 becomes " 5", 123 becomes
            // "12".
            var asString = index.ToString().PadLeft(2, ' ').Substring(0, 2);
            Write(asString, 3);
            return this;
        }

        public DA40SectionLineGenerator AddStation(double station)
        {
            var asString = FormatDouble(station, 3, 10);
            Write(asString, 5);
            return this;
        }

        public DA40SectionLineGenerator AddLength(double station)
        {
            var asString = FormatDouble(station, 3, 8);
            Write(asString, 15);
            return this;
        }

        public DA40SectionLineGenerator AddArcRadius(double radius)
        {
            var asString = FormatDouble(radius, 4, 12);
            Write(asString, 23);
            return this;
        }

        /// <summary>
        /// Angle against the Y axis, with negative results wrapped by adding 360, then converted to
        /// gon.
        /// </summary>
        public DA40SectionLineGenerator AddDirectionAngle(Vector2d direction)
        {
            var dir = CADGraphicsConverter.FromCADVector(direction);
            var rawValue = dir.GetAngleDeg(MyUtilities.Geometry.Vector2d.YAxis);
            if (rawValue < 0)
                rawValue += 360;
            var value = AngleConverter.DegToGon(rawValue);
            var asString = FormatDouble(value, 7, 12);
            Write(asString, 44);
            return this;
        }

        public DA40SectionLineGenerator AddClothoideParameterStation(double parameter)
        {
            var asString = FormatDouble(parameter, 3, 9);
            Write(asString, 35);
            return this;
        }

        public DA40SectionLineGenerator AddPoint(Point2d p)
        {
            var x = FormatDouble(p.X, 3, 12);
            var y = FormatDouble(p.Y, 3, 12);
            Write(x, 56);
            Write(y, 68);

            return this;
        }

        public string GetLine()
        {
            var result = GetLineInternal();
            return result;
        }
    }

    class DA21LineGenerator : DA40LineGeneratorBase
    {
        public DA21LineGenerator() : base(35) { }

        /// <summary>
        /// Record code, fixed axis "01", then station, height and radius; the 35th column stays
        /// blank.
        /// </summary>
        public DA21LineGenerator PrepareLine()
        {
            Clear();
            Write("021", 0);
            Write("01", 3);
            return this;
        }

        public DA21LineGenerator AddStation(double station)
        {
            var asString = FormatDouble(station, 3, 10);
            Write(asString, 5);
            return this;
        }

        public DA21LineGenerator AddHeight(double height)
        {
            var asString = FormatDouble(height, 3, 8);
            Write(asString, 15);
            return this;
        }

        public DA21LineGenerator AddRadius(double radius)
        {
            // Sign is dropped and the magnitude capped; e.g. -250000 is written as 99999.
            var absRadius = Math.Abs(radius);
            if (absRadius > 99999)
            {
                absRadius = 99999;
            }

            var asString = FormatDouble(absRadius, 5, 11);
            Write(asString, 23);
            return this;
        }

        public string GetLine() => GetLineInternal();
    }

    class DA40LineReader
    {
        private readonly string source;
        private readonly int lineIndex;

        public DA40LineReader(string source, int lineIndex)
        {
            this.source = source;
            this.lineIndex = lineIndex;
        }

        DA40Exception GetException(string source)
        {
            // Names the field, the line index and the whole raw line.
            var message = $"Invalid value of {source}, on line {lineIndex} \n" + this.source;
            var exception = new DA40Exception(message);
            return exception;
        }

        /// <summary>
        /// CallerMemberName supplies the calling getter's name; dropping its first three characters
        /// turns GetStation into Station for the message, and GetDouble does the same.
        /// </summary>
        int GetInt(string s, [System.Runtime.CompilerServices.CallerMemberName] string? caller = default)
        {
            try
            {
                return int.Parse(s);
            }
            catch (Exception)
            {
                var e = GetException(caller![3..]);
                throw e;
            }
        }

        double GetDouble(string s, [System.Runtime.CompilerServices.CallerMemberName] string? caller = default)
        {
            try
            {
                return DoubleHelper.ParseInvariantDouble(s);
            }
            catch (Exception)
            {
                var e = GetException(caller![3..]);
                throw e;
            }
        }

        /// <summary>
        /// Tries the two-column field, then each single column, returning the first that parses;
        /// e.g. "7x" fails whole and yields 7. Here and in every getter, a line shorter than the
        /// field makes Substring throw before any parse.
        /// </summary>
        public int GetAxisNumber()
        {
            var source = this.source.Substring(3, 2);
            int value;
            try
            {
                value = GetInt(source);
                return value;
            }
            catch { };
            try
            {
                value = GetInt(source.Substring(0, 1));
                return value;
            }
            catch { };
            try
            {
                value = GetInt(source.Substring(1, 1));
                return value;
            }
            catch { };
            throw GetException("AxisNumber");
        }

        public double GetStation()
        {
            var source = this.source.Substring(5, 10);
            return GetDouble(source);
        }

        public double GetLength()
        {
            var source = this.source.Substring(15, 8);
            return GetDouble(source);
        }

        public double GetRadius()
        {
            var source = this.source.Substring(23, 12);
            return GetDouble(source);
        }

        public double GetClothoideA()
        {
            var source = this.source.Substring(35, 9);
            return GetDouble(source);
        }

        /// <summary>
        /// Reads a gon angle and turns the Y axis by its negative in degrees, giving a direction
        /// with Z set to 0.
        /// </summary>
        public Vector3d GetDirection()
        {
            var source = this.source.Substring(44, 12);
            var v = GetDouble(source);
            var angle = AngleConverter.GonToDeg(v);

            var direction = MyUtilities.Geometry.Vector2d.YAxis.Rotate(-angle);
            var cadDir = CADGraphicsConverter.ToCADVector(direction);
            return new Vector3d(cadDir.X, cadDir.Y, 0);
        }

        /// <summary>
        /// Reads X from columns 56-67 and Y from 68-79; Z is set to 0.
        /// </summary>
        public Point3d GetPoint()
        {
            var source = this.source.Substring(56, 12);
            var source2 = this.source.Substring(68, 12);
            var x = GetDouble(source);
            var y = GetDouble(source2);
            return new Point3d(x, y, 0);
        }

    }
}
