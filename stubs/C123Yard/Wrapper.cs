// Stand-in for the wrapper library C123InteropWrapper (not in the repository) over the 123 CAD
// application's COM objects, as 028 calls it: one object holding the section, terrain, table row,
// drawing and road axis views on the 123 drawing model (Model.cs), plus the sewage rows the wrapper
// keeps per network in a longitudinal section. Section drawing coordinates are those of
// C123Drawing.DrawSection: x = station, y = (height - reference height) * height factor.
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Interop.C123YardXRXLib;
using Teigha.DatabaseServices;

namespace C123InteropWrapper
{
    public class COM123CADWrapper : IDisposable
    {
        public WrapperSect Sect { get; } = new WrapperSect();
        public WrapperSectTerrain SectTerrain { get; } = new WrapperSectTerrain();
        public WrapperSectTableRow SectTableRow { get; } = new WrapperSectTableRow();
        public WrapperDwg Dwg { get; } = new WrapperDwg();
        public WrapperRoadAxis RoadAxis { get; } = new WrapperRoadAxis();
        public void Dispose() { }
    }

    public class WrapperDwg
    {
        public int DoesLSectExist() => C123Yard.Sections.Any(s => s.IsLSect) ? 1 : 0;
        public IEnumerable<int> GetLSects() => Enumerable.Range(0, C123Yard.Sections.Count(s => s.IsLSect));
        public int PickRoadAxis() => new CoDwgClass().PickRoadAxis();
    }

    public class WrapperSect : Co123SectClass
    {
        /// <summary>Sewage rows per section: network id to (row name, terrain name).</summary>
        public static Dictionary<C123Section, Dictionary<int, (string Row, string Terrain)>> SewageRows = new Dictionary<C123Section, Dictionary<int, (string, string)>>();
        public static int UpdateLevel;
        static C123Section S => C123Yard.Section ?? throw new InvalidOperationException("No active section");
        static Dictionary<int, (string Row, string Terrain)> Rows(C123Section s)
        {
            if (!SewageRows.TryGetValue(s, out var r)) SewageRows[s] = r = new Dictionary<int, (string, string)>();
            return r;
        }

        public void BeginUpdate() => UpdateLevel++;
        public void EndUpdate() => UpdateLevel = Math.Max(0, UpdateLevel - 1);
        public int IsLSSelected() => C123Yard.Section?.IsLSect == true ? 1 : 0;
        public int AssociatedAxisIndex => S.AxisIndex;
        public double EndStation => S.Terrains.SelectMany(t => t.Vertices).Select(v => v.dStation).DefaultIfEmpty(0).Max();
        public C123COMPoint3d GetStartPosition() => new C123COMPoint3d();

        public IEnumerable<int> GetAllNetworkLS(int networkId) =>
            C123Yard.Sections.Where(s => s.IsLSect && Rows(s).ContainsKey(networkId)).Select(s => (int)C123Yard.IndexOf(s)).ToList();
        public IEnumerable<int> GetAllNetworksIds() => Rows(S).Keys.ToList();
        public int NumberOfSewageRows() => Rows(S).Count;
        public string GetSewageRow(int networkId) => C123Yard.Section != null && Rows(S).TryGetValue(networkId, out var r) ? r.Row : null;
        public string GetNetworkTerrain(int networkId) => C123Yard.Section != null && Rows(S).TryGetValue(networkId, out var r) ? r.Terrain : null;

        public string CreateSewageRow(int networkId, string terrainName)
        {
            var row = new C123Row { Name = "SEWAGE_" + networkId, Title = "Sewage " + networkId, BaseTerrain = terrainName };
            S.Rows.Add(row);
            Rows(S)[networkId] = (row.Name, terrainName);
            return row.Name;
        }

        public void DeleteSewageRow(int networkId)
        {
            if (!Rows(S).TryGetValue(networkId, out var r)) return;
            S.Rows.RemoveAll(x => x.Name == r.Row);
            S.Terrains.RemoveAll(x => x.Name == r.Terrain);
            Rows(S).Remove(networkId);
        }

        /// <summary>New longitudinal section along the 3D polyline of the CAD drawing; returns its index.</summary>
        public int CreateLS(string polylineHandle)
        {
            var s = new C123Section { IsLSect = true, Description = "LS " + polylineHandle };
            C123Yard.Sections.Add(s);
            C123Yard.CurrentSection = C123Yard.Sections.IndexOf(s);
            var name = AddNewTerrainFromPolyline(polylineHandle, "TERR_0", null);
            s.VisibleEndStation = EndStation;
            s.RefHeight = Math.Floor(s.Terrains[0].Vertices.Select(v => v.dZ).DefaultIfEmpty(0).Min());
            return C123Yard.IndexOf(s);
        }

        /// <summary>Terrain of the active section through the vertices of a 3D polyline; stations run along it in plan.</summary>
        public string AddNewTerrainFromPolyline(string polylineHandle, string terrainName, object hWnd)
        {
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            var t = new C123Terrain { Name = terrainName, Description = terrainName };
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var pl = (Polyline3d)tr.GetObject(db.GetObjectId(false, new Handle(Convert.ToInt64(polylineHandle, 16)), 0), OpenMode.ForRead);
                double station = 0; Teigha.Geometry.Point3d? last = null;
                foreach (ObjectId vid in pl)
                {
                    var p = ((PolylineVertex3d)tr.GetObject(vid, OpenMode.ForRead)).Position;
                    if (last != null) station += Math.Sqrt(Math.Pow(p.X - last.Value.X, 2) + Math.Pow(p.Y - last.Value.Y, 2));
                    t.Vertices.Add(new C123COMTerrainVertex { dX = p.X, dY = p.Y, dZ = p.Z, dStation = station, dOwnStation = station, bReal = 1, bValid = 1, cDescription = "" });
                    last = p;
                }
                tr.Commit();
            }
            S.Terrains.RemoveAll(x => x.Name == terrainName);
            S.Terrains.Add(t);
            return terrainName;
        }
    }

    public class WrapperSectTerrain : Co123SectTerrainClass
    {
        static C123Section S => C123Yard.Section;
        List<C123COMTerrainVertex> V => S.Terrains.First(t => t.Name == Name).Vertices;
        public IList<C123COMTerrainVertex> Vertex => V;
        public double GetLSStationAsStation(double dStation) => OwnStation != 0 ? dStation - OwnStartStation + (V.Count > 0 ? V[0].dStation : 0) : dStation;
        public double GetStationAt(double x, double y) { var p = new C123COMPoint3d { dX = x, dY = y }; return GetStationAt3d(ref p); }

        /// <summary>Height of the terrain line at a station, linear between the vertices.</summary>
        public double GetHeightAtStation(double dStation)
        {
            var v = V;
            if (v.Count == 0) return 0;
            if (dStation <= v[0].dStation) return v[0].dZ;
            for (int i = 1; i < v.Count; i++)
                if (dStation <= v[i].dStation)
                    return v[i - 1].dZ + (v[i].dZ - v[i - 1].dZ) * (dStation - v[i - 1].dStation) / (v[i].dStation - v[i - 1].dStation);
            return v[v.Count - 1].dZ;
        }
        public double GetHeightAtStationLS(double dStationLS) => GetHeightAtStation(GetLSStationAsStation(dStationLS));

        /// <summary>Drawing position of the terrain line at a section station.</summary>
        public C123COMPoint3d GetPosition2dAtStation(double dStationLS) =>
            new C123COMPoint3d { dX = dStationLS * S.ScaleFactor, dY = (GetHeightAtStationLS(dStationLS) - S.RefHeight) * S.HeightFactor };

        public void RemoveVertex(short iIndex) => DeleteVertex(iIndex);

        /// <summary>Inserts a vertex at the given station (kept in station order); returns the station.</summary>
        public double InsertVertexStation(double x, double y, double z, double station)
        {
            var v = V;
            int i = v.FindIndex(p => p.dStation > station);
            v.Insert(i < 0 ? v.Count : i, new C123COMTerrainVertex { dX = x, dY = y, dZ = z, dStation = station, dOwnStation = station, bReal = 1, bValid = 1, cDescription = "" });
            return station;
        }
    }

    public class WrapperRoadAxis : Co123RoadAxisClass
    {
        /// <summary>Gradient height of the active axis at the station nearest to the point.</summary>
        public double GetHeightFor(ref C123COMPoint3d pt)
        {
            var a = C123Yard.Axes[C123Yard.CurrentAxis];
            return a.At(a.StationOf(pt.dX, pt.dY, out _))[2];
        }
    }

    public class WrapperSectTableRow : Co123SectTableRowClass
    {
        /// <summary>Row rectangle in the drawing: top left, width, height (rows stacked below the section, in their order), depth 0.</summary>
        public void GetDimensions(out C123COMPoint3d topLeft, out double dx, out double dy, out double dz)
        {
            var s = C123Yard.Section;
            double top = -s.DescriptionLength;
            foreach (var r in s.Rows) { if (r.Name == Name) break; if (r.Draw != 0) top -= r.Height; }
            topLeft = new C123COMPoint3d { dX = -s.DescriptionLength, dY = top };
            dx = s.DescriptionLength + s.VisibleEndStation - s.VisibleStartStation + s.TailLength;
            dy = Height;
            dz = 0;
        }
    }
}
