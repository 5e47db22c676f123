// Stand-in for the 123 CAD application: the coclasses of its type library, created directly with
// new (no COM registration). Each is a view on the in-memory model (Model.cs) with its own cursor;
// drawing, picking and block work goes to the CadHost drawing (Drawing.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Interop.C123YardXRXLib
{
    /// <summary>
    /// Serves the application's interfaces from the shared in-memory model; the axis classes read
    /// and write the axis that C123Yard.CurrentAxis selects and throw InvalidOperationException
    /// while it is negative. Width and cross-slope vertices are inserted before the first vertex
    /// with a greater station, so these lists keep station order, and editing a vertex removes it
    /// and inserts it again, which can change its index. Removing an axis leaves a null slot so the
    /// other indices stay valid, and the lists of valid objects skip nulls. Picks ask C123Drawing
    /// for a point and turn it into a station and offset on the axis. Quantities come from average
    /// end areas over checked cross sections and null sections and are written as fixed-width text
    /// records.
    /// </summary>
    public class Co123AppClass : Co123App
    {
        public void ReservedSlot1() => throw new NotSupportedException();
        public void ReservedSlot2() => throw new NotSupportedException();
        public void ReservedSlot3() => throw new NotSupportedException();
        public void CallHelp(short iCommand) { C123Yard.HelpCalls.Add(iCommand.ToString()); C123Drawing.Message("Help " + iCommand); }
        public void BeginEditorCommand() { }
        public void BreakCommand() { }
    }

    public class CoDwgClass : CoDwg
    {
        public void ReservedSlot1() => throw new NotSupportedException();
        public void ReservedSlot2() => throw new NotSupportedException();
        public void ReservedSlot3() => throw new NotSupportedException();
        public void ReservedSlot4() => throw new NotSupportedException();
        public void ReservedSlot5() => throw new NotSupportedException();
        public void ReservedSlot6() => throw new NotSupportedException();
        public void ReservedSlot7() => throw new NotSupportedException();
        static int[] Indices<T>(List<T> l) where T : class => Enumerable.Range(0, l.Count).Where(i => l[i] != null).ToArray();
        public object GetLSects() => Enumerable.Range(0, C123Yard.Sections.Count(s => s.IsLSect)).ToArray();
        public object GetQSects() => Enumerable.Range(0, C123Yard.Sections.Count(s => !s.IsLSect)).ToArray();
        public object GetRoadAxes() => Indices(C123Yard.Axes);
        public object GetAreaProofViews() => Indices(C123Yard.AreaProofs);
        public object GetSurfaces() => Indices(C123Yard.Surfaces);
        public object GetLayers() => C123Drawing.TableNames(true);
        public object GetLinetypes() => C123Drawing.TableNames(false);
        public object GetBlockDefs() => C123Drawing.BlockNames();
        public object GetAttributeTagsOfBlock(string bstrBlock) => C123Drawing.AttributeTags(bstrBlock);
        public int PickRoadAxis()
        {
            var p = C123Drawing.GetPoint("Pick road axis");
            if (p == null) return -1;
            int best = -1; double dist = double.MaxValue;
            for (int i = 0; i < C123Yard.Axes.Count; i++)
                if (C123Yard.Axes[i] != null) { C123Yard.Axes[i].StationOf(p[0], p[1], out double off); if (Math.Abs(off) < dist) { dist = Math.Abs(off); best = i; } }
            return best;
        }
        public int PickSurface()
        {
            string name = C123Drawing.GetString("Surface name");
            return name == null ? -1 : C123Yard.Surfaces.IndexOf(name);
        }
        public void LoadBlockDef(string bstrPath, out string bstrName) => bstrName = C123Drawing.LoadBlock(bstrPath);
        public void LoadBlockDef2(string bstrName) => C123Drawing.LoadBlock(bstrName);
        public short GetCurrentRoadAxisIndex() => C123Yard.CurrentAxis;
        public int GetCurrentAreaProofIndex() => C123Yard.CurrentAreaProof;
        public string PickBlockAttribute(string bstrBlock, string bstrAttr, object hWnd) => C123Drawing.PickAttribute(bstrBlock, bstrAttr);
        public int InsertLineOnBlocks(string bstrBlock, string bstrAttr, short iLineObject, string bstrLayer, string bstrLinetype, int bNewAtBreaks, int bNewAtAngle, double dAngleDeg, string bstrRangeBegin, string bstrRangeEnd)
            => C123Drawing.LinesOverBlocks(bstrBlock, bstrAttr, iLineObject, bstrLayer, bstrLinetype, bNewAtBreaks != 0, bNewAtAngle != 0, dAngleDeg, bstrRangeBegin, bstrRangeEnd);
        public object GetLinesOverBlocksMessages() => C123Drawing.LinesMessages.ToArray();
        public object GetBlockAttributeMultiples(string bstrBlock, string bstrAttr)
            => C123Drawing.AttributeValues(bstrBlock, bstrAttr).GroupBy(v => v).Where(g => g.Count() > 1).Select(g => g.Key + "|" + g.Count()).ToArray();
    }

    public class Co123RoadAxisClass : I123RoadAxis
    {
        C123Axis A => C123Yard.CurrentAxis >= 0 ? C123Yard.Axes[C123Yard.CurrentAxis] : throw new InvalidOperationException("No active axis");
        static int S(short side) => side == 1 ? 0 : 1;
        public void SetActive(short iIndex) { if (C123Yard.Axes[iIndex] == null) throw new ArgumentException(); C123Yard.CurrentAxis = iIndex; }
        public string Description { get => A.Description; set => A.Description = value; }
        public string Name { get => A.Name; set => A.Name = value; }
        public int SortIndex { get => A.SortIndex; set => A.SortIndex = value; }
        public double CalcEdgeDistance { get => A.CalcEdgeDistance; set => A.CalcEdgeDistance = value; }
        public short Draw2dEdge { get => A.Draw2dEdge; set => A.Draw2dEdge = value; }
        public short Draw3dEdge { get => A.Draw3dEdge; set => A.Draw3dEdge = value; }
        public short DrawGradientSpiders { get => A.DrawGradientSpiders; set => A.DrawGradientSpiders = value; }
        public short CrossSlopeEditMode { get => A.CrossSlopeEditMode; set => A.CrossSlopeEditMode = value; }
        public double StartStation { get => A.StartStation; set => A.StartStation = value; }
        public double EndStation => A.EndStation;
        public void Update() => C123Drawing.DrawAxis(A);
        public void ZoomExtents() { }
        public void Erase() => C123Drawing.EraseAxis(A);
        public void Remove() { C123Drawing.EraseAxis(A); C123Yard.Axes[C123Yard.CurrentAxis] = null; C123Yard.CurrentAxis = (short)C123Yard.Axes.FindIndex(a => a != null); }

        static short Put(List<C123Vertex> l, C123Vertex v)
        {
            int i = l.FindIndex(x => x.Station > v.Station);
            if (i < 0) i = l.Count;
            l.Insert(i, v);
            return (short)i;
        }
        public short RoadWidthVertexCount(short iSide) => (short)A.Widths[S(iSide)].Count;
        public void GetRoadWidthVertex(short iSide, short iIndex, out double dStation, out double dValue, out short iType, out int bError)
        {
            var v = A.Widths[S(iSide)][iIndex];
            dStation = v.Station; dValue = v.Value; iType = v.Type;
            GetRoadWidthVertexError(iSide, iIndex, out bError, out _);
        }
        public void GetRoadWidthVertexError(short iSide, short iIndex, out int bError, out string bstrError)
        {
            var v = A.Widths[S(iSide)][iIndex];
            bool outside = v.Station < A.StartStation - 1e-6 || v.Station > A.EndStation + 1e-6;
            bError = outside || v.Value < 0 ? 1 : 0;
            bstrError = outside ? "Station outside the axis" : v.Value < 0 ? "Negative width" : "";
        }
        public void SetRoadWidthVertex(short iSide, short iIndex, double dStation, double dValue, short iType, out short iNewIndex)
        {
            var l = A.Widths[S(iSide)];
            l.RemoveAt(iIndex);
            iNewIndex = Put(l, new C123Vertex { Station = dStation, Value = dValue, Type = iType });
        }
        public short InsertRoadWidthVertex(short iSide, double dStation, double dValue, short iType) => Put(A.Widths[S(iSide)], new C123Vertex { Station = dStation, Value = dValue, Type = iType });
        public void EraseRoadWidthVertex(short iSide, short iIndex) => A.Widths[S(iSide)].RemoveAt(iIndex);
        public double GetRoadWidthAt(short iSide, double dStation) => A.WidthAt(S(iSide), dStation);
        public void PickRoadWidthPolyline(object hWnd, short iSide)
        {
            var pts = C123Drawing.PickPolylinePoints("Select width polyline");
            if (pts == null) return;
            var l = A.Widths[S(iSide)];
            l.Clear();
            foreach (var p in pts) { double sta = A.StationOf(p[0], p[1], out double off); Put(l, new C123Vertex { Station = sta, Value = Math.Abs(off) }); }
        }
        public double PickStationSimple()
        {
            var p = C123Drawing.GetPoint("Pick station");
            if (p == null) throw new OperationCanceledException();
            return A.StationOf(p[0], p[1], out _);
        }
        public void PickStation(object hWnd, out double dStation, out double dValue, out double dZ, out short iOutFlags, short iImportFlags, double dStationOld, double dValueOld)
        {
            var p = C123Drawing.GetPoint("Pick station and width");
            if (p == null) { dStation = dStationOld; dValue = dValueOld; dZ = 0; iOutFlags = 0; return; }
            dStation = A.StationOf(p[0], p[1], out double off); dValue = Math.Abs(off); dZ = p[2]; iOutFlags = 1;
        }
        public short CrossSlopeVertexCount(short iSide) => (short)A.Slopes[S(iSide)].Count;
        public void GetCrossSlopeVertex(short iSide, short iIndex, out double dStation, out double dValue) { var v = A.Slopes[S(iSide)][iIndex]; dStation = v.Station; dValue = v.Value; }
        public void SetCrossSlopeVertex(short iSide, short iIndex, double dStation, double dValue, out short iNewIndex)
        {
            var l = A.Slopes[S(iSide)];
            l.RemoveAt(iIndex);
            iNewIndex = Put(l, new C123Vertex { Station = dStation, Value = dValue });
        }
        public short InsertCrossSlopeVertex(short iSide, double dStation, double dValue) => Put(A.Slopes[S(iSide)], new C123Vertex { Station = dStation, Value = dValue });
        public void EraseCrossSlopeVertex(short iSide, short iIndex) => A.Slopes[S(iSide)].RemoveAt(iIndex);
        public void PickCrossSlopeStation(object hWnd, out double dStation, out double dValue, out double dZ, out short iOutFlags, short iImportFlags, double dStationOld, double dValueOld)
        {
            var p = C123Drawing.GetPoint("Pick cross slope station");
            if (p == null) { dStation = dStationOld; dValue = dValueOld; dZ = 0; iOutFlags = 0; return; }
            dStation = A.StationOf(p[0], p[1], out double off);
            double w = Math.Abs(off);
            dZ = p[2]; dValue = w == 0 ? dValueOld : (p[2] - A.At(dStation)[2]) / w * 100; iOutFlags = 1;
        }
        /// <summary>Takes the cross slope stations of the other side for this side (values kept by interpolation).</summary>
        public void SynchronizeCrossSlope(short iSide)
        {
            var mine = A.Slopes[S(iSide)];
            var other = A.Slopes[1 - S(iSide)];
            var result = other.Select(o => new C123Vertex { Station = o.Station, Value = SlopeAt(mine, o.Station) }).ToList();
            mine.Clear(); mine.AddRange(result);
        }
        static double SlopeAt(List<C123Vertex> l, double sta)
        {
            if (l.Count == 0) return 0;
            if (sta <= l[0].Station) return l[0].Value;
            for (int i = 1; i < l.Count; i++)
                if (sta <= l[i].Station) return l[i - 1].Value + (l[i].Value - l[i - 1].Value) * (sta - l[i - 1].Station) / (l[i].Station - l[i - 1].Station);
            return l[l.Count - 1].Value;
        }
        public void AddCrossSlopeWedges() { A.Wedges = true; C123Drawing.DrawAxis(A); }
        public void EraseCrossSlopeWedges() { A.Wedges = false; C123Drawing.DrawAxis(A); }
        public void MoveGradientSpiders() => C123Drawing.DrawAxis(A);
        public double GetXat(double dStation) => A.At(dStation)[0];
        public double GetYat(double dStation) => A.At(dStation)[1];
        public double GetZat(double dStation) => A.At(dStation)[2];
        public void GetVisibiltyMargins(out double dStart, out double dEnd) { dStart = A.StartStation; dEnd = A.EndStation; }
        public void SetAppletName(short iApplet, string bstrName) => A.Applets[iApplet] = bstrName;
        public void RemoveApplet(short iApplet) => A.Applets.RemoveAt(iApplet);
        public object GetApplets() => A.Applets.ToArray();
    }

    public class Co123AxisDataClass : Co123AxisData
    {
        C123Axis A => C123Yard.CurrentAxis >= 0 ? C123Yard.Axes[C123Yard.CurrentAxis] : throw new InvalidOperationException("No active axis");
        IEnumerable<C123Section> QSects => C123Yard.Sections.Where(s => !s.IsLSect && s.AxisIndex == C123Yard.CurrentAxis).OrderBy(s => s.QSStation);
        public object GetValidObjects() => Enumerable.Range(0, C123Yard.Axes.Count).Where(i => C123Yard.Axes[i] != null).Select(i => (short)i).ToArray();
        public void SetActive(short iIndex) { if (C123Yard.Axes[iIndex] == null) throw new ArgumentException(); C123Yard.CurrentAxis = iIndex; }
        public object GetAssocQSects() => QSects.Select(s => C123Yard.IndexOf(s)).ToArray();
        public void _VtblGap1_1() => throw new NotSupportedException();
        public void _VtblGap2_1() => throw new NotSupportedException();
        public void _VtblGap3_1() => throw new NotSupportedException();
        public string GroupDescription => A.Description;
        public object GetAreaTypes() => C123Yard.AreaTypes.ToArray();
        public object GetLengthTypes() => C123Yard.LengthTypes.ToArray();
        public short AddNullQSect(double dStation, string bstrAreaType) { A.NullQSects.Add(new C123NullQSect { Station = dStation, AreaType = bstrAreaType }); return (short)(A.NullQSects.Count - 1); }
        public void GetNullQSect2(short iIndex, out double pStation, out string bstrAreaType, out int pChecked, out double pCurve, out double pCenterX)
        { var n = A.NullQSects[iIndex]; pStation = n.Station; bstrAreaType = n.AreaType; pChecked = n.Checked; pCurve = n.Curve; pCenterX = n.CenterX; }
        public void SetNullQSect(short iIndex, double dStation, string bstrAreaType, int bChecked) { var n = A.NullQSects[iIndex]; n.Station = dStation; n.AreaType = bstrAreaType; n.Checked = bChecked; }
        public short NullQSectCount => (short)A.NullQSects.Count;
        public void SetNullQSectStation(short iIndex, double dStation) => A.NullQSects[iIndex].Station = dStation;
        public void SetNullQSectAreaType(short iIndex, string bstrAreaType) => A.NullQSects[iIndex].AreaType = bstrAreaType;
        public void SetNullQSectCurveData(short iIndex, double dCurve, double dCenterX) { A.NullQSects[iIndex].Curve = dCurve; A.NullQSects[iIndex].CenterX = dCenterX; }
        public void DeleteNullQSect(short iIndex) => A.NullQSects.RemoveAt(iIndex);
        public short AccountPositionCount => (short)A.AccountPositions.Count;
        public short AddAccountPosition(string bstrPosition, string bstrDescription) { A.AccountPositions.Add(new C123AccountPos { Position = bstrPosition, Description = bstrDescription }); return (short)(A.AccountPositions.Count - 1); }
        public void SetAccountPosition(short iIndex, string bstrPosition, string bstrDescription) { A.AccountPositions[iIndex].Position = bstrPosition; A.AccountPositions[iIndex].Description = bstrDescription; }
        public void GetAccountPosition(short iIndex, out string bstrPosNr, out string bstrDescr, out short pAreaTypeCount)
        { var p = A.AccountPositions[iIndex]; bstrPosNr = p.Position; bstrDescr = p.Description; pAreaTypeCount = (short)p.AreaTypes.Count; }
        public void GetAccountPositionAreaType(short iIndex, short iAreaIndex, out string bstrAeraType, out short pSign, out double pWidth)
        { var t = A.AccountPositions[iIndex].AreaTypes[iAreaIndex]; bstrAeraType = t.AreaType; pSign = t.Sign; pWidth = t.Width; }
        public void SetAccountPositionAreaType(short iIndex, short iAreaIndex, short iSign, double dWidth)
        { var l = A.AccountPositions[iIndex].AreaTypes; l[iAreaIndex] = (l[iAreaIndex].AreaType, iSign, dWidth); }
        public short AddAccountPositionAreaType(short iIndex, string bstrAreaType) { var l = A.AccountPositions[iIndex].AreaTypes; l.Add((bstrAreaType, 1, 0)); return (short)(l.Count - 1); }
        public void RemoveAccountPositionAreaType(short iIndex, short iAreaIndex) => A.AccountPositions[iIndex].AreaTypes.RemoveAt(iAreaIndex);
        public void DeleteAccountPosition(short iIndex) => A.AccountPositions.RemoveAt(iIndex);

        /// <summary>(station, area) of the checked cross sections and null sections of one area type, by station.</summary>
        List<(double Station, double Area)> Profile(string areaType)
            => QSects.Select(s => (s.QSStation, s.Areas.Where(a => a.AreaType == areaType && a.Checked != 0 && !a.IsLength).Sum(a => a.Area)))
                .Concat(A.NullQSects.Where(n => n.AreaType == areaType && n.Checked != 0).Select(n => (n.Station, 0.0))).OrderBy(p => p.Item1).ToList();

        /// <summary>Volume of one area type by average end areas between consecutive sections.</summary>
        public double GetAreaTypeSum(string bstrAreaType)
        {
            var p = Profile(bstrAreaType); double v = 0;
            for (int i = 1; i < p.Count; i++) v += (p[i].Area + p[i - 1].Area) / 2 * (p[i].Station - p[i - 1].Station);
            return v;
        }
        public int Has2dData => QSects.Any(s => s.Areas.Count > 0) ? 1 : 0;

        /// <summary>REB 21.003 style list: per account position its number, text and quantity (area types by sign and width).</summary>
        public void CreateREB21003(string bstrFilename)
        {
            var inv = CultureInfo.InvariantCulture;
            using (var w = new StreamWriter(bstrFilename))
            {
                w.WriteLine("00 REB 21.003 " + A.Description);
                foreach (var p in A.AccountPositions)
                {
                    double q = p.AreaTypes.Sum(t => t.Sign * (t.Width != 0 ? t.Width * Length(t.AreaType) : GetAreaTypeSum(t.AreaType)));
                    w.WriteLine("21 " + p.Position.PadRight(12) + " " + p.Description);
                    w.WriteLine("22 " + p.Position.PadRight(12) + " " + q.ToString("0.000", inv));
                }
            }
        }
        double Length(string areaType) { var p = Profile(areaType); return p.Count < 2 ? 0 : p[p.Count - 1].Station - p[0].Station; }

        /// <summary>DA11 (REB 23.003): one "11" record per station and area type of the account positions.</summary>
        public void CreateREB23003(string bstrFilename)
        {
            var inv = CultureInfo.InvariantCulture;
            using (var w = new StreamWriter(bstrFilename))
                foreach (var p in A.AccountPositions)
                    foreach (var t in p.AreaTypes)
                        foreach (var s in Profile(t.AreaType))
                            w.WriteLine("11" + p.Position.PadRight(10).Substring(0, 10) + s.Station.ToString("0.000", inv).PadLeft(12) + (t.Sign * s.Area).ToString("0.000", inv).PadLeft(12) + " " + t.AreaType);
        }
        public object GetBorderlineAreaTypes() => A.Borderlines.Keys.ToArray();
        public object GetBorderlineNumbers() => C123Yard.Sections.SelectMany(s => s.Terrains).Select(t => t.Borderline).Where(b => b != "").Distinct().ToArray();
        public void AddBorderlineAreaType(string bstrAreaType) => A.Borderlines[bstrAreaType] = new[] { "", "", "", "" };
        public void RenameBorderlineAreaType(string bstrOldType, string bstrNew) { A.Borderlines[bstrNew] = A.Borderlines[bstrOldType]; A.Borderlines.Remove(bstrOldType); }
        public void GetBorderlineAreaTypeNumbers(string bstrAreaType, out string bstrUpper, out string bstrLower, out string bstrLeft, out string bstrRight)
        { var b = A.Borderlines[bstrAreaType]; bstrUpper = b[0]; bstrLower = b[1]; bstrLeft = b[2]; bstrRight = b[3]; }
        public void SetBorderlineAreaTypeNumbers(string bstrAreaType, string bstrUpper, string bstrLower, string bstrLeft, string bstrRight) => A.Borderlines[bstrAreaType] = new[] { bstrUpper, bstrLower, bstrLeft, bstrRight };
        public void CheckAllQSectsWithBorderline(string bstrAreaType) { foreach (var a in QSects.SelectMany(s => s.Areas).Where(a => a.AreaType == bstrAreaType)) a.Checked = 1; }
        public void RemoveBorderlineAreaType(string bstrAreaType) => A.Borderlines.Remove(bstrAreaType);
    }
}
