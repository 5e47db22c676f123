/*
 * Collects damages per station for subclasses to filter into drawable data, scales pipe diameters
 * into ring diameters per damage class, and moves drawing entities to one elevation. A
 * DamageDrawerFilter subclass receives stations through AddStation or AddDamages, then turns the
 * accumulated Data into a FilteredDrawingData made of FilteredStation entries. DamageRingSize
 * keeps a static table of scale factors derived from one minimum factor, and rebuilds it whenever
 * that factor changes. EntitiesHeight0 hands each entity to a type-specific overload that rewrites
 * its Z coordinate inside the caller's transaction.
 */
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.View;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.Inventories.DataDrawers.Drawers
{
    public abstract class DamageDrawerFilter
    {
        /// <summary>
        /// Keyed by station. Lists are only appended to, so damages keep the order they were added
        /// in, and a damage added twice appears twice.
        /// </summary>
        protected Dictionary<DamageStation, List<SingleDamage>> Data = new Dictionary<DamageStation, List<SingleDamage>>();
        public abstract FilteredDrawingData GetFilteredData();
        public void AddStation(DamageStation station)
        {
            // The station is itself enumerated as its damages, so every damage it yields is stored
            // under its own key.
            AddDamages(station, station);
        }
        public void AddDamages(DamageStation station, IEnumerable<SingleDamage> damages)
        {
            // The list is created the first time a station is seen, so later calls append to the
            // same list.
            if (!Data.ContainsKey(station))
                Data.Add(station, new List<SingleDamage>());
            var l = Data[station];
            // ToArray reads the sequence once, before anything is appended.
            l.AddRange(damages.ToArray());
        }
        public void Clear()
        {
            Data.Clear();
        }
    }

    internal class DamageRingSize
    {
        /// <summary>
        /// Factor applied to a pipe diameter. With the default 1.005, consecutive classes differ by
        /// a step of 0.005.
        /// </summary>
        public static double MinimumRingPercentageSize { get; private set; } = 1.005;
        /// <summary>
        /// Indexed by (int)class + 1 and filled by UpdateClasses.
        /// </summary>
        private static double[] classesPercentage;
        static DamageRingSize()
        {
            // The array must exist before UpdateClasses writes into it.
            classesPercentage = new double[7];
            UpdateClasses();
        }
        public static void SetNewMinimumPercentage(double p)
        {
            // The table is rebuilt at once, so only diameters computed after this call use the new
            // factor.
            MinimumRingPercentageSize = p;
            UpdateClasses();
        }
        private static void UpdateClasses()
        {
            // With the default 1.005 the step is 0.005, so index i holds 1.005 + i * 0.005; for
            // example, index 2 holds 1.015.
            var defDifference = MinimumRingPercentageSize - 1;
            for (DamageClass cl = DamageClass.ClassNotSet; cl <= DamageClass.Class5; cl++)
            {
                int i = (int)cl;
                // Shifted by one, matching the lookup in GetRingDiameterForDamage and
                // GetRingDiamaterForCompletePipe.
                i++;
                double percent = MinimumRingPercentageSize + (i * defDifference);
                classesPercentage[i] = percent;
            }
        }
        public static double GetRingDiameterForDamage(double pipeDiameter, DamageClass dmg)
        {
            int i = (int)dmg;
            i++;
            // Example: a pipe diameter of 0.3 with a table entry of 1.015 gives 0.3045.
            double d = pipeDiameter * classesPercentage[i];
            return d;
        }
        public static double GetRingDiamaterForCompletePipe(double pipeDiameter, DamageClass dmg)
        {
            double diameter = 0;
            int intRes = 1;
            double deltaPercentage = MinimumRingPercentageSize - 1;
            // intRes is 1, so the result is pipeDiameter * (1 + delta / 2) regardless of dmg. With
            // the default factor and a diameter of 0.3 this gives 0.30075.
            switch (intRes)
            {
                case 1:
                    diameter = pipeDiameter * (1 + deltaPercentage / 2);
                    break;
                case 2:
                    int i = (int)dmg;
                    i++;
                    diameter = pipeDiameter * (classesPercentage[i] - deltaPercentage);
                    break;
            }
            return diameter;
        }
    }

    internal class EntitiesHeight0
    {
        /// <summary>
        /// Each overload returns false when the cast gave null, so the first matching type handles
        /// the entity and `continue` skips the rest. Entities of other types are left unchanged.
        /// </summary>
        public static void SetZ(IEnumerable<Entity> entities, Transaction tr, double newZ = 0)
        {
            foreach (Entity e in entities)
            {
                if (SetZ(e as Line, newZ, tr)) continue;
                if (SetZ(e as BlockReference, newZ, tr)) continue;
                if (SetZ(e as Circle, newZ, tr)) continue;
                if (SetZ(e as DBPoint, newZ, tr)) continue;
                if (SetZ(e as Polyline, newZ, tr)) continue;
                if (SetZ(e as Polyline3d, newZ, tr)) continue;
                if (SetZ(e as DBText, newZ, tr)) continue;
                if (SetZ(e as MText, newZ, tr)) continue;
            }
        }
        private static bool CheckEntity(Entity e)
        {
            if (e == null) return false;
            // Entities opened for read are upgraded so that the setters below can write.
            if (!e.IsWriteEnabled) e.UpgradeOpen();
            return true;
        }
        private static bool SetZ(Line l, double z, Transaction tr)
        {
            if (!CheckEntity(l)) return false;
            l.StartPoint = new Point3d(l.StartPoint.X, l.StartPoint.Y, z);
            l.EndPoint = new Point3d(l.EndPoint.X, l.EndPoint.Y, z);
            return true;
        }
        private static bool SetZ(BlockReference br, double z, Transaction tr)
        {
            if (!CheckEntity(br)) return false;
            // Translating by -dz moves the whole reference so that its position ends at z.
            // Example: Z = 5 and z = 0 give dz = 5, so the reference moves down by 5.
            var dz = br.Position.Z - z;
            Matrix3d m = Matrix3d.Displacement(new Vector3d(0, 0, -dz));
            br.TransformBy(m);
            return true;
        }
        private static bool SetZ(Circle c, double z, Transaction tr)
        {
            if (!CheckEntity(c)) return false;
            c.Center = new Point3d(c.Center.X, c.Center.Y, z);
            return true;
        }
        private static bool SetZ(DBPoint p, double z, Transaction tr)
        {
            if (!CheckEntity(p)) return false;
            p.Position = new Point3d(p.Position.X, p.Position.Y, z);
            return true;
        }
        private static bool SetZ(Polyline pl, double z, Transaction tr)
        {
            if (!CheckEntity(pl)) return false;
            // A lightweight polyline has one elevation for all its vertices, so this single
            // assignment moves every vertex.
            pl.Elevation = z;
            return true;
        }
        private static bool SetZ(Polyline3d pl, double z, Transaction tr)
        {
            if (!CheckEntity(pl)) return false;
            // The only overload that passes the transaction on, here to a SetZ call on the 3D
            // polyline.
            pl.SetZ(tr, z);
            return true;
        }
        private static bool SetZ(DBText t, double z, Transaction tr)
        {
            if (!CheckEntity(t)) return false;
            t.Position = new Point3d(t.Position.X, t.Position.Y, z);
            return true;
        }
        private static bool SetZ(MText t, double z, Transaction tr)
        {
            if (!CheckEntity(t)) return false;
            t.Location = new Point3d(t.Location.X, t.Location.Y, z);
            return true;
        }
    }

    /// <summary>
    /// Pairs a station with the damages that a filter kept for it.
    /// </summary>
    public class FilteredStation
    {
        public DamageStation Station { get; set; }
        public List<SingleDamage> Damages { get; private set; } = new List<SingleDamage>();
    }
    /// <summary>
    /// Returned by GetFilteredData, with one FilteredStation entry per station.
    /// </summary>
    public class FilteredDrawingData
    {
        public List<FilteredStation> Stations { get; private set; } = new List<FilteredStation>();
    }
}
