/*
 * Exercises Isybau2015 XML loading and saving on private copies of the netz_a.xml and netz_b.xml
 * samples. Edits are round-tripped through IsybauSave and IsybauLoader, and IsybauStructureManager
 * merges the two files. The static constructor creates a per-run temp folder and makes sure a
 * DocumentsDir value exists under the current user's registry key before any test runs. Copy gives
 * each test its own uniquely named file, so saves never write over the shipped samples.
 * AnswerDuplicates polls the open WinForms forms to click a button on the DuplicateView that the
 * second merge load shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Isybau2015;
using Isybau2015.Formatterz;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Isybau2015.Sanierungs;
using Isybau2015.IsybauStructure;
using Isybau2015.IsybauStructure.Duplicates;
using Isybau2015.IsybauStructure.DuplicateViews;
using Isybau2015.Orders;
using Isybau2015.Orders.Positions;
using Isybau2015.Ownerships;
using Isybau2015.Ownerships.LoadFiles;
using Isybau2015.ReferenceTables.U;
using Isybau2015.ReferenceTables.V;
using Microsoft.Win32;
using Xunit;
using Knoten = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;

public class IsybauTests
{
    /// <summary>
    /// The Guid keeps repeated or concurrent test runs from sharing this folder.
    /// </summary>
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "isybau020_" + Guid.NewGuid().ToString("N"));

    static IsybauTests()
    {
        Directory.CreateDirectory(Dir);
        // The value is written only when it is absent, so a value already on the machine is kept.
        // The written path ends in "/".
        using var key = Registry.CurrentUser.CreateSubKey("Software\\talnorio");
        if (key.GetValue("DocumentsDir") == null) key.SetValue("DocumentsDir", Path.Combine(Path.GetTempPath(), "talnorio_docs") + "/");
    }

    static string Copy(string name)
    {
        // The Guid prefix lets several tests copy the same sample without colliding.
        var target = Path.Combine(Dir, Guid.NewGuid().ToString("N") + "_" + name);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "020_Isybau2015", name), target);
        return target;
    }

    /// <summary>
    /// Single throws when no object or more than one object across all Stammdatenkollektivs has the
    /// name, so every lookup also checks that the name is unique.
    /// </summary>
    static AbwassertechnischeAnlagen Obj(Identifikation id, string name) =>
        id.Datenkollektive.Stammdatenkollektiv.SelectMany(s => s.AbwassertechnischeAnlagen).Single(a => a.Objektbezeichnung == name);

    /// <summary>Answers the duplicate dialog with "all value 2" once it shows.</summary>
    static Timer AnswerDuplicates(string button)
    {
        // A WinForms Timer ticks through the UI message loop, so it fires while the modal
        // duplicate dialog pumps messages. It stops before clicking, so later ticks cannot click
        // again.
        var t = new Timer { Interval = 100 };
        t.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
                if (f is DuplicateView) { t.Stop(); ((Button)f.Controls.Find(button, true)[0]).PerformClick(); return; }
        };
        // The timer is returned for a using block; disposing it stops polling even if the dialog
        // never appeared.
        t.Start();
        return t;
    }

    [Fact]
    public void Load_ReadsPipesShaftsConditionAndOrder()
    {
        var id = IsybauLoader.LoadFromXMLFile(Copy("netz_a.xml"));
        var stamm = id.Datenkollektive.Stammdatenkollektiv.Single();
        // The order is compared as well, so the loader must keep the file's object order.
        Assert.Equal(new[] { "S1", "S2", "H1" }, stamm.AbwassertechnischeAnlagen.Select(a => a.Objektbezeichnung));
        var kante = (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante)Obj(id, "H1").Auswahlelement;
        // A tuple comparison checks the inlet and outlet nodes, length and profile width in one
        // assert.
        Assert.Equal(("S1", "S2", 42.5, 300), (kante.KnotenZulauf, kante.KnotenAblauf, kante.Laenge, kante.Profil.Profilbreite));
        Assert.Equal("Sanierung 2015", stamm.Auftrags.Single().Auftragsbezeichnung);
        Assert.Equal(1, Obj(id, "H1").Sanierung.Massnahmes.Single().Auftragskennung);
        var rohr = (Rohrleitung)id.Datenkollektive.Zustandsdatenkollektiv.Single().InspizierteAbwassertechnischeAnlagens.Single().OptischeInspektion.Auswahlelement;
        Assert.Equal(("BAB", 12.3), (rohr.RZustands.Single().InspektionsKode, rohr.RZustands.Single().Station));
    }

    [Fact]
    public void Save_KeepsLowerShaftZoneFormAndFilmDataFile()
    {
        var id = IsybauLoader.LoadFromXMLFile(Copy("netz_a.xml"));
        var schacht = (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht)((Knoten)Obj(id, "S1").Auswahlelement).Auswahlelement;
        // The zone and frame objects are built with their parent passed in, as the loaded objects
        // are.
        schacht.UntereSchachtzone = new(schacht) { UntereSchachtzoneForm = "R" };
        var zus = id.Datenkollektive.Zustandsdatenkollektiv.Single();
        var film = new Film(zus) { Filmname = "F1", Datendatei = "h1.mpg" };
        film.Frame = new(film) { Start = 100 };
        zus.Films.Add(film);
        var outFile = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".xml");
        // The file is saved and read back from disk, so the asserts check what was written rather
        // than the objects in memory.
        IsybauSave.SaveToXMLFile(outFile, id);

        var back = IsybauLoader.LoadFromXMLFile(outFile);
        var backSchacht = (Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht)((Knoten)Obj(back, "S1").Auswahlelement).Auswahlelement;
        Assert.Equal("R", backSchacht.UntereSchachtzone.UntereSchachtzoneForm);
        Assert.Equal("h1.mpg", back.Datenkollektive.Zustandsdatenkollektiv.Single().Films.Single().Datendatei);
        // The null-conditional makes a lost Frame fail as null against 100 instead of throwing.
        Assert.Equal(100, back.Datenkollektive.Zustandsdatenkollektiv.Single().Films.Single().Frame?.Start);
    }

    [Fact]
    public void WorkingSet_MergesFilesResolvesDuplicateSavesAndReadsBack()
    {
        var mgr = new IsybauStructureManager();
        int changes = 0;
        mgr.StructureChanged += () => changes++;
        // Both data groups are marked as present and requested, so each load reads master data and
        // condition data.
        var all = new IsybauFileDataGroups { StammDataExists = true, LoadStammData = true, ZusDataExists = true, LoadZusData = true };
        mgr.LoadFile(Copy("netz_a.xml"), null, all);
        // The using block disposes the timer once the second load returns.
        using (AnswerDuplicates("buttonAllValue2"))
            mgr.LoadFile(Copy("netz_b.xml"), null, all);
        var id = mgr.Identifikation;
        // The names are sorted before comparing, because only the merged set of five distinct
        // objects is asserted and not its order.
        Assert.Equal(new[] { "H1", "H2", "S1", "S2", "S3" }, id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Select(a => a.Objektbezeichnung).OrderBy(n => n));
        Assert.Equal(1, Obj(id, "S2").Status); // value 2 (from netz_b) chosen for the duplicate

        // A single shaft status is added for S3 only. On reload it must appear as an inspected
        // object with its comment.
        mgr.CreateShaftStatuses(new[] { new ShaftStatusData { Shaft = Obj(id, "S3"), DateTime = new DateTime(2016, 5, 2), Comment = "Riss", PhotoFileName = "s3.jpg" } });
        var outFile = Path.Combine(Dir, "merged.xml");
        IsybauSave.SaveToXMLFile(outFile, id);

        var back = IsybauLoader.LoadFromXMLFile(outFile);
        // Five objects after the reload shows the duplicate was resolved into one entry rather
        // than saved twice.
        Assert.Equal(5, back.Datenkollektive.Stammdatenkollektiv.Sum(s => s.AbwassertechnischeAnlagen.Count));
        var shaftStatus = back.Datenkollektive.Zustandsdatenkollektiv.SelectMany(z => z.InspizierteAbwassertechnischeAnlagens).Single(i => i.Objektbezeichnung == "S3");
        Assert.Equal((3, "Riss"), (shaftStatus.Anlagentyp, ((Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten)shaftStatus.OptischeInspektion.Auswahlelement).KZustands.Single().Kommentar));
        // The handler counts notifications over the two loads and the status creation; two are
        // expected in all.
        Assert.Equal(2, changes);
    }
}
