/*
 * Reads an Isybau XML data set and builds a SewageNetwork from it. Shafts of the first master data
 * collection are indexed by name, a starting shaft is chosen through the injected selection, and a
 * NetworkTree supplies the main path. LoadPathToNetwork turns that path into a chain of shafts and
 * main pipes. Each connection line is then attached by name to a shaft or pipe on that chain.
 * CreateShaft and CreatePipe map single Isybau objects to network elements; automatic naming is
 * off during the load and switched back on just before the finished network is returned.
 */
using CadPlugin.Sewage;
using CadPlugin.Sewage.Pipe3dProfiles;
using Isybau2015;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using BrameFen.Calculations.Connections;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using SewageUtilities.Helpers;
using SharedUtilities.GlobalDependencyInjection;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using PT = Isybau2015.Isybau2015.ReferenceTableEnums.V106_PunktattributAbwasser;


namespace BrameFen.Isybau;

public class IsybauImport
{
    /// <summary>
    /// Parses the file and builds the network; any exception from parsing or building is shown in a
    /// message box and the method returns null.
    /// </summary>
    public SewageNetwork LoadNetworkFromFile(string fileName)
    {
        try
        {
            
            var ident = IsybauLoader.LoadFromXMLFile(fileName);

            var n = LoadNetworkFromIsybau(ident);
            // The network is named after the file without folder and extension, e.g. "net.xml"
            // gives "net".
            var name = Path.GetFileNameWithoutExtension(fileName);
            n.Name = name;
            return n;
            
        }
        catch (Exception e)
        {
            MessageBox.Show("Unable to load Isybau file." + "\n" + e);
            return null;
        }
    }
    
    /// <summary>
    /// Returns null when the data has no master data collection, no starting shaft is chosen, or
    /// the tree yields no path; otherwise returns the main chain plus the attached connection
    /// lines.
    /// </summary>
    public SewageNetwork LoadNetworkFromIsybau(Identifikation? ident)
    {
        var n = new SewageNetwork();
        // Elements keep the names read from the file while they are added.
        n.AssignNameOnElementAdd = false;
        // Only the first master data collection is used; a null at any level leads to a null
        // result.
        var stammdatenkollektive = ident?.Datenkollektive?.Stammdatenkollektiv?.FirstOrDefault();
        if (stammdatenkollektive == null)
            return null;

        // Keyed by object name; ToDictionary throws on two shafts with the same name, which the
        // caller catches.
        var shaftDictionary = stammdatenkollektive?.AbwassertechnischeAnlagen
            .Where(x => x.IsObjectShaft())
            .ToDictionary(x => x.Objektbezeichnung, y => y);

        var kollections = shaftDictionary?.Keys;

        // The selection receives only the shaft names and returns one of them, or null to cancel
        // the import.
        var startingShaft = ShaftSelection.SelectStartingShaft(kollections);
        if (startingShaft == null)
            return null;

        var tree = new BrameFen.Isybau.NetworkTrees.NetworkTree();
        // The tree is built over all objects of the collection, rooted at the chosen shaft.
        tree.CreateFromAbwasser(stammdatenkollektive.AbwassertechnischeAnlagen, startingShaft);


        
        // Only the first path becomes the main chain; other paths are not loaded as main elements.
        var mainPath = tree.GetNetworkPaths().FirstOrDefault();
        if (mainPath == null)
        {
            MyLog.MyTraceSource.Information($"No paths found for shaft {startingShaft}");
            return null;
        }

        
        // Must run before the two dictionaries below, because they are filled from the main path
        // elements this call creates.
        LoadPathToNetwork(n, mainPath);
        // Load connection points
        var leitungs = stammdatenkollektive.AbwassertechnischeAnlagen
            .Where(x => x.Auswahlelement is Kante { Auswahlelement: Leitung })
            .Select(x => (Leitung)((Kante)x.Auswahlelement).Auswahlelement)
            .ToList();

        // Main-path pipes and shafts are found by name, since a connection line names its outflow
        // node as a string.
        var pipeDictionary = n.GetMainPathElements()
            .Where(x => x is Pipe)
            .ToDictionary(x => x.Name, y => (Pipe)y);

        var shaftDictionaryN = n.GetMainPathElements()
            .Where(x => x is Shaft)
            .ToDictionary(x => x.Name, y => (Shaft)y);

        foreach (var l in leitungs)
        {
            // Lines without an outflow node type cannot be attached and are skipped.
            if (!l.Parent.KnotenAblaufTypIsSet)
                continue;

            switch (l.Parent.KnotenAblaufTyp)
            {
                case 0: //shaft
                {
                    // A line whose outflow shaft is not on the main path is skipped.
                    if (shaftDictionaryN.TryGetValue(l.Parent.KnotenAblauf, out var s))
                    {
                        // l.Parent.Parent is the object that owns the edge, so the pipe gets that
                        // object's name, status and geometry.
                        var p = CreatePipe(l.Parent.Parent, out _);
                        Shaft? pipeInShaft = null;
                        // If the inflow node names a known shaft, it is built as a
                        // ConnectionStartShaft and passed in as the line's start shaft; otherwise
                        // it stays null.
                        if (l.Parent.KnotenZulaufIsSet)
                        {
                            if (!String.IsNullOrEmpty(l.Parent.KnotenZulauf))
                            {
                                if (shaftDictionary.ContainsKey(l.Parent.KnotenZulauf))
                                {
                                    pipeInShaft = CreateShaft(shaftDictionary[l.Parent.KnotenZulauf], true);
                                }
                            }
                        }


                        // The distance is the height of the pipe end above the shaft's SMP point,
                        // e.g. end Z 98.4 and SMP Z 97.9 give 0.5; the angle uses the horizontal
                        // vector from the pipe end to the shaft centre, taken at the pipe end's
                        // height.
                        var conPos = new ConnectionPosition
                        {
                            Distance2d = p.End.Z - s.CenterSMP.Z,
                            AngleDeg = PipeConnectionCalculation.GetInputShaftAngleDeg(p.End.GetVectorTo(s.CenterSMP.GetOnZ(p.End.Z)))
                        };


                        n.AddInputPipe(p, s, conPos, pipeInShaft, true);
                    }
                    break;
                }
                case 1: // pipe
                {
                    if (pipeDictionary.TryGetValue(l.Parent.KnotenAblauf, out var pipeIn))
                    {
                        var pipeConnected = CreatePipe(l.Parent.Parent, out _);
                        Shaft? pipeInShaft = null;
                        if (l.Parent.KnotenZulaufIsSet)
                        {
                            if (!String.IsNullOrEmpty(l.Parent.KnotenZulauf))
                            {
                                if (shaftDictionary.ContainsKey(l.Parent.KnotenZulauf))
                                {
                                    pipeInShaft = CreateShaft(shaftDictionary[l.Parent.KnotenZulauf], true);
                                }
                            }
                        }


                        // Distance2d is the position along the main pipe of the point closest to
                        // the end of the connecting pipe.
                        var conPos = new ConnectionPosition
                        {
                            Distance2d = pipeIn.GetClosestPointDistance2d(pipeConnected.End)
                        };

                        var closePoint = pipeIn.GetClosestPointTo(pipeConnected.End);

                        // The vector points from the connecting pipe's end to that closest point,
                        // raised by the main pipe's radius in Z.
                        var pipeInDir = pipeConnected.End.GetVectorTo(closePoint).Add(new Vector3d(0, 0, pipeIn.Radius));
                        // When the end lies on that raised point, the vector is near zero, so the
                        // connecting pipe's own direction at its end is used instead.
                        if (pipeInDir.Length < 0.0001)
                        {
                            pipeInDir = pipeConnected.GetDirectionAtDistance2d(pipeConnected.Length2d);
                        }
                        // The angle compares the main pipe's direction at the connection point
                        // with the incoming direction.
                        conPos.AngleDeg = PipeConnectionCalculation.GetConnectionPipeAngleDeg(pipeIn.GetDirectionAtDistance2d(conPos.Distance2d), pipeInDir);


                        n.AddConnectionPipe(pipeConnected, pipeIn, conPos, pipeInShaft, true);


                    }
                    break;
                }
            }
        }

        // Turned back on only here; the early returns above leave it off on a network that is
        // discarded anyway.
        n.AssignNameOnElementAdd = true;
        return n;
    }

    /// <summary>
    /// Walks the path in order; a pipe is held in lastPipe until the next shaft is reached, and
    /// only a main pipe is then inserted together with that shaft.
    /// </summary>
    private void LoadPathToNetwork(SewageNetwork network, NetworkTrees.NetworkPath path)
    {
        Pipe? lastPipe = null;
        var pipeType = PipeType.None;

        foreach (var item in path)
        {
            if (item.Parent.IsObjectShaft())
            {
                var newShaft = CreateShaft(item.Parent);
                // A node that is not a Schacht gives null and is skipped; a pending pipe then
                // waits for the next shaft.
                if (newShaft == null)
                    continue;

                // The first shaft becomes the start shaft; its name is saved before and re-applied
                // after the call.
                if (network.StartShaft == null)
                {
                    var name = newShaft.Name;
                    network.TrySetStartShaft(newShaft, true);
                    newShaft.Name = name;
                }
                else
                {
                    switch (pipeType)
                    {
                        case PipeType.None:
                            break;
                        case PipeType.Main:
                            // The current end shaft gets its outflow height from the pipe's start
                            // Z, the new shaft its inflow height from the pipe's end Z; both names
                            // are saved before the insert and re-applied after it.
                            var nameL = lastPipe!.Name;
                            var nameS = newShaft.Name;

                            ((Shaft)network.GetMainPathElements().Last()).PipeOutHeight = lastPipe.Start.Z;
                            newShaft.PipeInHeight = lastPipe.End.Z;

                            network.InsertAfterEndShaft(lastPipe, newShaft);
                            lastPipe.Name = nameL;
                            newShaft.Name = nameS;
                            break;
                        case PipeType.Connection:
                            break;
                        default:
                            break;
                    }

                    // Connection-type and untyped pipes between two shafts are dropped here, and
                    // the pending state is cleared for the next span.
                    lastPipe = null;
                    pipeType = PipeType.None;
                }
            }

            if (item.Parent.IsObjectPipe())
            {
                lastPipe = CreatePipe(item.Parent, out pipeType);
            }
        }
    }

    /// <summary>
    /// A Schacht node gives its depth and the HR kind; a connection point node picks the kind whose
    /// Code equals its point code.
    /// </summary>
    private void LoadConnectionStartShaft(Knoten k, ConnectionStartShaft connectionStartShaft)
    {
        var elSchacht = k.Auswahlelement as Schacht;
        if (elSchacht != null)
        {
            connectionStartShaft.TotalDepth = elSchacht.Schachttiefe;
            connectionStartShaft.ShaftKind = ConnectionStartShaftOptions.HR;
        }
        else
        {
            var ch = k.Auswahlelement;
            if (ch is Anschlusspunkt ap)
            {
                // First throws InvalidOperationException when no option has a matching code.
                connectionStartShaft.ShaftKind = ConnectionStartShaftOptions.Options
                    .First(x => x.Code == ap.Punktkennung);
            }
        }
    }

    /// <summary>
    /// Returns null for a non-connection node that is not a Schacht; connection shafts are returned
    /// with only name, status, points and connection data.
    /// </summary>
    private Shaft? CreateShaft(AbwassertechnischeAnlagen ab, bool isConnection = false)
    {
        // The cast throws if the object is not a node.
        var k = (Knoten)ab.Auswahlelement;

        // isConnection selects the ConnectionStartShaft subtype, which LoadConnectionStartShaft
        // fills further.
        var shaft = !isConnection ? new Shaft() : new ConnectionStartShaft();

        shaft.Name = ab.Objektbezeichnung;
        shaft.Status = (G105_Status)ab.Status;

        var geometry = ab.Geometrie?.GeometrieDaten;

        if (geometry?.Punkts != null)
        {
            foreach (var p in geometry.Punkts)
            {
                var point = IsybauHelpers.GetPoint3d(p);

                // Point attributes are stored as enum member names, so they are compared with
                // ToString of the enum members; if several points match, the last one wins.
                if (p.PunktattributAbwasser == ((PT)1).ToString())
                {
                    shaft.CenterSMP = point;
                    shaft.PipeOutHeight = point.Z;
                }

                if (p.PunktattributAbwasser == ((PT)0).ToString() ||
                    p.PunktattributAbwasser == ((PT)17).ToString())
                {
                    shaft.CenterDMP = point;
                }
            }
        }

        if (isConnection)
        {
            LoadConnectionStartShaft(k, (ConnectionStartShaft)shaft);
            return shaft;
        }


        // From here on the node must be a Schacht to supply size, shape and material.
        if (k.Auswahlelement is not Schacht schacht)
            return null;

        var diam = 0d;
        // Without a top section the lower section's length is used as diameter; with neither the
        // diameter falls back to 1.
        if (schacht.Aufbau == null)
        {
            if (schacht.Unterteil != null)
            {
                diam = schacht.Unterteil.LaengeUnterteil;
                shaft.Material = schacht.Unterteil.MaterialUnterteil;
            }
            else
            {
                diam = 1;
            }
            shaft.Shape = G305_Aufbauform.rund; // default is pull up so its R
        }
        else
        {
            diam = schacht.Aufbau.LaengeAufbau;
            shaft.Material = schacht.Aufbau.MaterialAufbau;
            var shape = G305_Aufbauform.rund;
            // Any code other than R, E or Z leaves the shape at rund.
            switch (schacht.Aufbau?.Aufbauform)
            {
                case "R":
                    shape = G305_Aufbauform.rund;
                    break;
                case "E":
                    shape = G305_Aufbauform.eckig;
                    break;
                case "Z":
                    shape = G305_Aufbauform.andere;
                    break;
            }
            shaft.Shape = shape;
        }

        shaft.Diameter = diam;

        // Depth is the vertical distance from SMP to DMP, e.g. DMP Z 102.5 and SMP Z 99.0 give
        // 3.5; if either point was absent its default value takes part.
        shaft.TotalDepth = shaft.CenterDMP.Z - shaft.CenterSMP.Z;

        // The cover diameter is set only when the cover length is marked as set.
        if (schacht.Abdeckung != null && schacht.Abdeckung.LaengeDeckelIsSet) shaft.DiameterCover = schacht.Abdeckung.LaengeDeckel;

        return shaft;
    }

    /// <summary>
    /// The out value tells LoadPathToNetwork whether the edge is a main pipe, a connection line or
    /// neither.
    /// </summary>
    private Pipe CreatePipe(AbwassertechnischeAnlagen ab, out PipeType pt)
    {
        var l = (Kante)ab.Auswahlelement;

        var p = new Pipe();

        p.Name = ab.Objektbezeichnung;
        p.Status = (G105_Status)ab.Status;
        p.Entwaesserungsart = EntwaesserungConverter.ToWaterType(ab.Entwaesserungsart);

        p.Material = l.Material;
        if (l.Profil != null)
        {
            // Width is preferred over height and the value is divided by 1000, e.g. 300 becomes
            // 0.3.
            var diameter = l.Profil.ProfilbreiteIsSet ? l.Profil.Profilbreite : l.Profil.Profilhoehe;
            p.Diameter = diameter / 1000.0;
            p.Profile = PipeProfileIsybauConverter.FromG205((G205_Profilart)l.Profil.Profilart);
        }
        // Any exception while reading or converting the edge type falls back to Haltung.
        try
        {
            p.PipeType = (G200_Kantentyp)l.KantenTyp;
        }
        catch
        {
            p.PipeType = G200_Kantentyp.Haltung;
        }


        CreatePipeSegments(ab, p);

        pt = l.Auswahlelement is Haltung
            ? PipeType.Main
            : l.Auswahlelement is Leitung ? PipeType.Connection : PipeType.None;

        return p;
    }

    /// <summary>
    /// Each geometry edge becomes one segment in file order, and an edge with a middle point
    /// becomes an arc; without edge geometry the pipe gets no segments.
    /// </summary>
    private static void CreatePipeSegments(AbwassertechnischeAnlagen ab, Pipe pipe)
    {
        var geometry = ab.Geometrie?.GeometrieDaten;
        if (geometry?.Kantes != null)
        {
            var rap = ((PT)2).ToString();
            var lhp = ((PT)3).ToString();

            var filteredPath = geometry.Kantes
                .Where(p =>
                {
                    // An edge is dropped only when its start has attribute member 2 and its end
                    // member 3 at the same time; each drop is logged.
                    var res = p.Start.PunktattributAbwasser != rap || p.Ende.PunktattributAbwasser != lhp;
                    if (!res)
                    {
                        var msg = $"Pipe {pipe.Name} has point <{p.Start.PunktattributAbwasser}> and {p.Ende.PunktattributAbwasser} which is not RAP nor LHP";
                        MyLog.MyTraceSource.Information(msg);
                    }
                    return res;
                })
                .Select(p =>
                {
                    var start = IsybauHelpers.GetPoint3d(p.Start);
                    var end = IsybauHelpers.GetPoint3d(p.Ende);
                    var middle = p.Mitte != null ? (Point3d?)IsybauHelpers.GetPoint3d(p.Mitte) : null;
                    return (Start: start, End: end, Middle: middle);
                }).ToList();

            if (filteredPath.Count > 0)
            {
                var pipeSegments = new PipeSegment[filteredPath.Count];

                for (int i = 0; i < filteredPath.Count; i++)
                {
                    var k = filteredPath[i];

                    var s = new PipeSegment() { Start = k.Start, End = k.End };
                    if (k.Middle != null)
                    {
                        s.SetArcPoint(k.Middle.Value);
                    }
                    pipeSegments[i] = s;
                }

                // All segments are added in one call, keeping their order.
                pipe.AddPipeSegment(pipeSegments);
            }
            else
            {
                // Every edge was filtered out, so only a log entry is written.
                var str = "Pipe " + pipe.Name + " does not have Geometry!";
                MyLog.MyTraceSource.Information(str);
            }
        }
    }

    /// <summary>
    /// Resolved from the global container when an IsybauImport is created; being public, it can be
    /// replaced before loading.
    /// </summary>
    public IIsybauElementSelection ShaftSelection = GlobalDI.Get<IIsybauElementSelection>();

    private class SewageElement<T>(T obj) where T : IObjektChild
    {
        public T Obj { get; set; } = obj;
    }

    /// <summary>
    /// Kind of the last pipe read in LoadPathToNetwork: Main for Haltung, Connection for Leitung,
    /// None otherwise.
    /// </summary>
    private enum PipeType
    {
        None,
        Main,
        Connection
    }

    public class FirstElementSelection : IIsybauElementSelection
    {
        /// <summary>
        /// Takes the first name the sequence yields; First throws on an empty sequence.
        /// </summary>
        public string? SelectStartingShaft(IEnumerable<string> shafts) => shafts.First();
    }
}
