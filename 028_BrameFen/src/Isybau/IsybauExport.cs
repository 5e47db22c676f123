/*
 * Builds an ISYBAU 2015 Identifikation from a SewageNetwork and can write it to an XML file.
 * FromNetworkInternal walks the network's main path in order. Each main pipe becomes a Haltung
 * record, followed by its connection pipes as Leitung records, each with its connection start
 * shaft. Each shaft becomes a record, followed by its input pipes and their start shafts. All
 * records go into one Stammdatenkollektiv, and two name sets stop the export on a repeated pipe or
 * shaft name.
 */
using CadPlugin.Sewage.Pipe3dProfiles;
using Isybau2015;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using Isybau2015.Identifikations.Datenkollektives;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts;
using Isybau2015.ReferenceTables.G;
using KSopt.Exceptions;
using MyLog;
using BrameFen.Networks;
using SewageUtilities.Helpers;
using SewageUtilities.Pipes;
using static Isybau2015.Isybau2015.ReferenceTableEnums.G305_Aufbauform;
using Geometrie = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie;
using Geometriedaten = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedaten;
using Kante = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Kante;
using KanteObjekt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante;
using Leitung = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Leitung;
using Punkt = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometries.Geometriedatens.Punkt;

namespace BrameFen.Isybau;

public class IsybauExport
{
    public void SaveToFile(string fileName, SewageNetwork network)
    {
        Identifikation id = FromNetwork(network);
        // The file is written only after the whole Identifikation has been built, so an exception
        // during conversion leaves no file behind.
        IsybauSave.SaveToXMLFile(fileName, id, true, true);
    }
    public Identifikation FromNetwork(SewageNetwork network)
    {
        Identifikation id = null;
        try
        {
            // Only IsybauException is logged, with its attached data, and then rethrown unchanged;
            // other exception types pass through without logging.
            id = FromNetworkInternal(network);
        }
        catch (IsybauException ex)
        {          
            MyTraceSource.Error(ex.ToStringData());
            throw;
        }
        return id;
    }
    private Identifikation FromNetworkInternal(SewageNetwork network)
    {
        Identifikation id = new();
        id.AddDefaultAdminData();
        // Every record created below is appended to this single container, so record order in the
        // output follows the order of the walk.
        Stammdatenkollektiv stamm = id.AddMainData("STA01");
        IEnumerable<BrameFen.SewageElements.SewageElement> path = network.GetMainPathElements();
        HashSet<string> pipes = new ();
        HashSet<string> shafts = new ();
        Action<BrameFen.SewageElements.Pipe, bool> createPipe = (pi,isConnection) =>
        {
            AbwassertechnischeAnlagen ab = new(stamm);
            stamm.AbwassertechnischeAnlagen.Add(ab);
            ab.Entwaesserungsart = pi.Entwaesserungsart.ToIsybauString();
            // The record is already in stamm when the name check fails, but the exception aborts
            // the export and the partial Identifikation is never returned.
            if (!pipes.Add(pi.Name)) throw new IsybauException("Duplicate pipe name is not allowed!",null).AddData(new StringPair("name", pi.Name));
            CreatePipe(ab, network, pi, isConnection);
        };
        Action<BrameFen.SewageElements.Shaft> createShaft = (sh)=>
        {
            AbwassertechnischeAnlagen ab = new(stamm);
            stamm.AbwassertechnischeAnlagen.Add(ab);
            // Every shaft record gets "KR" as its Entwaesserungsart, whatever the drainage type of
            // the pipes connected to it.
            ab.Entwaesserungsart = "KR";
            if (!shafts.Add(sh.Name)) throw new IsybauException("Duplicate shaft name is not allowed!",null).AddData(new StringPair("name", sh.Name));
            CreateShaft(ab,sh);
        };
        // For example, the path [S1, P1, S2] yields S1, then S1's input pipes each followed by its
        // start shaft, then P1, then P1's connection pipes with their start shafts, then S2, and
        // so on.
        foreach(BrameFen.SewageElements.SewageElement s in path)
        {
            if(s is BrameFen.SewageElements.Pipe pipe)
            {
                createPipe(pipe, false);
                foreach (BrameFen.SewageElements.Pipe con in network.GetConnectionPipes(pipe))
                {

                    createPipe(con, true);
                    BrameFen.SewageElements.ConnectionStartShaft sh = network.GetConnectionStartShaft(con);
                    // A connection start shaft is created once per connection pipe, so two
                    // connection pipes that share a start shaft hit the duplicate shaft-name check
                    // and throw.
                    createShaft(sh);
                }
            }
            else if(s is BrameFen.SewageElements.Shaft shaft)
            {
                createShaft(shaft);
                foreach (BrameFen.SewageElements.Pipe inputPipe in network.GetInputPipes(shaft))
                {
                    createPipe(inputPipe, true);
                    BrameFen.SewageElements.ConnectionStartShaft sh = network.GetConnectionStartShaft(inputPipe);
                    createShaft(sh);
                }
            }
        }
        
        return id;
    }
    private void CreatePipe(AbwassertechnischeAnlagen ab,SewageNetwork network, BrameFen.SewageElements.Pipe p,bool isConnection = false)
    {
        ab.Objektbezeichnung = p.Name;
        // Pipes use Objektart 1 and shafts use 2 (see CreateShaft).
        ab.Objektart = 1;
        ab.Status = (int)p.Status;
        ab.Entwaesserungsart = p.Entwaesserungsart.ToIsybauString();
        KanteObjekt k = new(ab);
        ab.Auswahlelement = k;
        k.KantenTyp = (int)p.PipeType;
        if (!string.IsNullOrEmpty(p.Material))
            k.Material = p.Material;
        //Isybau Inlet and Outlet
        if (isConnection)
        {
            // Connection pipes name their ConnectionStartShaft with inlet type 2, which matches
            // KnotenTyp 2 that CreateShaft writes for such shafts. Main pipes use their start
            // shaft with type 0. If there is no start shaft, the inlet is left unset.
            BrameFen.SewageElements.ConnectionStartShaft inShaft = network.GetConnectionStartShaft(p);
            if (inShaft != null)
            {
                k.KnotenZulauf = inShaft.Name;
                k.KnotenZulaufTyp = 2;
            }
        }
        else
        {
            BrameFen.SewageElements.Shaft inShaft = network.GetStartShaft(p);
            if (inShaft != null)
            {
                k.KnotenZulauf = inShaft.Name;
                k.KnotenZulaufTyp = 0;
            }
        }
        // For the outlet, an end shaft (type 0) takes priority. Otherwise the end pipe (type 1) is
        // used, which covers a connection pipe that joins another pipe. If the pipe has neither, a
        // PathException is thrown.
        BrameFen.SewageElements.Shaft endShaft = network.GetEndShaft(p);
        if (endShaft != null)
        {
            k.KnotenAblauf = endShaft.Name;
            k.KnotenAblaufTyp = 0;
        }
        else
        {
            BrameFen.SewageElements.Pipe endPipe = network.GetEndPipe(p);
            if (endPipe != null)
            {
                k.KnotenAblauf = endPipe.Name;
                k.KnotenAblaufTyp = 1;
            }
            else throw new PathException("Connection pipe does not have an end!",null).AddData(new StringPair("name", p.Name));
        }
        k.Auswahlelement = !isConnection? new Haltung(k): new Leitung(k);
        Profil profil = new Profil(k);
        k.Profil = profil;
        // The diameter is multiplied by 1000 and truncated, and the same value is used for both
        // width and height. For example, 0.25 gives 250, and 0.2509 also gives 250.
        profil.Profilbreite = (int)(p.Diameter * 1000);
        profil.Profilhoehe = (int)(p.Diameter * 1000);
        profil.Profilart = (int)PipeProfileIsybauConverter.ToG205(p.Profile);
        Geometrie geo = new(ab);
        ab.Geometrie = geo;
        // Connection pipes get geometry object type 5 and main pipes get 4, in line with the
        // Leitung/Haltung choice above.
        geo.GeoObjektart = isConnection ? 5 : 4;
        Geometriedaten gd = new(geo);
        geo.GeometrieDaten = gd;
        // Each segment becomes one Kante with its own start and end Punkt, so a vertex shared by
        // two segments is written twice. A pipe with no segments produces no Kante.
        BrameFen.SewageElements.PipeSegment[] pipeSegments = p.Segments.ToArray();
        for (int i = 0; i < pipeSegments.Length; i++)
        {
            // The start of the first segment is RAP and all interior points are LHP. The end of
            // the last segment is RAP for a main pipe and HP for a connection pipe. With 3 main
            // segments this gives RAP→LHP, LHP→LHP, LHP→RAP; with one connection segment it gives
            // RAP→HP.
            string startAttribute = i == 0 ?V106_PunktattributAbwasser.RAP.ToString() : V106_PunktattributAbwasser.LHP.ToString();
            string lastAttribute = isConnection? V106_PunktattributAbwasser.HP.ToString() : V106_PunktattributAbwasser.RAP.ToString();
            string endAttribute = i == pipeSegments.Length-1 ? lastAttribute : V106_PunktattributAbwasser.LHP.ToString();
            BrameFen.SewageElements.PipeSegment nSegment = pipeSegments[i];
            Kante kante = new Kante(gd);
            gd.Kantes.Add(kante);
            Punkt startPunkt = new Punkt(gd);
            Punkt endPunkt = new Punkt(gd);
            startPunkt.SetPoint3d(nSegment.Start);
            endPunkt.SetPoint3d(nSegment.End);
            kante.Start = startPunkt;
            kante.Ende = endPunkt;
            startPunkt.PunktattributAbwasser = startAttribute;
            endPunkt.PunktattributAbwasser = endAttribute;
            // An arc segment also gets its middle point, marked KMP, so its curve can be rebuilt
            // from three points.
            if (nSegment.IsArc)
            {
                Punkt mittelPunkt = new Punkt(gd);
                mittelPunkt.SetPoint3d(nSegment.GetMiddlePoint());
                mittelPunkt.PunktattributAbwasser = V106_PunktattributAbwasser.KMP.ToString();
                kante.Mitte = mittelPunkt;
            }
        }
    }
    private void CreateShaft(AbwassertechnischeAnlagen ab, BrameFen.SewageElements.Shaft s)
    {
        bool isConnectionShaft = s is BrameFen.SewageElements.ConnectionStartShaft;
        BrameFen.SewageElements.ConnectionStartShaft connection = s as BrameFen.SewageElements.ConnectionStartShaft;
        ab.Objektbezeichnung = s.Name;
        ab.Objektart = 2;
        ab.Status = (int)s.Status;
        Knoten k = new Knoten(ab);
        ab.Auswahlelement = k;
        
        // The node type is 2 for connection start shafts and 0 for standard shafts, matching the
        // inlet and outlet types that CreatePipe writes.
        k.KnotenTyp = isConnectionShaft ? 2 : 0;
        if (isConnectionShaft)
        {
            FillConnectionStartShaft(ab,connection,k);
        }
        else
        {
            FillStandardShaft(ab,s,k);
        }
        //Geometry
        ab.Geometrie = new(ab) { GeoObjektart = 1 };
        ab.Geometrie.GeometrieDaten = new(ab.Geometrie);
        Geometriedaten gd = ab.Geometrie.GeometrieDaten;
        Punkt geo = new(gd);
        gd.Punkts.Add(geo);
        geo.PunktattributAbwasser = V106_PunktattributAbwasser.SMP.ToString();
        geo.SetPoint3d(s.CenterSMP);

        Punkt cover = new(gd);
        gd.Punkts.Add(cover);
        cover.PunktattributAbwasser = V106_PunktattributAbwasser.DMP.ToString();
        //special case for ConnectionStartShaft not of Type HR
        if (isConnectionShaft && connection.ShaftKind != BrameFen.SewageElements.ConnectionStartShaftOptions.HR)
        {
            cover.PunktattributAbwasser = V106_PunktattributAbwasser.ZLK.ToString();
        }
        cover.SetPoint3d(s.CenterDMP);
    }

    private void FillStandardShaft(AbwassertechnischeAnlagen ab, BrameFen.SewageElements.Shaft s, Knoten k)
    {
        Schacht shaft = new Schacht(k);
        k.Auswahlelement = shaft;
        shaft.Schachttiefe = s.TotalDepth;
        //Abdeckung
        Abdeckung a = new Abdeckung(shaft);
        shaft.Abdeckung = a;
        // The cover is written as square, with length and width both equal to DiameterCover, and
        // form "R".
        a.LaengeDeckel = s.DiameterCover;
        a.BreiteDeckel = s.DiameterCover;
        a.Deckelform = "R";
        //Aufbau
        Aufbau au = new Aufbau(shaft);
        shaft.Aufbau = au;
        au.MaterialAufbau = s.Material;
        // The body (Aufbau) and base (Unterteil) both take Diameter for length and width.
        au.LaengeAufbau = s.Diameter;
        au.BreiteAufbau = s.Diameter;
        // Shape keys are picked by position in G305's key list: rund→0, eckig→1, andere→2. Any
        // other Shape value keeps the first key.
        string shape = G305.Instance.Keys[0];
        switch (s.Shape)
        {
            case rund:
                shape = G305.Instance.Keys[0];
                break;
            case eckig:
                shape = G305.Instance.Keys[1];
                break;
            case andere:
                shape = G305.Instance.Keys[2];
                break;
        }
        au.Aufbauform = shape;
        //Underpart-Unterteil
        Unterteil ut = new Unterteil(shaft);
        shaft.Unterteil = ut;
        ut.LaengeUnterteil = s.Diameter;
        ut.BreiteUnterteil = s.Diameter;
    }
    private void FillConnectionStartShaft(AbwassertechnischeAnlagen ab, BrameFen.SewageElements.ConnectionStartShaft s, Knoten k)
    {
        //Special case for Connection-Shaft -> Anschlusspunkt or shaft with Funktion Anschluss
        if (s.ShaftKind == BrameFen.SewageElements.ConnectionStartShaftOptions.HR)
        {
            Schacht shaft = new Schacht(k);
            k.Auswahlelement = shaft;
            shaft.Schachttiefe = s.TotalDepth;
            shaft.SchachtFunktion = 7;
        }
        else
        {
            Anschlusspunkt ap = new Anschlusspunkt(k);
            k.Auswahlelement = ap;
            ap.Punktkennung = s.ShaftKind.Code;
        }
    }
}
