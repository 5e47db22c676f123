/*
 * Prepares pipe and shaft objects from sewer-system records and then computes their geometry.
 * CreateEventArgs wraps records as Pipe or Shaft and adds placeholder shaft records, registered
 * with the global Manager, for every shaft name a pipe references but the master data lacks.
 * CreateGeometry pairs each pipe that has geometry with its start and end shaft, lets the pipe
 * compute its points, and fills missing shaft centres. Only then does it ask pipes and shafts to
 * create their geometry. Two private caches look up or lazily create Shaft and Pipe objects by
 * Objektbezeichnung.
 */
using Inventory.CAD.Geometry;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using MyLog;
namespace Inventory.CAD.GeometryAssignment.Data
{
    internal class GeometryDataManager
    {

        internal static DataManagerEventArgs CreateEventArgs(IEnumerable<AbwassertechnischeAnlagen> obj)
        {
            DataManagerEventArgs args = new DataManagerEventArgs();
            // Objektart 1 marks pipes and 2 marks shafts throughout this class; records of other
            // kinds are ignored.
            List<Pipe> pipes = obj.Where(x => x.Objektart == 1).Select(x => new Pipe(x)).ToList();
            List<Shaft> shafts = obj.Where(x => x.Objektart == 2).Select(x => new Shaft(x)).ToList();


            List<Tuple<Shaft, AbwassertechnischeAnlagen>> tempPipeShaft = new List<Tuple<Shaft, AbwassertechnischeAnlagen>>();

            // Reads the first Stammdatenkollektiv of the global Manager, so one must exist before
            // this is called; placeholder shafts are added to it.
            var stamm = Manager.Instance.IsybauManager.Identifikation.Datenkollektive.Stammdatenkollektiv[0];


            // Builds a minimal shaft record: Objektart 2 with a Knoten of KnotenTyp 0 that holds a
            // Schacht of SchachtFunktion 1, linked through constructors and Auswahlelement.
            var createDummyShaft = new Func<string, AbwassertechnischeAnlagen>((x) =>
            {
                var a = new AbwassertechnischeAnlagen(stamm);
                stamm.AbwassertechnischeAnlagen.Add(a);
                a.Objektbezeichnung = x;
                a.Objektart = 2;

                var kno = new Knoten(a);
                a.Auswahlelement = kno;
                kno.KnotenTyp = 0;


                var s = new Schacht(kno);
                kno.Auswahlelement = s;
                s.SchachtFunktion = 1;

                return a;
            });

            // Starts from the shaft names already in the master data and grows as names are
            // queued, so each missing name is created once. Example: with defined {S1}, pipes
            // S1→S2 and S2→S3 queue S2, then S3.
            var definedShafts = new HashSet<string>(stamm.AbwassertechnischeAnlagen.Where(s => s.Objektart == 2).Select(s => s.Objektbezeichnung));

            var shaftToCreateList = new List<string>();
            foreach (var p in pipes)
            {
                var fromShaftName = p.FromShaft;
                var toShaftName = p.ToShaft;
                if (!definedShafts.Contains(fromShaftName))
                {
                    shaftToCreateList.Add(fromShaftName);
                    definedShafts.Add(fromShaftName);
                }
                if (!definedShafts.Contains(toShaftName))
                {
                    shaftToCreateList.Add(toShaftName);
                    definedShafts.Add(toShaftName);
                }
            }

            foreach (var sname in shaftToCreateList)
            {
                var dummyAb = createDummyShaft(sname);
                var sh = new Shaft(dummyAb);

                tempPipeShaft.Add(new Tuple<Shaft, AbwassertechnischeAnlagen>(sh, dummyAb));
            }

            // Placeholders are registered with the manager and appended to the shafts list, so
            // later geometry steps find them like real shafts.
            Manager.Instance.IsybauManager.AddMainObjects(tempPipeShaft.Select(x => x.Item2).ToArray());
            shafts.AddRange(tempPipeShaft.Select(x => x.Item1));

            args.Pipes = pipes;
            args.Shafts = shafts;
            return args;
        }

        internal static void CreateGeometry(DataManagerEventArgs args, Isybau2015.Identifikation id)
        {
            if (!args.CreateGeometry) return;

            var tmpKollektiv = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen;
            // ToDictionary throws on a duplicate Objektbezeichnung, both here and for the pipes
            // and shafts in the args below.
            Dictionary<string, AbwassertechnischeAnlagen> pipes = tmpKollektiv.Where(x => x.Objektart == 1).ToDictionary(x => x.Objektbezeichnung);
            Dictionary<string, AbwassertechnischeAnlagen> shafts = tmpKollektiv.Where(x => x.Objektart == 2).ToDictionary(x => x.Objektbezeichnung);

            var p = args.Pipes ?? new List<Pipe>();
            var sh = args.Shafts ?? new List<Shaft>();
            Dictionary<string, Pipe> newPipes = p.ToDictionary(x => x.AbwasserObject.Objektbezeichnung);
            Dictionary<string, Shaft> newShafts = sh.ToDictionary(x => x.AbwasserObject.Objektbezeichnung);

            // The caches start from the args' objects, so lookups return those same instances.
            // Shafts found only in the master data are created once and reused across pipes.
            ShaftFlyweight shaftFlyFactory = new ShaftFlyweight(newShafts);
            PipeFlyweight pipeFlyFactory = new PipeFlyweight(newPipes);

            var geomPipes = newPipes.Where(x => x.Value.IsGeometryAssigned);
            var geomShafts = newShafts.Where(x => x.Value.IsGeometryAssigned);

            foreach (var pip in geomPipes)
            {
                // The pipe's own record is a key in the cache, so this returns the same Pipe
                // instance.
                var pipeDat = pipeFlyFactory.GetPipeData(pip.Value.AbwasserObject);
                if (pipeDat == null)
                    continue;

                Shaft shaftStart = null;
                Shaft shaftEnd = null;

                if (shafts.ContainsKey(pipeDat.FromShaft))
                {
                    shaftStart = shaftFlyFactory.GetShaftData(shafts[pipeDat.FromShaft]);
                }
                if (shafts.ContainsKey(pipeDat.ToShaft))
                {
                    shaftEnd = shaftFlyFactory.GetShaftData(shafts[pipeDat.ToShaft]);
                }

                // A pipe whose start or end shaft is not in the master data is logged and skipped,
                // and its points stay uncalculated.
                if (shaftStart == null || shaftEnd == null)
                {
                    var start = pipeDat.FromShaft;
                    var end = pipeDat.ToShaft;

                    string nonExisting = "";
                    if (shaftStart == null) nonExisting += "start shaft " + start + " ";
                    if (shaftEnd == null) nonExisting += "end shaft " + end + " ";
                    MyTraceSource.Warning($"Pipe {pipeDat.Name} does not have: " + nonExisting);
                    continue;
                }


                pipeDat.ApplyPoints(shaftStart, shaftEnd);
                // A shaft without an SMP centre takes the one computed by the first pipe that
                // reaches it; later pipes then find it already set.
                if (shaftStart.CenterSMP == null)
                    shaftStart.CenterSMP = pipeDat.CalculatedPoints.StartPointSMP.ToPoint(PointType.SMP);
                if (shaftEnd.CenterSMP == null)
                    shaftEnd.CenterSMP = pipeDat.CalculatedPoints.EndPointSMP.ToPoint(PointType.SMP);
            }

            // Runs after all pipes are processed, so shared shafts already have centres. Shafts
            // the cache built from master data are not in geomShafts and get no CreateGeometry
            // call.
            foreach (var pip in geomPipes)
                pip.Value.CreateGeometry();

            foreach (var shas in geomShafts)
                shas.Value.CreateGeometry();
        }

        /// <summary>
        /// Unlike the overload above, this ignores the CreateGeometry flag and builds geometry for
        /// every pipe and shaft present.
        /// </summary>
        internal static void CreateGeometry(DataManagerEventArgs args)
        {
            if (args.Pipes != null)
                foreach (var pip in args.Pipes)
                    pip.CreateGeometry();
            if (args.Shafts != null)
                foreach (var shas in args.Shafts)
                    shas.CreateGeometry();
        }

        private class ShaftFlyweight
        {
            private Dictionary<string, Shaft> shafts;

            public ShaftFlyweight(Dictionary<string, Shaft> existingShafts)
            {
                shafts = existingShafts.ToDictionary(x => x.Key, x => x.Value);
            }

            /// <summary>
            /// Returns null for a null record or for one whose Auswahlelement is not a Knoten;
            /// otherwise it builds and caches a new Shaft.
            /// </summary>
            public Shaft GetShaftData(AbwassertechnischeAnlagen ab)
            {
                if (ab == null) return null; 
                if (shafts.ContainsKey(ab.Objektbezeichnung)) return shafts[ab.Objektbezeichnung];
                var kno = ab.Auswahlelement as Knoten;
                if (kno == null) return null;

                var newShaft = new Shaft(ab);

                var schacht = kno.Auswahlelement as Schacht;
                if (schacht != null)
                {
                    var unterteil = schacht.Unterteil;
                    if (unterteil != null)
                        newShaft.DiameterMM = (int)(unterteil.BreiteUnterteil * 1000);
                }

                var geom = ab.Geometrie;
                if (geom != null && geom.GeometrieDaten != null)
                {
                    var geomData = geom.GeometrieDaten;
                    foreach (var point in geomData.Punkts)
                    {
                        // The first point whose attribute is exactly "SMP" becomes the untyped
                        // centre; without one, CenterSMP stays null for CreateGeometry to fill.
                        if (point.PunktattributAbwasser == "SMP")
                        {
                            newShaft.CenterSMP = new Geometry.Point(point.Rechtswert, point.Hochwert, point.Punkthoehe);
                            break;
                        }
                    }
                }

                shafts.Add(newShaft.Name, newShaft);
                return newShaft;
            }
        }
        private class PipeFlyweight
        {
            private Dictionary<string, Pipe> pipes;

            public PipeFlyweight(Dictionary<string, Pipe> existingPipes)
            {
                pipes = existingPipes.ToDictionary(x => x.Key, x => x.Value);
            }
            public Pipe GetPipeData(AbwassertechnischeAnlagen ab)
            {
                if (pipes.ContainsKey(ab.Objektbezeichnung)) return pipes[ab.Objektbezeichnung];
                // Only records whose Auswahlelement is a Kante become pipes; any other record
                // yields null.
                var pip = ab.Auswahlelement as Kante;
                if (pip == null) return null;

                Pipe newPipe = new Pipe(ab);
                pipes.Add(newPipe.Name, newPipe);

                return newPipe;

            }
        }
    }
}
