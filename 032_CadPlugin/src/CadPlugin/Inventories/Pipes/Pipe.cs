/*
 * Builds a drawable pipe from a sewage record: the constructor sets the diameter, turns the
 * geometry edges into a chain of line and arc segments measured by running distance, then groups
 * inspection damages into stations placed on that chain. Each segment knows its start and end
 * distance, so point and position queries walk the list in order and can stop early. Setup order
 * matters: damages are read only once segments exist, because station positions are looked up on
 * them. The highest automatic damage class is computed once, at the end of construction.
 */
using CadPlugin.Inventories.DataDrawers;
using CadPlugin.Inventories.DataDrawers.Damages;
using CadPlugin.Inventories.Damages;
using CadPlugin.Inventories.Pipes.Segments;
using CadPlugin.Inventories.Shafts;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;
using MyLog;
using MyUtilities.Geometry;
using SewageUtilities.Helpers;

namespace CadPlugin.Inventories.Pipes
{
    public class Pipe : SewageObject
    {
        /// <summary>
        /// Static and writable, so a change affects only pipes built afterwards; it is used
        /// whenever the record yields no diameter.
        /// </summary>
        public static double DefaultDiameter = 0.8;

        public double Diameter { get; private set; }
        public Point3d StartPoint { get; private set; }
        public Point3d EndPoint { get; private set; }

        /// <summary>
        /// Becomes true only when at least one segment exists and the summed length exceeds 0.001.
        /// </summary>
        public bool IsPipeComplete { get; private set; } = false;
        public double Length { get; private set; }

        private List<Segment> segments { get; set; }
        public DamagesCollection GetDamagesCollection()
        {
            return damages;
        }
        private DamagesCollection damages { get; set; }
        private List<DamageStation> damageStations { get; set; }
        public DamageClass MaxAutoDamageClass { get; private set; }
        private DamageClass __ManualDamageClass = DamageClass.Class0;
        /// <summary>
        /// Reading this before a manual class was found throws, so callers check
        /// IsManualDamageClassSet first; if both inspections carry one, the upstream one wins
        /// because it is read second.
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
        /// <summary>
        /// Exposes only GetEnumerator, which is enough for foreach over the pipe's live station
        /// list without handing out the list itself.
        /// </summary>
        public class DamagesCollection
        {
            Pipe p;
            public DamagesCollection(Pipe p) { this.p = p; }

            public IEnumerator<DamageStation> GetEnumerator()
            {
                return p.damageStations.GetEnumerator();
            }
        }

        public Pipe(SewageObjectsCollection owner, Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab, InspizierteAbwassertechnischeAnlagen iab, InspizierteAbwassertechnischeAnlagen iabUpstream)
            : base(owner, ab, iab, iabUpstream)
        {
            // The lists must exist before Initialize, which fills them.
            damages = new DamagesCollection(this);
            damageStations = new List<DamageStation>();
            segments = new List<Segment>();
            Initialize();
        }

        private void Initialize()
        {
            Diameter = DefaultDiameter;
            double diameter = Diameter;
            // The default is passed in by ref, and Diameter is replaced only when the helper
            // reports success.
            if (PipeSewageObjectHelpers.GetPipeDiameter(Abwasser, ref diameter))
                Diameter = diameter;

            InitializeSegments();

            // Without segments no station could be positioned, so damages are skipped and
            // MaxAutoDamageClass stays ClassNotSet.
            if (segments.Any())
                InitalizeDamages();

            MaxAutoDamageClass = GetHighestDamageClass();
        }

        private void InitializeSegments()
        {
            segments.Clear();
            if (Abwasser.Geometrie == null)
            {
                MyTraceSource.Warning("No geometry data found for pipe: " + Abwasser.Objektbezeichnung + " . Damages also are not drawn");
                return;   
            }

            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie geometrie = Abwasser.Geometrie;
            if (geometrie.GeometrieDaten == null)
                return;

            List<Kante>? edges = null;
            if (geometrie.GeometrieDaten.Kantes.Count > 0)
            {
                edges = geometrie.GeometrieDaten.Kantes;
            }

            // An empty edge list returns here, leaving the pipe incomplete with zero length.
            if (edges == null) 
                return;

            Kante? prevEdge = null;
            double currentDistance = 0;
            if (edges.Count() >= 1)
            {
                // The record's selection element must be a Kante or this cast throws; its inflow
                // and outflow invert heights fill the first start and last end point heights only
                // where those points lack their own, writing into the record.
                Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante edge = (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante)Abwasser.Auswahlelement;
                //if there are heights, maybe they are more correct
                if (!edges.First().Start.PunkthoeheIsSet && edge.SohlhoeheZulaufFormatted != "")
                    edges.First().Start.Punkthoehe = edge.SohlhoeheZulauf;
                
                if (!edges.Last().Ende.PunkthoeheIsSet && edge.SohlhoeheAblaufIsSet)
                    edges.Last().Ende.Punkthoehe = edge.SohlhoeheAblauf;

            }

            foreach (Kante edge in edges)
            {
                if (prevEdge != null)
                {
                    // Gaps between consecutive edges longer than 0.03 get a bridging straight
                    // segment so distances stay continuous; e.g. previous end (0,0,0) and next
                    // start (0.05,0,0) add a 0.05 line and advance the distance by 0.05, while a
                    // 0.02 gap is ignored.
                    if (IsybauHelpers.GetPoint3d(prevEdge.Ende).GetVectorTo(IsybauHelpers.GetPoint3d(edge.Start)).Length > 0.03)
                    {
                        LineSegment ls = new LineSegment(IsybauHelpers.GetPoint3d(prevEdge.Ende), IsybauHelpers.GetPoint3d(edge.Start), currentDistance);
                        segments.Add(ls);
                        currentDistance += ls.Length;
                    }
                }
                else
                {
                    StartPoint = IsybauHelpers.GetPoint3d(edge.Start);
                }

                Segment seg = null;
                // An edge without a middle point is straight; otherwise an arc is interpolated
                // through start, middle and end converted to CAD points.
                if (edge.Mitte == null)
                {
                    seg = new LineSegment(IsybauHelpers.GetPoint3d(edge.Start), IsybauHelpers.GetPoint3d(edge.Ende), currentDistance);
                }
                else
                {
                    seg = new InterpolatedArc(this, CADGraphicsConverter.ToCADPoint(IsybauHelpers.GetPoint3d(edge.Start)), CADGraphicsConverter.ToCADPoint(IsybauHelpers.GetPoint3d(edge.Mitte)), CADGraphicsConverter.ToCADPoint(IsybauHelpers.GetPoint3d(edge.Ende)), currentDistance);
                }

                // Each segment got the running distance as its start before it is advanced, so the
                // segments tile the range from 0 to Length in order.
                currentDistance += seg.Length;
                segments.Add(seg);
                prevEdge = edge;
            }

            EndPoint = segments.Last().EndPoint;
            Length = currentDistance;
            if (segments.Count >= 1 && Length > 0.001)
                IsPipeComplete = true;
        }

        private void InitalizeDamages()
        {
            // Keys are the station times 1000 truncated to int, so conditions from both
            // inspections at the same rounded station share one list; e.g. 12.3456 becomes 12345
            // and later 12.345.
            Dictionary<int, List<SingleDamage>> stations = new();

            Action<InspizierteAbwassertechnischeAnlagen> AddDamages = (status) =>
            {
                if (status.OptischeInspektion != null && status.OptischeInspektion.Auswahlelement is Rohrleitung rl)
                {
                    if (rl.Bewertung != null && rl.Bewertung.KlasseManuellIsSet) 
                        ManualDamageClass = DamageClassConverter.Convert(rl.Bewertung.KlasseManuell);
                    foreach (RZustand z in rl.RZustands)
                    {
                        int station = (int)(z.Station * 1000);

                        if (!stations.ContainsKey(station))
                            stations.Add(station, new List<SingleDamage>());
                        List<SingleDamage> damages = stations[station];

                        DamageClass klasse = z.Klassifizierung != null ? DamageClassConverter.Convert(z.Klassifizierung.MaxSKeAuto) : DamageClass.ClassNotSet;
                        bool isLineDamage = false;
                        // Point damages, and line damages whose end is not found, are drawn 0.3
                        // long.
                        double length = 0.3;
                        if (Isybau2015.PipeHelper.IsLineDamageStart(z))
                        {
                            isLineDamage = true;
                            // For a line damage the length is end station minus start station,
                            // e.g. start 4.2 and end 7.0 give 2.8.
                            RZustand endOfLineDamage = Isybau2015.PipeHelper.FindLineDamageEnd(z, rl.RZustands);
                            if (endOfLineDamage == null)
                                MyTraceSource.Warning($"Line damage end not found for pipe {Abwasser.Objektbezeichnung} on station {station.ToString("0.000")} for damage {z.InspektionsKode}");
                            else
                                length = endOfLineDamage.Station - z.Station;
                        }

                        SingleDamage newDamage = new DataDrawers.Damages.SingleDamagePipe(z);
                        newDamage.DamageClass = klasse;
                        newDamage.Length = length;
                        newDamage.IsLineDamage = isLineDamage;
                        newDamage.ClockPosition = z.PositionVon;

                        damages.Add(newDamage);
                    }
                }
            };

            // The downstream inspection is read before the upstream one; both feed the same
            // station dictionary.
            if(Inspizierte != null)
                AddDamages(Inspizierte);
            if(InspizierteUpstream != null)
                AddDamages(InspizierteUpstream);

            foreach (var s in stations)
            {
                double station = ((double)s.Key) / 1000;
                PositionVector? position = GetPositionAtDistance(station);
                // A station outside 0 to Length has no segment, so it is logged and its damages
                // are dropped.
                if (position == null)
                {
                    MyTraceSource.Warning("Position on pipe not found for station: " + station.ToString("0.000"));
                    continue;
                }

                DamageStation stat = new DamageStation(this, station, position.Value);
                foreach (var d in s.Value)
                    stat.AddDamage(d);

                damageStations.Add(stat);
            }
        }

        /// <summary>
        /// Out-of-range bounds only log a warning; null is returned only when the range lies wholly
        /// outside the pipe. Segments ending before startDistance are skipped, each later one
        /// contributes its points in range, and the loop stops after the segment holding
        /// endDistance.
        /// </summary>
        public IEnumerable<Point3d>? GetPoints(double startDistance, double endDistance)
        {
            if (startDistance < 0) MyTraceSource.Warning("Start distance of pipe must not be less than 0! Current: " + startDistance.ToString("0.000") + " for pipe: " + Abwasser.Objektbezeichnung);
            if (endDistance > Length) MyTraceSource.Warning("End distance of pipe must not be bigger than length! Current: " + endDistance.ToString("0.000") + " length:" + Length.ToString("0.000") + " for pipe: " + Abwasser.Objektbezeichnung);

            if (endDistance < 0 || startDistance > Length) 
                return null;

            List<Point3d> points = new List<Point3d>(); 
            foreach (var seg in segments)
            {
                if (startDistance > seg.EndDistance) continue;

                var points2 = seg.GetPoints(startDistance, endDistance);

                if (points2 != null && points2.Any())
                {
                    //remove the last point if it is equal to points[0] (end point of the previous segment is the same as the first of the actual segment)
                    bool removedOne = false;
                    // prevCdd is the index the new segment's first point will take, so RemoveAt
                    // drops that duplicate of the previous segment's last point rather than the
                    // previous point.
                    int prevCdd = points.Count;
                    Point3d prevLast = points.LastOrDefault();
                    if (points.Count > 0)
                    {
                        Point3d newFirst = points2.First();
                        if (prevLast.GetVectorTo(newFirst).Length < 0.001)
                            removedOne = true;
                    }
                    points.AddRange(points2);
                    if (removedOne)
                    {
                        points.RemoveAt(prevCdd);
                    }
                }

                if (endDistance < seg.EndDistance)
                    break;
            }

            //remove points too close to the previous one
            List<Point3d> res = new List<Point3d>();
            bool first = true;
            Point3d prev = new();
            // Consecutive points 0.0001 or closer are merged, keeping the earlier one; the first
            // point is always kept.
            foreach (var p in points)
            {
                if (first)
                {
                    first = false;
                    prev = p;
                    res.Add(p);
                    continue;
                }
                if (prev.GetVectorTo(p).Length > 0.0001)
                {
                    res.Add(p);
                    prev = p;
                }
            }

            return res;
        }

        public IEnumerable<Point3d> GetAllPoints()
        {
            return GetPoints(0, Length);
        }

        /// <summary>
        /// Ranges are closed, so at a joint the earlier segment wins; null is returned when no
        /// segment contains the distance.
        /// </summary>
        public PositionVector? GetPositionAtDistance(double distance)
        {
            PositionVector? pos = null;
            foreach (var seg in segments)
                if (seg.DoesBelongToSegment(distance))
                {
                    pos = seg.GetPositionAtDistance(distance);
                    break;
                }

            return pos;
        }

        public PositionVector? GetPositionForMiddlePoint()
        {
            return GetPositionAtDistance(Length / 2);
        }

        /// <summary>
        /// Starts at ClassNotSet and keeps the largest station class by enum order, so a pipe
        /// without stations reports ClassNotSet.
        /// </summary>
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
        /// Looks up both shafts by the inflow and outflow node names of the record's edge; returns
        /// true only when both are found, though each found one is still written to its ref.
        /// </summary>
        public bool GetStartEndShaft(ref Shaft? startShaft, ref Shaft? endShaft)
        {
            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante kante = Abwasser.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
            //find shaft by name
            startShaft = OwningCollection.GetShaft(kante.KnotenZulauf);
            endShaft = OwningCollection.GetShaft(kante.KnotenAblauf);
            return startShaft != null && endShaft != null;
        }
    }
}
