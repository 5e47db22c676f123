/*
 * Saves one DTM object to a delimited string in Data and loads it back. Fields go in a fixed
 * order: type, triangles, vertices, edges, name and max breakline length. A marked draw-type
 * section that DrawTypeConverter fills comes last. Collections use array and inner dividers, and
 * an "empty" placeholder stands in when a collection is null or has no items. On load, vertices
 * are rebuilt first, because triangles and edges refer to them only by vertex key.
 */
using DTM.DTM.Save.DrawTypeSave;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teigha.Geometry;

namespace DTM.Save
{
    public class MementoDtmObject
    {
        const string _fieldDevider = "#*F*#";
        const string _arrayDevider = "%*A*%";
        const string _insideDevider1 = "&*I1*&";

        const string drawTypeSection = "%DRAWTYPE%";

        public DrawType DrawTypeValue;

        public Dictionary<int, TriangleDtm> Triangles;

        public Dictionary<int, Point3d> Vertices;

        public EdgeDtm[] EdgesArray;

        public TriangleNet.Mesh MeshObject;

        public Dictionary<int, long> DrawnEntities;
        public Dictionary<long, int> DrawnEntitiesLines;
        public long DMeshHandle;

        public List<long> IsolinesHandleList;

        public string Name;
        public double MaxBreaklineLength;

        public string Data;
        StringBuilder _sb;
        public void ConvertToString()
        {
            _sb = new StringBuilder();
            // Written as its integer value; the loader reads field 0 back with int.Parse.
            _sb.Append((int)DrawTypeValue);

            _sb.Append(_fieldDevider);
            //triangles
            if (Triangles != null && Triangles.Count > 0)
            {
                foreach (var tri in Triangles)
                {
                    _sb.Append(tri.Key);
                    _sb.Append(_insideDevider1);
                    // P0–P2 are written as-is; on load they are parsed as ints and looked up in
                    // Vertices, so each must be a vertex key.
                    _sb.Append(tri.Value.P0);
                    _sb.Append(_insideDevider1);
                    _sb.Append(tri.Value.P1);
                    _sb.Append(_insideDevider1);
                    _sb.Append(tri.Value.P2);
                    _sb.Append(_arrayDevider);
                }
            }
            else
            {
                _sb.Append("empty");
            }

            _sb.Append(_fieldDevider);
            // end of triangles
            //vertices
            if (Vertices != null && Vertices.Count > 0)
            {
                // The round-trip format "R" with invariant culture reloads each coordinate as the
                // same double.
                string format = "R";
                foreach (var ver in Vertices)
                {
                    _sb.Append(ver.Key);
                    _sb.Append(_insideDevider1);
                    _sb.Append(ver.Value.X.ToStringInvariant(format));
                    _sb.Append(_insideDevider1);
                    _sb.Append(ver.Value.Y.ToStringInvariant(format));
                    _sb.Append(_insideDevider1);
                    _sb.Append(ver.Value.Z.ToStringInvariant(format));
                    _sb.Append(_arrayDevider);
                }
            }
            else
            {
                _sb.Append("empty");
            }

            _sb.Append(_fieldDevider);
            //end of vertices
            //edges
            if (EdgesArray != null && EdgesArray.Length > 0)
            {

                foreach (var edge in EdgesArray)
                {
                    // Only the two vertex keys are stored; the loader rebuilds the edge points
                    // from Vertices.
                    _sb.Append(edge.P1);
                    _sb.Append(_insideDevider1);
                    _sb.Append(edge.P2);
                    _sb.Append(_arrayDevider);
                }
            }
            else
            {
                _sb.Append("empty");
            }

            _sb.Append(_fieldDevider);

            //end of edges

            _sb.Append(Name);

            _sb.Append(_fieldDevider);

            // Written as invariant round-trip text, matching the invariant parse on load.
            _sb.Append(MaxBreaklineLength.ToStringInvariant("R"));

            _sb.Append(_fieldDevider);
            _sb.Append(drawTypeSection);

            // The draw-type data goes right after the marker, as the last field.
            DrawTypeConverter.ConvertToString(this, _sb);

            Data = _sb.ToString();
        }

        public void ConvertFromString()
        {
            // Field order is fixed: 0 type, 1 triangles, 2 vertices, 3 edges, 4 name, 5 max
            // breakline length, then the draw-type section. Empty fields are kept, so an empty
            // name does not shift later indexes.
            var split1 = Data.Split(new string[] { _fieldDevider }, StringSplitOptions.None);

            DrawTypeValue = (DrawType)int.Parse(split1[0]);

            // Vertices are filled before triangles and edges because both look points up by key; a
            // missing key throws KeyNotFoundException.
            Vertices = new Dictionary<int, Point3d>();
            //vertices
            var array = split1[2].Split(new string[] { _arrayDevider }, StringSplitOptions.RemoveEmptyEntries);
            if (!(array.Length == 1 && array[0] == "empty"))
            {
                foreach (var item in array)
                {
                    var split2 = item.Split(new string[] { _insideDevider1 }, StringSplitOptions.RemoveEmptyEntries);
                    // Commas become dots so a coordinate written with a comma decimal separator
                    // still parses under invariant culture, e.g. "1,5" → 1.5.
                    var stringX = split2[1].Replace(',', '.');
                    var stringY = split2[2].Replace(',', '.');
                    var stringZ = split2[3].Replace(',', '.');
                    Point3d point3D = new Point3d(double.Parse(stringX, System.Globalization.CultureInfo.InvariantCulture), double.Parse(stringY, System.Globalization.CultureInfo.InvariantCulture), double.Parse(stringZ, System.Globalization.CultureInfo.InvariantCulture));
                    int index = int.Parse(split2[0]);
                    // Dictionary.Add throws if the same vertex key appears twice.
                    Vertices.Add(index, point3D);
                }
            }

            //triangles
            Triangles = new Dictionary<int, TriangleDtm>();
            var array2 = split1[1].Split(new string[] { _arrayDevider }, StringSplitOptions.RemoveEmptyEntries);
            if (!(array2.Length == 1 && array2[0] == "empty"))
            {
                foreach (var item in array2)
                {
                    var split2 = item.Split(new string[] { _insideDevider1 }, StringSplitOptions.RemoveEmptyEntries);

                    int key = int.Parse(split2[0]);
                    int p0 = int.Parse(split2[1]);
                    int p1 = int.Parse(split2[2]);
                    int p2 = int.Parse(split2[3]);
                    TriangleDtm triangle = new TriangleDtm(p0, p1, p2);
                    triangle.Point0 = Vertices[p0];
                    triangle.Point1 = Vertices[p1];
                    triangle.Point2 = Vertices[p2];
                    Triangles.Add(key, triangle);
                }
            }

            // edges
            List<EdgeDtm> edges = new List<EdgeDtm>();
            var array3 = split1[3].Split(new string[] { _arrayDevider }, StringSplitOptions.RemoveEmptyEntries);

            // EdgesArray is only assigned when edges are present; for "empty" it keeps whatever
            // value it had before.
            if (!(array3.Length == 1 && array3[0] == "empty"))
            {
                foreach (var item in array3)
                {
                    var split2 = item.Split(new string[] { _insideDevider1 }, StringSplitOptions.RemoveEmptyEntries);

                    int p1 = int.Parse(split2[0]);
                    int p2 = int.Parse(split2[1]);
                    EdgeDtm edge = new EdgeDtm(Vertices[p1], Vertices[p2], p1, p2);
                    edges.Add(edge);
                }
                EdgesArray = edges.ToArray();
            }

            Name = split1[4];
            MaxBreaklineLength = DoubleHelper.ParseInvariant(split1[5]);

            // The section is found by its marker prefix rather than by index; if no field has it,
            // DrawTypeConverter is not called.
            var section = split1.FirstOrDefault(f => f.StartsWith(drawTypeSection));
            if (!string.IsNullOrEmpty(section))
            {
                string coreString = section.Substring(drawTypeSection.Length);
                DrawTypeConverter.ConvertFromString(this, coreString);
            }
        }
    }
}
