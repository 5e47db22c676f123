/*
 * Tests the ISYBAU 2015 model on netz_a.xml, copied to the test output folder. It covers saving
 * master data only, the renovation XML export, reference code tables, creating and deleting orders
 * and measures, keys that match master and status entries of one object, and formatting helpers.
 * LoadA parses the file again on each call, so edits made in one test never reach another.
 */
using System;
using System.IO;
using System.Linq;
using Isybau2015;
using Isybau2015.Identifikations;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using Isybau2015.Isybau2015.Sanierungs;
using Isybau2015.IsybauStructure.Duplicates;
using Isybau2015.ReferenceTables.U;
using Isybau2015.ReferenceTables.V;
using Xunit;

public class ModelTests
{
    static Identifikation LoadA() => IsybauLoader.LoadFromXMLFile(Path.Combine(AppContext.BaseDirectory, "020_Isybau2015", "netz_a.xml"));

    [Fact]
    public void Save_MasterDataOnly_LeavesConditionDataOut()
    {
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        // exportZus false leaves out every condition collective; netz_a holds three master
        // objects.
        IsybauSave.SaveToXMLFile(file, LoadA(), exportStamm: true, exportZus: false);
        var back = IsybauLoader.LoadFromXMLFile(file);
        Assert.Equal(3, back.Datenkollektive.Stammdatenkollektiv.Single().AbwassertechnischeAnlagen.Count);
        Assert.Empty(back.Datenkollektive.Zustandsdatenkollektiv);
        Assert.Equal("2006-10", back.VersionFormatted); // fallback version written
    }

    [Fact]
    public void SaveXmlSanierung_WritesMeasuresWithStations()
    {
        var id = LoadA();
        var rz = ((Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)
            id.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens[0].OptischeInspektion.Auswahlelement).RZustands[0];
        rz.BezeichnungSanierung = "SAN1";
        var old = Environment.CurrentDirectory;
        // SaveXmlSanierung writes "sanierung export.xml" into the current directory, so the test
        // moves to a new temp folder and restores the old one in finally; otherwise later tests
        // would run in that folder.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        try
        {
            IsybauSave.SaveXmlSanierung(id);
            var doc = System.Xml.Linq.XDocument.Load("sanierung export.xml");
            var obj = doc.Root.Elements("Object").Single();
            Assert.Equal("H1", obj.Element("Bezeichnung").Value);
            // The station distance is written with two decimals, "12.30".
            Assert.Equal("12.30", obj.Element("Zustand").Element("Station").Element("Distance").Value);
        }
        finally { Environment.CurrentDirectory = old; }
    }

    [Fact]
    public void CodeLists_KeysAndTexts()
    {
        // U103 keys are the enum's integer value as text.
        Assert.Equal("Schacht", U103.Instance.GetValue(((int)U103_Anlagentyp.Schacht).ToString()));
        Assert.Equal("gegen Fließrichtung", U104.Instance.GetValue("U"));
        // An unknown key gives null, not an exception.
        Assert.Null(U104.Instance.GetValue("X"));
        // Order matters here: V101's keys must match the enum values, as text, in the order
        // Enum.GetValues returns them (ascending value).
        Assert.Equal(Enum.GetValues(typeof(V101_GeoObjektart)).Cast<int>().Select(i => i.ToString()), V101.Instance.Keys);
        // GeoobjektArt.Get hands out the same V101 singleton.
        Assert.Same(V101.Instance, Isybau2015.ReferenceTables.Common.GeoobjektArt.Get());
    }

    [Fact]
    public void Sanierung_OrderAndMeasureEditing()
    {
        var stamm = LoadA().Datenkollektive.Stammdatenkollektiv[0];
        var h1 = stamm.AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "H1");
        var order = stamm.CreateOrder();
        // On netz_a the new order gets Auftragskennung 2, its measure is named SAN2, and removing
        // order 1 leaves only the measure of order 2.
        Assert.Equal(2, order.Auftragskennung);
        Assert.Equal("SAN2", h1.CreateMassnahme(order).BezeichnungMassnahme);
        h1.RemoveObjectFromOrder(1);
        Assert.Equal(new[] { 2 }, h1.Sanierung.Massnahmes.Select(m => m.Auftragskennung));
        // Deleting the order also removes its measure from H1 and leaves one order in the
        // collective.
        SanierungHelper.DeleteOrder(order);
        Assert.Empty(h1.Sanierung.Massnahmes);
        Assert.Single(stamm.Auftrags);
    }

    [Fact]
    public void DuplicateKeys_MasterAndStatusOfSameObjectAreEqual()
    {
        var id = LoadA();
        var h1 = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "H1");
        var s1 = id.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Single(a => a.Objektbezeichnung == "S1");
        var iab = id.Datenkollektive.Zustandsdatenkollektiv[0].InspizierteAbwassertechnischeAnlagens[0];
        DataElementId main = new MainDataElementId(h1), status = new StatusDataElementId(iab);
        // Equal values and equal hashes are both needed so that hash-based lookups find a master
        // entry from its status entry.
        Assert.True(main.Equals(status) && main.GetHashCode() == status.GetHashCode());
        // Changing the object type breaks the match, so the type is part of the key, as is the
        // object's name (S1 differs from H1).
        iab.Anlagentyp = InspizierteAbwassertechnischeAnlagen.Anlagentyps.Abwasserschacht;
        Assert.NotEqual(main, new StatusDataElementId(iab));
        Assert.NotEqual<DataElementId>(main, new MainDataElementId(s1));
    }

    [Fact]
    public void Formatting_EmptyIfDefaultAndInitializeAll()
    {
        // Built with no parent; only its own properties are used.
        var iab = new InspizierteAbwassertechnischeAnlagen(null);
        Assert.Equal("", iab.AnlagentypFormatted);
        iab.Anlagentyp = 0;
        // Both unset and 0 format as empty text; only non-zero values give digits.
        Assert.Equal("", iab.AnlagentypFormatted);
        iab.Anlagentyp = 3;
        Assert.Equal("3", iab.AnlagentypFormatted);
        // Width 6 right-aligns 42 with four spaces, "    42".
        Assert.Equal(("0", "    42"), (GlobalData.ToString(0, 1, true), GlobalData.ToString(42, 6, false)));
        Assert.Equal("", GlobalData.ToString(null, 5, emptyIfDefaultValueOrNull: true));
    }
}
