// Stand-in for the 123 CAD application: coclasses of longitudinal/cross sections, their terrains,
// table rows, props and areas (see Coclasses.cs). The active section is shared by all objects;
// terrain, row and area objects keep their own cursor by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Interop.C123YardXRXLib
{
    public class Co123SectClass : Co123Sect
    {
        static C123Section S => C123Yard.Section ?? throw new InvalidOperationException("No active section");
        static int Next(IEnumerable<string> names, string prefix) { int n = 0; while (names.Contains(prefix + n)) n++; return n; }
        public void _VtblGap1_2() => throw new NotSupportedException();
        public void _VtblGap2_1() => throw new NotSupportedException();
        public void _VtblGap3_1() => throw new NotSupportedException();
        public void _VtblGap4_2() => throw new NotSupportedException();
        public void _VtblGap5_1() => throw new NotSupportedException();
        public void _VtblGap6_3() => throw new NotSupportedException();
        public void _VtblGap7_14() => throw new NotSupportedException();
        public string Description { get => S.Description; set => S.Description = value; }
        public object GetTableRows() => S.Rows.Select(r => r.Name).ToArray();
        public short VisibleRowCount => (short)S.Rows.Count(r => r.Draw != 0);
        public void SetTableRowDraw(string cRowName, int bDraw) => S.Rows.First(r => r.Name == cRowName).Draw = bDraw;
        public void Update() => C123Drawing.DrawSection(S);
        public void DuplicateRow(string cRowName)
        {
            var r = S.Rows.First(x => x.Name == cRowName);
            var c = new C123Row { Name = "ROW_" + Next(S.Rows.Select(x => x.Name), "ROW_"), Title = r.Title, Description = r.Description, Style = r.Style, DataPrecision = r.DataPrecision, TypeInt = r.TypeInt, Height = r.Height, BaseTerrain = r.BaseTerrain, OtherTerrain = r.OtherTerrain, Reasons = (short[])r.Reasons.Clone() };
            S.Rows.Insert(S.Rows.IndexOf(r) + 1, c);
        }
        public object GetTerrains() => S.Terrains.Select(t => t.Name).ToArray();
        public double ScaleValue { get => S.ScaleValue; set => S.ScaleValue = value; }
        public double RefHeight { get => S.RefHeight; set => S.RefHeight = value; }
        public double VisibleStartStation => S.VisibleStartStation;
        public double VisibleEndStation => S.VisibleEndStation;
        public double DescriptionLength { get => S.DescriptionLength; set => S.DescriptionLength = value; }
        public double TailLength { get => S.TailLength; set => S.TailLength = value; }
        public string AddNewTerrain2()
        {
            var t = new C123Terrain { Name = "TERR_" + Next(S.Terrains.Select(x => x.Name), "TERR_") };
            S.Terrains.Add(t);
            return t.Name;
        }
        public void RemoveTerrain(string cTerrainName) => S.Terrains.RemoveAll(t => t.Name == cTerrainName);
        public void SetTerrainDescription(string cTerrName, string cDescription) => S.Terrains.First(t => t.Name == cTerrName).Description = cDescription;
        public void SetVisibilityMargins(double dStart, double dEnd) { S.VisibleStartStation = dStart; S.VisibleEndStation = dEnd; }
        public string AssociatedAxisDescription => S.AxisIndex >= 0 && S.AxisIndex < C123Yard.Axes.Count ? C123Yard.Axes[S.AxisIndex]?.Description ?? "" : "";
        public string AssociatedLSectDescription => S.LSectTerrains.Count > 0 ? C123Yard.Sections[C123Yard.SectionIndex(true, S.LSectTerrains[0].LSect)].Description : "";
        public double QSStation { get => S.QSStation; set => S.QSStation = value; }
        public void MoveRow(string cRowName, int bUp)
        {
            var r = S.Rows.First(x => x.Name == cRowName); int i = S.Rows.IndexOf(r), j = i + (bUp != 0 ? -1 : 1);
            if (j < 0 || j >= S.Rows.Count) return;
            S.Rows.RemoveAt(i); S.Rows.Insert(j, r);
        }
        public object GetCustomProps() => S.Props.Select(p => p.Name).ToArray();
        public string AddCustomProp(double dStation)
        {
            string n = "PROP_" + Next(S.Props.Select(p => p.Name), "PROP_");
            S.Props.Add(new C123Prop { Name = n, Station = dStation });
            return n;
        }
        public double SelectStation(object HWnd, double dOldStation, int bShowRubber)
        {
            var p = C123Drawing.GetPoint("Pick station");
            return p == null ? dOldStation : p[0];
        }
        public void EraseCustomProp(string bstrPropName) => S.Props.RemoveAll(p => p.Name == bstrPropName);
        public short PropDrawRules { get => S.PropDrawRules; set => S.PropDrawRules = value; }
        public double PropRegularDistance { get => S.PropRegularDistance; set => S.PropRegularDistance = value; }
        public object GetAreas() => S.Areas.Where(a => !a.IsLength).Select(a => a.Name).ToArray();
        public string AddNewArea2()
        {
            var a = new C123Area { Name = "AREA_" + Next(S.Areas.Select(x => x.Name), "AREA_") };
            S.Areas.Add(a);
            return a.Name;
        }
        public object GetAreaTypes() => C123Yard.AreaTypes.ToArray();
        public string GetAreaOfType(string cAreaType) => S.Areas.FirstOrDefault(a => a.AreaType == cAreaType)?.Name ?? "";
        public double Curve { get => S.Curve; set => S.Curve = value; }
        public double AxisLineHeight => S.AxisIndex >= 0 && C123Yard.Axes[S.AxisIndex] != null ? C123Yard.Axes[S.AxisIndex].At(S.QSStation)[2] : S.RefHeight;
        public void ZoomExtents() { }
        public int DrawGradientChild { get => S.DrawGradientChild; set => S.DrawGradientChild = value; }
        public void GetGradientMarginData(out int bDrawL, out int bDrawR, out double dOffsetL, out double dOffsetR)
        { bDrawL = S.GradientDraw[0]; bDrawR = S.GradientDraw[1]; dOffsetL = S.GradientOffset[0]; dOffsetR = S.GradientOffset[1]; }
        public void UpdateGradientUserPoly() => C123Drawing.DrawSection(S);
        public int HasGradient => S.IsLSect && S.AxisIndex >= 0 ? 1 : 0;
        public void SetGradientMarginData(int bDrawL, int bDrawR, double dLeft, double dRight) { S.GradientDraw = new[] { bDrawL, bDrawR }; S.GradientOffset = new[] { dLeft, dRight }; }
        public short GetQSectLSectTerrainCount() => (short)S.LSectTerrains.Count;
        public void GetQSectLSectTerrain(short iIndex, out short iLSect, out string cTerrName, out string cLSectDescr, out string cTerrDescr, out int bDraw, out short iType, out double dParam)
        {
            var t = S.LSectTerrains[iIndex]; var ls = C123Yard.Sections[C123Yard.SectionIndex(true, t.LSect)];
            iLSect = t.LSect; cTerrName = t.Terrain; cLSectDescr = ls.Description; cTerrDescr = ls.Terrains.FirstOrDefault(x => x.Name == t.Terrain)?.Description ?? "";
            bDraw = t.Draw; iType = t.Type; dParam = t.Param;
        }
        public void SetQSectLSectTerrain(short iLSectIndex, string sTerrName, int bDraw, short iType, double dParam)
        {
            int i = S.LSectTerrains.FindIndex(x => x.LSect == iLSectIndex && x.Terrain == sTerrName);
            var v = (iLSectIndex, sTerrName, bDraw, iType, dParam);
            if (i < 0) S.LSectTerrains.Add(v); else S.LSectTerrains[i] = v;
        }
        public short index => C123Yard.IndexOf(S);
        public double ScaleFactor { get => S.ScaleFactor; set => S.ScaleFactor = value; }
        public double HeightFactor { get => S.HeightFactor; set => S.HeightFactor = value; }
        public object GetLengthTypes() => C123Yard.LengthTypes.ToArray();
        public void RemoveArea(string bstrAreaName) => S.Areas.RemoveAll(a => a.Name == bstrAreaName);
        /// <summary>Area list of the section: name, type, area (or length), centre.</summary>
        public void CreateAreaTextFile(string bstrFilename)
        {
            var inv = CultureInfo.InvariantCulture;
            using (var w = new StreamWriter(bstrFilename))
            {
                w.WriteLine(S.Description + "\t" + S.QSStation.ToString("0.000", inv));
                foreach (var a in S.Areas)
                    w.WriteLine(a.Name + "\t" + a.AreaType + "\t" + (a.IsLength ? a.Length : a.Area).ToString("0.000", inv) + "\t" + a.CenterX.ToString("0.000", inv) + "\t" + a.CenterY.ToString("0.000", inv));
            }
        }
        public int HasBorderlineArea(string bstrAreaType) => S.Areas.Any(a => a.AreaType == bstrAreaType) ? 1 : 0;
        public double GetBorderlineArea(string bstrAreaType) => S.Areas.Where(a => a.AreaType == bstrAreaType).Sum(a => a.Area);
        public double GetBorderlineCenter(string bstrAreaType) => S.Areas.FirstOrDefault(a => a.AreaType == bstrAreaType)?.CenterX ?? 0;
        public int this[string bstrAreaType]
        {
            get => S.Areas.Any(a => a.AreaType == bstrAreaType && a.Checked != 0) ? 1 : 0;
            set { foreach (var a in S.Areas.Where(a => a.AreaType == bstrAreaType)) a.Checked = value; }
        }
        public void RebuildBorderlineArea(string bstrAreaType) => C123Drawing.DrawSection(S);
        // -1 (GetCurrentSectInfo's "no current section") activates none: the active section stays
        public void SetActiveLSect(short iIndex) { if (iIndex != -1) C123Yard.CurrentSection = C123Yard.SectionIndex(true, iIndex); }
        public void SetActiveQSect(short iIndex) { if (iIndex != -1) C123Yard.CurrentSection = C123Yard.SectionIndex(false, iIndex); }
        public void GetCurrentSectInfo(out short piIndex, out int pbLSect)
        {
            if (C123Yard.Section == null) { piIndex = -1; pbLSect = 0; return; }
            piIndex = C123Yard.IndexOf(S); pbLSect = S.IsLSect ? 1 : 0;
        }
        public int SortIndex { get => S.SortIndex; set => S.SortIndex = value; }
        public object GetCustomPropReferences() => new[] { "*GRADIENT", "*MAX", "*USER_DEF" }.Concat(S.Terrains.Select(t => t.Name)).ToArray();
        public void Erase() { C123Drawing.Erase(S); C123Yard.Sections.Remove(S); C123Yard.CurrentSection = -1; }
        public int CanDuplicateRow(string terrainName) => S.Rows.Any(r => r.Name == terrainName && r.TypeInt != (short)dsMCSectionRowTypeEnum.ssMCSectionRowSurface) ? 1 : 0;
        public int CanUserChangeRowHeight(string terrainName) => 1;
        public int HasAxisDescription { get => S.HasAxisDescription; set => S.HasAxisDescription = value; }
        public double AxisDescriptionTextHeight { get => S.AxisDescriptionTextHeight; set => S.AxisDescriptionTextHeight = value; }
    }

    public class Co123SectTerrainClass : Co123SectTerrain
    {
        string name;
        C123Terrain T => C123Yard.Section?.Terrains.FirstOrDefault(t => t.Name == name) ?? throw new InvalidOperationException("No such terrain: " + name);
        public void SetTerrain(string bstrName) { name = bstrName; _ = T; }
        public string Name => T.Name;
        public string Description { get => T.Description; set => T.Description = value; }
        public string BorderlineNumber { get => T.Borderline; set => T.Borderline = value; }
        public string ParallelBorderlineNumber { get => T.ParallelBorderline; set => T.ParallelBorderline = value; }
        public int OwnStation { get => T.OwnStation; set => T.OwnStation = value; }
        public int Backwards { get => T.Backwards; set => T.Backwards = value; }
        public int HasParallel { get => T.HasParallel; set => T.HasParallel = value; }
        public int DrawPropsAtVertices { get => T.DrawPropsAtVertices; set => T.DrawPropsAtVertices = value; }
        public int Sect2dBase => T.Sect2dBase;
        public int ThirdDimension => T.ThirdDimension;
        public double OwnStartStation { get => T.OwnStartStation; set => T.OwnStartStation = value; }
        public double ParallelDistance { get => T.ParallelDistance; set => T.ParallelDistance = value; }
        public short VertexCount => (short)T.Vertices.Count;
        public C123COMTerrainVertex this[short iIndex] => T.Vertices[iIndex];
        public C123COMTerrainVertex get_Vertex(short iIndex) => T.Vertices[iIndex];
        public void UpdateVertex3d(short iIndex, double dX, double dY, double dZ) { var v = T.Vertices[iIndex]; v.dX = dX; v.dY = dY; v.dZ = dZ; T.Vertices[iIndex] = v; }
        /// <summary>A picked point (section coordinates: station, height) becomes a vertex after iAfterIndex.</summary>
        public void InsertVertex(object HWnd, short iAfterIndex)
        {
            var p = C123Drawing.GetPoint("New vertex (station, height)"); if (p == null) return;
            T.Vertices.Insert(iAfterIndex + 1, new C123COMTerrainVertex { dStation = p[0], dOwnStation = p[0], dZ = p[1], bReal = 1, bValid = 1, cDescription = "" });
        }
        public void MoveVertexPosition(object HWnd, short iIndex)
        {
            var p = C123Drawing.GetPoint("Vertex position (station, height)"); if (p == null) return;
            var v = T.Vertices[iIndex]; v.dStation = p[0]; v.dZ = p[1]; T.Vertices[iIndex] = v;
        }
        public void DeleteVertex(short iIndex) => T.Vertices.RemoveAt(iIndex);
        /// <summary>Station of the terrain line point nearest to pt (stations linear between the vertices).</summary>
        public double GetStationAt3d(ref C123COMPoint3d pt)
        {
            var vs = T.Vertices; double best = double.MaxValue, sta = 0;
            for (int i = 1; i < vs.Count; i++)
            {
                double dx = vs[i].dX - vs[i - 1].dX, dy = vs[i].dY - vs[i - 1].dY, l2 = dx * dx + dy * dy;
                double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((pt.dX - vs[i - 1].dX) * dx + (pt.dY - vs[i - 1].dY) * dy) / l2));
                double d = Math.Pow(pt.dX - vs[i - 1].dX - t * dx, 2) + Math.Pow(pt.dY - vs[i - 1].dY - t * dy, 2);
                if (d < best) { best = d; sta = vs[i - 1].dStation + t * (vs[i].dStation - vs[i - 1].dStation); }
            }
            return sta;
        }
        public double GetStationAsLSStation(double dStation) => T.OwnStation != 0 ? dStation - (T.Vertices.Count > 0 ? T.Vertices[0].dStation : 0) + T.OwnStartStation : dStation;
    }

    public class Co123SectTableRowClass : Co123SectTableRow
    {
        string name;
        C123Row R => C123Yard.Section?.Rows.FirstOrDefault(r => r.Name == name) ?? throw new InvalidOperationException("No such row: " + name);
        public string Name => R.Name;
        public short RowIndex => (short)C123Yard.Section.Rows.IndexOf(R);
        public string Title { get => R.Title; set => R.Title = value; }
        public string Description => R.Description;
        public short Style { get => R.Style; set => R.Style = value; }
        public int Draw => R.Draw;
        public void SetTableRow(string cRowName) { name = cRowName; _ = R; }
        public double Height { get => R.Height; set => R.Height = value; }
        public short DataPrecision { get => R.DataPrecision; set => R.DataPrecision = value; }
        public short TypeInt => R.TypeInt;
        public void GetReasons(out short a, out short b, out short c, out short d, out short e, out short f, out short g, out short h)
        { var r = R.Reasons; a = r[0]; b = r[1]; c = r[2]; d = r[3]; e = r[4]; f = r[5]; g = r[6]; h = r[7]; }
        public void SetReasons(short a, short b, short c, short d, short e, short f, short g, short h) => R.Reasons = new[] { a, b, c, d, e, f, g, h };
        public string OtherTerrainForHeightDiff { get => R.OtherTerrain; set => R.OtherTerrain = value; }
        public string BaseTerrain => R.BaseTerrain;
        /// <summary>Row values: the base terrain's station and height per vertex, with the row's precision.</summary>
        public void ExportRowData(string strFilename)
        {
            var t = C123Yard.Section.Terrains.FirstOrDefault(x => x.Name == R.BaseTerrain);
            string f = "F" + R.DataPrecision;
            File.WriteAllLines(strFilename, (t?.Vertices ?? new List<C123COMTerrainVertex>()).Select(v => v.dStation.ToString("F3", CultureInfo.InvariantCulture) + "\t" + v.dZ.ToString(f, CultureInfo.InvariantCulture)));
        }
        public void GetHeightDiffDetails(out short piSign, out double pdCorrectionValue) { piSign = R.Sign; pdCorrectionValue = R.Correction; }
        public void SetHeightDiffDetails(short iSign, double dCorrectionValue) { R.Sign = iSign; R.Correction = dCorrectionValue; }
    }

    public class Co123SectPropClass : Co123SectProp
    {
        string name;
        C123Prop P => C123Yard.Section?.Props.FirstOrDefault(p => p.Name == name) ?? throw new InvalidOperationException("No such prop: " + name);
        public void SetProp(string bstrName) { name = bstrName; _ = P; }
        public double Station { get => P.Station; set => P.Station = value; }
        public string Description { get => P.Description; set => P.Description = value; }
        public string HeightReference { get => P.HeightReference; set => P.HeightReference = value; }
        public double Height { get => P.Height; set => P.Height = value; }
        public int DrawAtAxis { get => P.DrawAtAxis; set => P.DrawAtAxis = value; }
    }

    public class Co123QSectAreaClass : Co123QSectArea
    {
        string name;
        C123Area A => C123Yard.Section?.Areas.FirstOrDefault(a => a.Name == name) ?? throw new InvalidOperationException("No such area: " + name);
        public string AreaType { get => A.AreaType; set => A.AreaType = value; }
        public double Area => A.Area;
        public double CenterX => A.CenterX;
        public double CenterY => A.CenterY;
        public void SetActiveArea(string cAreaName) { name = cAreaName; _ = A; }
        public int IsClosed => A.IsLength ? 0 : 1;
        public short GetVertexCount() => (short)A.Vertices.Count;
        public void GetVertex(short iOrderIndex, out double pX, out double pY, out short pNamedIndex) { pX = A.Vertices[iOrderIndex][0]; pY = A.Vertices[iOrderIndex][1]; pNamedIndex = iOrderIndex; }
        public double Length => A.Length;
        public void InsertVertex(object HWnd, short iAfterNamedIndex)
        {
            var p = C123Drawing.GetPoint("New vertex"); if (p == null) return;
            A.Vertices.Insert(iAfterNamedIndex + 1, new[] { p[0], p[1] });
        }
        public void MoveVertexPosition(object HWnd, short iNamedIndex) { var p = C123Drawing.GetPoint("Vertex position"); if (p != null) A.Vertices[iNamedIndex] = new[] { p[0], p[1] }; }
        public void DeleteVertex(short iNamedVertex) => A.Vertices.RemoveAt(iNamedVertex);
        public int Checked { get => A.Checked; set => A.Checked = value; }
        public int CanUpdateFromDwg() => C123Drawing.HasEntity(A) ? 1 : 0;
        public void UpdateFromDwg() { var pts = C123Drawing.PointsOf(A); if (pts != null) A.Vertices = pts.Select(p => new[] { p[0], p[1] }).ToList(); }
    }
}
