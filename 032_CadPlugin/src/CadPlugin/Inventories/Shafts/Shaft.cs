/*
 * Builds a drawable shaft from a sewage record: the center comes from the point with attribute
 * "SMP", the cover point from "DMP", and depth and radius from helper lookups; any missing center,
 * cover or depth marks the shaft incomplete. Conditions of the downstream node inspection are
 * grouped into damage stations keyed by vertical position, each placed at the center with an
 * upward direction. The nested collection enumerates the private station list, and the highest
 * automatic class is computed once after damages are read.
 */
using CadPlugin.Inventories.Damages;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;
using MyLog;
using MyUtilities.Geometry;
using SewageUtilities.Helpers;

namespace CadPlugin.Inventories.Shafts
{
    public class Shaft : SewageObject
    {
        public Point3d Center { get; private set; }
        public Point3d CoverPoint { get; private set; }
        public bool IsShaftComplete { get; private set; } = false;
        public bool IsCoverSet { get; private set; }
        public double Depth { get; private set; }
        public DamageClass MaxAutoDamageClass { get; private set; }
        private DamageClass __ManualDamageClass = DamageClass.Class0;
        public double Radius { get; private set; }
        /// <summary>
        /// Throws until a manual class was read from the node rating, so check
        /// IsManualDamageClassSet first.
        /// </summary>
        public DamageClass ManualDamageClass 
        {   get {
                if (!IsManualDamageClassSet) throw new System.FieldAccessException("ManualDamageClass is not set!");
                return __ManualDamageClass;
            }
            private set {
                __ManualDamageClass = value;
                IsManualDamageClassSet = true;
            }
        }
        public bool IsManualDamageClassSet { get; private set; }


        private DamagesCollection damages { get; set; }
        private List<DamageStation> damageStations { get; set; }

        public Shaft(SewageObjectsCollection owner, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen abwasser, InspizierteAbwassertechnischeAnlagen insp, InspizierteAbwassertechnischeAnlagen inspUp)
            : base(owner, abwasser, insp, inspUp)
        {
            damages = new DamagesCollection(this);
            damageStations = new List<DamageStation>();
            Initialize();
        }

        private void Initialize()
        {
            Center = new Point3d();
            // Starts true, and each missing piece below clears it.
            IsShaftComplete = true;

            bool centerSet = false;
            var SMP = SewageObjectHelpers.GetPunktByAttribut(Abwasser, "SMP");
            if (SMP != null)
            {
                centerSet = true;
                Center = IsybauHelpers.GetPoint3d(SMP);

                var DMP = SewageObjectHelpers.GetPunktByAttribut(Abwasser, "DMP");
                if (DMP == null)
                    IsShaftComplete = false;
                else
                {
                    //set the Rechtswert and Hochwert if there aren't set
                    if (!DMP.RechtswertIsSet)
                        DMP.Rechtswert = SMP.Rechtswert;
                    if (!DMP.HochwertIsSet)
                        DMP.Hochwert = SMP.Hochwert;

                    CoverPoint = new Point3d(DMP.Rechtswert, DMP.Hochwert, DMP.Punkthoehe);
                    IsCoverSet = true;
                }
            }
            if (!centerSet)
            {
                IsShaftComplete = false; //if no center is specified it is not a valid shaft
                System.Diagnostics.Debug.WriteLine("Shaft: " + Abwasser.Objektbezeichnung + " does not have a center!");
                MyLog.MyTraceSource.Information("Shaft: " + Abwasser.Objektbezeichnung + " does not have a center!"); 
            }

            Depth = 0;
            double depth = 0;
            // Depth stays 0 and the shaft becomes incomplete when the helper finds no depth.
            if (ShaftSewageObjectHelper.GetSchachtDepth(Abwasser, ref depth))
                Depth = depth;
            else
                IsShaftComplete = false;

            var schacht = ShaftSewageObjectHelper.GetSchacht(Abwasser);
            ShaftSewageObjectHelper.SMPData? smpData = null;
            if (schacht != null)
                smpData = ShaftSewageObjectHelper.Get_SMP_Data(schacht);

            // Without shaft data a default SMPData is used; the radius is half its Laenge, e.g.
            // 1.2 gives 0.6.
            if (smpData == null) smpData = new ShaftSewageObjectHelper.SMPData();
            Radius = smpData.Laenge / 2;
            InitializeDamages();

            MaxAutoDamageClass = GetHighestDamageClass();
        }

        private void InitializeDamages()
        {
            // Only the downstream inspection is read here; the upstream one is not used for
            // shafts.
            if (Inspizierte != null && Inspizierte.OptischeInspektion != null)
            {
                if (Inspizierte.OptischeInspektion.Auswahlelement is Knoten knoten)
                {
                    MaxAutoDamageClass = DamageClass.Class0;
                    Dictionary<int, List<SingleDamage>> stations = new ();
                    foreach (KZustand z in knoten.KZustands)
                    {
                        if (z.InspektionsKode == "DCA")
                        {
                            continue; //Schachtbeschreibung
                        }

                        // Keys are the vertical position times 1000 truncated to int, so
                        // conditions at the same rounded depth share one station, e.g. 1.2349
                        // becomes 1234.
                        int station = (int)(z.VertikaleLage * 1000);
                        if (!stations.ContainsKey(station))
                            stations.Add(station, new List<SingleDamage>());
                        List<SingleDamage> damages = stations[station];

                        // The manual class is set only when at least one condition other than the
                        // shaft description exists.
                        if (knoten.Bewertung != null && knoten.Bewertung.KlasseManuellIsSet) 
                            ManualDamageClass = DamageClassConverter.Convert(knoten.Bewertung.KlasseManuell);
                        DamageClass klasse = z.Klassifizierung != null ? DamageClassConverter.Convert(z.Klassifizierung.MaxSKeAuto) : DamageClass.ClassNotSet;

                        SingleDamage newDamage = new DataDrawers.Damages.SingleDamageShaft(z);
                        newDamage.DamageClass = klasse;

                        // The flag is static, so this warning appears once per process across all
                        // shafts; every shaft damage is a 0.3 long point damage.
                        if (!LineDamageWarningDisplayed)
                            MyLog.MyTraceSource.Warning("Line damage for shaft not yet supported!");
                        LineDamageWarningDisplayed = true;
                        newDamage.Length = 0.3;

                        damages.Add(newDamage);
                    }

                    foreach (var s in stations)
                    {
                        double station = ((double)s.Key) / 1000;
                        // Every station gets the center as position; its height is carried only by
                        // the station value passed to DamageStation.
                        PositionVector position = new PositionVector() { Position = Center, Direction = new Vector3d(0, 0, 1) };
                        DamageStation stat = new DamageStation(this, station, position);
                        foreach (var d in s.Value)
                            stat.AddDamage(d);

                        damageStations.Add(stat);
                    }
                }
            }
        }

        /// <summary>
        /// Both height arguments are ignored: the result is always the center and the center raised
        /// by Depth along z.
        /// </summary>
        public IEnumerable<Point3d> GetPoints(double lowestHeight, double highestHeight)
        {
            List<Point3d> points = new List<Point3d>();
            points.Add(Center);
            points.Add(Center.Add(new Vector3d(0, 0, Depth)));

            return points;
        }

        public IEnumerable<Point3d> GetAllPoints()
        {
            return GetPoints(0, Depth);
        }


        public static double DefaultRadius = 1;
        /// <summary>
        /// Station d maps to the center raised by d along z; values above Depth are still returned
        /// after a warning.
        /// </summary>
        public PositionVector? GetPositionAtStation(double d)
        {
            if (d > Depth)
                MyTraceSource.Warning($"Shaft station is bigger than depth (drawn above shaft). Shaft: {Abwasser.Objektbezeichnung} Station:{d} Depth:{Depth}");

            return new PositionVector() { Position = Center.Add(new Vector3d(0, 0, d)), Direction = new Vector3d(0, 0, 1) };
        }

        public DamagesCollection GetDamagesCollection()
        {
            return damages;
        }

        public DamageClass GetHighestDamageClass()
        {
            DamageClass maxClass = DamageClass.ClassNotSet;
            foreach (DamageStation ds in damageStations)
            {
                DamageClass cmp = ds.GetHighestDamageClass();
                if (maxClass < cmp) maxClass = cmp;
            }

            return maxClass;
        }

        /// <summary>
        /// Shared by all Shaft instances, so it is set by the first shaft that has a damage.
        /// </summary>
        private static bool LineDamageWarningDisplayed = false;

        /// <summary>
        /// Gives foreach access to the shaft's live station list through GetEnumerator without
        /// exposing the list.
        /// </summary>
        public class DamagesCollection
        {
            Shaft p;
            public DamagesCollection(Shaft p) { this.p = p; }

            public IEnumerator<DamageStation> GetEnumerator()
            {
                return p.damageStations.GetEnumerator();
            }
        }
    }
}
