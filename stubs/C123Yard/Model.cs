// Stand-in for the 123 CAD application: its drawing model held in memory (road axes with widths,
// cross slopes and quantity data, area proofs, surfaces, longitudinal and cross sections with
// terrains, table rows, areas and props). The coclasses (Coclasses.cs) are views on this model with
// their own cursors; the active section and axis are shared, as in the application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Interop.C123YardXRXLib
{
    public class C123Vertex { public double Station, Value; public short Type; }

    public class C123AccountPos
    {
        public string Position, Description;
        public List<(string AreaType, short Sign, double Width)> AreaTypes = new List<(string, short, double)>();
    }

    public class C123NullQSect { public double Station, Curve, CenterX; public string AreaType; public int Checked = 1; }

    public class C123Axis
    {
        public string Name = "", Description = "";
        public int SortIndex;
        public double CalcEdgeDistance = 4, StartStation;
        public short Draw2dEdge, Draw3dEdge, DrawGradientSpiders, CrossSlopeEditMode;
        public List<double[]> Points = new List<double[]>();
        public List<C123Vertex>[] Widths = { new List<C123Vertex>(), new List<C123Vertex>() };
        public List<C123Vertex>[] Slopes = { new List<C123Vertex>(), new List<C123Vertex>() };
        public List<string> Applets = new List<string>();
        public List<C123AccountPos> AccountPositions = new List<C123AccountPos>();
        public List<C123NullQSect> NullQSects = new List<C123NullQSect>();
        public Dictionary<string, string[]> Borderlines = new Dictionary<string, string[]>();
        public bool Wedges;

        public double Length
        {
            get { double l = 0; for (int i = 1; i < Points.Count; i++) l += Dist(Points[i - 1], Points[i]); return l; }
        }
        public double EndStation => StartStation + Length;
        static double Dist(double[] a, double[] b) => Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));

        /// <summary>Point (x, y, z) at a station, linear along the axis polyline.</summary>
        public double[] At(double station)
        {
            double s = station - StartStation;
            for (int i = 1; i < Points.Count; i++)
            {
                double l = Dist(Points[i - 1], Points[i]);
                if (s <= l || i == Points.Count - 1)
                {
                    double t = l == 0 ? 0 : s / l;
                    return new[] { 0, 1, 2 }.Select(k => Points[i - 1][k] + t * (Points[i][k] - Points[i - 1][k])).ToArray();
                }
                s -= l;
            }
            return Points.Count > 0 ? Points[0] : new double[3];
        }

        /// <summary>Station of the axis point nearest to (x, y) and the signed offset (left positive).</summary>
        public double StationOf(double x, double y, out double offset)
        {
            double best = double.MaxValue, sta = StartStation, run = StartStation; offset = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                double[] a = Points[i - 1], b = Points[i];
                double dx = b[0] - a[0], dy = b[1] - a[1], l = Math.Sqrt(dx * dx + dy * dy);
                double t = l == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - a[0]) * dx + (y - a[1]) * dy) / (l * l)));
                double px = a[0] + t * dx, py = a[1] + t * dy, d = Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
                if (d < best) { best = d; sta = run + t * l; offset = (dx * (y - a[1]) - dy * (x - a[0])) >= 0 ? d : -d; }
                run += l;
            }
            return sta;
        }

        /// <summary>Width at a station on one side (index 0 = left), linear between the vertices.</summary>
        public double WidthAt(int side, double station)
        {
            var w = Widths[side];
            if (w.Count == 0) return CalcEdgeDistance;
            if (station <= w[0].Station) return w[0].Value;
            for (int i = 1; i < w.Count; i++)
                if (station <= w[i].Station)
                    return w[i - 1].Value + (w[i].Value - w[i - 1].Value) * (station - w[i - 1].Station) / (w[i].Station - w[i - 1].Station);
            return w[w.Count - 1].Value;
        }
    }

    public class C123AreaProofData
    {
        public string Description = "", AreaValuePrefix = "A = ", AreaValueSuffix = " m²", PerimeterValuePrefix = "U = ", PerimeterValueSuffix = " m";
        public short AreaValueDecimals = 2, PerimeterValueDecimals = 2, VertexDecimals = 3, Closed = 1, DrawDescription = 1, DrawAreaValue = 1,
            DrawPerimeterValue, DrawCenterOfGravity, DrawOrigin, DrawFrame, DrawTable, DrawVertices;
        public double FrameWidth = 1, OriginX, OriginY;
        public int SortIndex, StartIndex = 1, StartIndexOffset;
        public List<double[]> Vertices = new List<double[]>();

        public double Area
        {
            get { double a = 0; for (int i = 0; i < Vertices.Count; i++) { var p = Vertices[i]; var q = Vertices[(i + 1) % Vertices.Count]; a += p[0] * q[1] - q[0] * p[1]; } return Math.Abs(a / 2); }
        }
        public double Perimeter
        {
            get
            {
                double l = 0; int n = Closed != 0 ? Vertices.Count : Vertices.Count - 1;
                for (int i = 0; i < n; i++) { var p = Vertices[i]; var q = Vertices[(i + 1) % Vertices.Count]; l += Math.Sqrt((p[0] - q[0]) * (p[0] - q[0]) + (p[1] - q[1]) * (p[1] - q[1])); }
                return l;
            }
        }
    }

    public class C123Terrain
    {
        public string Name, Description = "", Borderline = "", ParallelBorderline = "";
        public int OwnStation, Backwards, HasParallel, DrawPropsAtVertices, Sect2dBase = 1, ThirdDimension;
        public double OwnStartStation, ParallelDistance;
        public List<C123COMTerrainVertex> Vertices = new List<C123COMTerrainVertex>();
    }

    public class C123Row
    {
        public string Name, Title = "", Description = "", OtherTerrain = "", BaseTerrain = "TERR_0";
        public short Style, DataPrecision = 2, TypeInt, Sign = 1;
        public int Draw = 1;
        public double Height = 10, Correction;
        public short[] Reasons = new short[8];
    }

    public class C123Prop { public string Name, Description = "", HeightReference = "*GRADIENT"; public double Station, Height; public int DrawAtAxis; }

    public class C123Area
    {
        public string Name, AreaType = "";
        public int Checked = 1;
        public bool IsLength;
        public List<double[]> Vertices = new List<double[]>();
        public double Area
        {
            get { double a = 0; for (int i = 0; i < Vertices.Count; i++) { var p = Vertices[i]; var q = Vertices[(i + 1) % Vertices.Count]; a += p[0] * q[1] - q[0] * p[1]; } return Math.Abs(a / 2); }
        }
        public double CenterX
        {
            get
            {
                double a = 0, cx = 0;
                for (int i = 0; i < Vertices.Count; i++) { var p = Vertices[i]; var q = Vertices[(i + 1) % Vertices.Count]; double c = p[0] * q[1] - q[0] * p[1]; a += c; cx += (p[0] + q[0]) * c; }
                return a == 0 ? 0 : cx / (3 * a);
            }
        }
        public double CenterY
        {
            get
            {
                double a = 0, cy = 0;
                for (int i = 0; i < Vertices.Count; i++) { var p = Vertices[i]; var q = Vertices[(i + 1) % Vertices.Count]; double c = p[0] * q[1] - q[0] * p[1]; a += c; cy += (p[1] + q[1]) * c; }
                return a == 0 ? 0 : cy / (3 * a);
            }
        }
        public double Length
        {
            get { double l = 0; for (int i = 1; i < Vertices.Count; i++) l += Math.Sqrt(Math.Pow(Vertices[i][0] - Vertices[i - 1][0], 2) + Math.Pow(Vertices[i][1] - Vertices[i - 1][1], 2)); return l; }
        }
    }

    public class C123Section
    {
        public bool IsLSect;
        public string Description = "";
        public int AxisIndex = -1, SortIndex, HasAxisDescription, DrawGradientChild;
        public double QSStation, Curve, ScaleValue = 100, RefHeight, DescriptionLength = 20, TailLength = 5, ScaleFactor = 1, HeightFactor = 1,
            VisibleStartStation, VisibleEndStation, PropRegularDistance = 20, AxisDescriptionTextHeight = 2.5;
        public short PropDrawRules = 1;
        public int[] GradientDraw = new int[2];
        public double[] GradientOffset = new double[2];
        public List<C123Terrain> Terrains = new List<C123Terrain>();
        public List<C123Row> Rows = new List<C123Row>();
        public List<C123Area> Areas = new List<C123Area>();
        public List<C123Prop> Props = new List<C123Prop>();
        public List<(short LSect, string Terrain, int Draw, short Type, double Param)> LSectTerrains = new List<(short, string, int, short, double)>();
    }

    /// <summary>The drawing of the 123 application: everything its COM objects show and change.</summary>
    public static class C123Yard
    {
        public static List<C123Axis> Axes = new List<C123Axis>();
        public static List<C123AreaProofData> AreaProofs = new List<C123AreaProofData>();
        public static List<string> Surfaces = new List<string>();
        public static List<C123Section> Sections = new List<C123Section>();
        public static List<string> AreaTypes = new List<string>();
        public static List<string> LengthTypes = new List<string>();
        public static short CurrentAxis = -1;
        public static int CurrentAreaProof = -1, CurrentSection = -1;
        public static List<string> HelpCalls = new List<string>();

        public static C123Section Section => CurrentSection >= 0 && CurrentSection < Sections.Count ? Sections[CurrentSection] : null;

        /// <summary>Index in Sections of the iIndex-th longitudinal (or cross) section.</summary>
        public static int SectionIndex(bool lsect, short index)
        {
            int n = -1;
            for (int i = 0; i < Sections.Count; i++)
                if (Sections[i].IsLSect == lsect && ++n == index) return i;
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public static short IndexOf(C123Section s) => (short)Sections.Where(x => x.IsLSect == s.IsLSect).ToList().IndexOf(s);

        public static void Clear()
        {
            Axes.Clear(); AreaProofs.Clear(); Surfaces.Clear(); Sections.Clear(); AreaTypes.Clear(); LengthTypes.Clear(); HelpCalls.Clear();
            CurrentAxis = -1; CurrentAreaProof = -1; CurrentSection = -1;
        }
    }
}
