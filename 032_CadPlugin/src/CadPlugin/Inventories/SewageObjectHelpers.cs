/*
 * Reads values from the Isybau2015 object model of sewage installations and turns its geometry
 * into drawing entities. GetPolygonPoints flattens a polygon's chain of edges into an ordered
 * point list. The two drawing methods use that list to create a 2D or 3D polyline in the caller's
 * transaction and block. The pipe and shaft helpers walk the nested Auswahlelement chain and
 * report through a bool and a ref parameter whether a value was set.
 */
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Ownerships;
using SewageUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Polygon = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedaten.Polygon;

namespace CadPlugin.Inventories
{


    public static class SewageObjectHelpers
    {
        /// <summary>
        /// Reaches the owners collection three Parent levels above the installation. A null at any
        /// level, or no ownership entry, returns null. A found owner name is returned trimmed.
        /// </summary>
        public static string GetOwner(this AbwassertechnischeAnlagen ab)
        {
            string res = null;
            var owner = ab?.Parent?.Parent?.Parent?.Owners?.GetOwnership(ab);
            if (owner != null) res = owner.Value.Owner.Trim();
            return res;
        }



        /// <summary>
        /// Returns the first point whose attribute equals att, using ordinal string comparison.
        /// Returns null when the geometry, its data or the point list is missing, or when nothing
        /// matches.
        /// </summary>
        public static Punkt GetPunktByAttribut(AbwassertechnischeAnlagen ab, string att)
        {
            if (ab.Geometrie == null) return null;
            if (ab.Geometrie.GeometrieDaten == null) return null;
            if (ab.Geometrie.GeometrieDaten.Punkts == null) return null;

            Punkt point = null;
            foreach (var p in ab.Geometrie.GeometrieDaten.Punkts)
            {
                if (p.PunktattributAbwasser == att) { point = p; break; }
            }
            return point;
        }

        /// <summary>
        /// Assumes each edge starts where the previous one ended. The first edge adds its start and
        /// end points, and every later edge adds only its end. For example, edges A→B and B→C give
        /// A, B, C. A polygon with no edges gives an empty list.
        /// </summary>
        private static List<Point3d> GetPolygonPoints(Polygon pl)
        {
            List<Point3d> points = new List<Point3d>();
            foreach (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante k in pl.Kantes)
            {
                MyUtilities.Geometry.Point3d point = new MyUtilities.Geometry.Point3d();
                if (points.Count == 0)
                {
                    Punkt p = k.Start;
                    point = p.GetPoint3d();
                    points.Add(new Point3d(point.X, point.Y, point.Z));
                }

                Punkt pa = k.Ende;
                point = pa.GetPoint3d();
                points.Add(new Point3d(point.X, point.Y, point.Z));
            }
            return points;
        }
        /// <summary>
        /// Builds a lightweight polyline from the polygon's points. It holds only X and Y per
        /// vertex, so a single elevation is taken from the first point's Z and the other Z values
        /// are dropped. An empty polygon gives elevation 0.
        /// </summary>
        public static Polyline DrawPolygon2d(CadPlugin.Common.TransactionData data, Polygon pg)
        {
            var pl = data.Tr.CreateEntity<Polyline>(data.Btr);
            double height = 0;
            bool first = false;
            foreach (var item in GetPolygonPoints(pg))
            {
                if (!first)
                {
                    height = item.Z;
                    first = true;
                }
                pl.AddPoints(item.GetAs2d());
            }
            pl.Elevation = height;
            return pl;
        }
        /// <summary>
        /// The polyline is added to the block and registered with the transaction first. Points are
        /// then appended one per polygon vertex, so each keeps its own Z.
        /// </summary>
        public static Polyline3d DrawPolygon3d(CadPlugin.Common.TransactionData data, Polygon pg)
        {
            var pl = new Polyline3d();
            data.Btr.AppendEntity(pl);
            data.Tr.AddNewlyCreatedDBObject(pl, true);
            foreach (var item in GetPolygonPoints(pg))
            {
                pl.AppendPoint(item);
            }
            return pl;
        }

    }

    internal class PipeSewageObjectHelpers
    {
        /// <summary>
        /// Reads the edge profile width when set and divides it by 1000; for example, 300 becomes
        /// 0.3. On false, d keeps the caller's value.
        /// </summary>
        public static bool GetPipeDiameter(AbwassertechnischeAnlagen ab, ref double d)
        {
            if (ab.Auswahlelement == null) return false;
            
                var k = ab.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
                if (k == null) return false;
                if (k.Profil == null) return false;
                if (!k.Profil.ProfilbreiteIsSet) return false;
                d = k.Profil.Profilbreite / 1000.0;
                return true;
            
        }
    }

    internal static class ShaftSewageObjectHelper
    {
        /// <summary>
        /// Walks Auswahlelement from the installation to a Knoten and then to a Schacht. Any null
        /// or wrong type along the way returns null.
        /// </summary>
        public static Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht
            GetSchacht(this AbwassertechnischeAnlagen ab)
        {
            if (ab == null) return null;
            if (ab.Auswahlelement == null) return null;
            var k = ab.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
            if (k == null) return null;
            if (k.Auswahlelement == null) return null;
            var s = k.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht;
            return s;
        }
        /// <summary>
        /// Follows the same chain as GetSchacht and copies the depth only when it is flagged as
        /// set. On false, d keeps the caller's value.
        /// </summary>
        public static bool GetSchachtDepth(AbwassertechnischeAnlagen ab, ref double d)
        {
            if (ab.Auswahlelement == null) return false;
            var k = ab.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
            if (k == null) return false;
            var s = k.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht;
            if (s == null) return false;
            if (!s.SchachttiefeIsSet) return false;
            d = s.Schachttiefe;
            return true;
        }

        /// <summary>
        /// Holds shaft dimensions and material, starting from 1, 1, 0 and an empty string. These
        /// defaults remain for any field that no source sets.
        /// </summary>
        public class SMPData
        {
            public double Laenge { get; set; }
            public double Breite { get; set; }
            public double Hoehe { get; set; }
            public string Material { get; set; }
            public SMPData()
            {
                Laenge = 1;
                Breite = 1;
                Hoehe = 0;
                Material = "";
            }
        }
        /// <summary>
        /// Fills data from Aufbau first and then Unterteil, so a value set in both takes the
        /// Unterteil one; an Aufbau length of 2 and an Unterteil length of 3 give 3. A passed-in
        /// instance is updated and returned, not copied.
        /// </summary>
        public static SMPData Get_SMP_Data(Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht sc, SMPData data=null)
        {
            if(data==null)data = new SMPData();
            var obj = sc.Aufbau;
            if (obj != null)
            {
                if (obj.LaengeAufbauIsSet) data.Laenge = obj.LaengeAufbau;
                if (obj.BreiteAufbauIsSet) data.Breite = obj.BreiteAufbau;
                if (obj.HoeheAufbauIsSet) data.Hoehe = obj.HoeheAufbau;
                if (obj.MaterialAufbauIsSet) data.Material = obj.MaterialAufbau;
            }
            var obj2 = sc.Unterteil;
            if (obj2 != null)
            {
                if (obj2.LaengeUnterteilIsSet) data.Laenge = obj2.LaengeUnterteil;
                if (obj2.BreiteUnterteilIsSet) data.Breite = obj2.BreiteUnterteil;
                if (obj2.HoeheUnterteilIsSet) data.Hoehe = obj2.HoeheUnterteil;
                if (obj2.MaterialUnterteilIsSet) data.Material = obj2.MaterialUnterteil;
            }
            return data;
        }
    }
}
