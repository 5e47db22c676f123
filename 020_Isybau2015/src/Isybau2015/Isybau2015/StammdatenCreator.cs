/*
 * Builds missing master data from inspection data. CreateMainData gathers the inspected
 * installations of every Zustandsdatenkollektiv, keyed by DataElementId. For each key with no
 * match in the first Stammdatenkollektiv, it adds a new AbwassertechnischeAnlagen and fills it
 * through CreatePipe or CreateShaft according to the key's TypeString. Both helpers set the object
 * kind, map Anlagentyp to KantenTyp or KnotenTyp, and copy street and district; CreatePipe also
 * reads nodes, material, drainage type and profile size from the inspected Rohrleitung via
 * PipeData. Failures are logged and counted per kind, and a message box appears if any occurred.
 */
using Knoten = Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Isybau2015.Id.Date.Kenn;
using Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll;
using Isybau2015.IsybauStructure.Duplicates;
using MyLog;
using System.Diagnostics;

namespace Isybau2015.Isybau2015
{
public class StammdatenCreator
{
  public static void CreateMainData(Identifikation id)
  {
    Stopwatch sw = new();
		sw.Start();
    MyTraceSource.Information($"Create main data from status data - start");
    var ids = id.Datenkollektive;
		// A new collective is added to the identifiers only together with a new master collective.
		Identifikations.Datenkollektives.Stammdatenkollektiv mainkoll;
		Identifikations.Datenkollektives.Zustandsdatenkollektiv statuskoll;
		Dictionary<DataElementId,InspizierteAbwassertechnischeAnlagen> statuses;
		Dictionary<DataElementId, Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen> mainDataModel;
		// With no master collective yet, a Kollektiv with Kennung STA01 is registered in
		// Kennungen, and a Stammdatenkollektiv carrying the same Kennung is created, so the two
		// stay paired; otherwise nothing is added.
		if (ids.Stammdatenkollektiv.Count == 0)
		{
			Kollektiv koll = new Kollektiv(ids.Kennungen);
			ids.Kennungen.Kollektiv.Add(koll);
			Stammdaten stam = new(koll);
			koll.Auswahlelement = stam;
			koll.Kennung = "STA01";
			koll.Kollektivart = 1;
			Identifikations.Datenkollektives.Stammdatenkollektiv stamK = new(ids);
			stamK.Kennung = koll.Kennung;
			ids.Stammdatenkollektiv.Add(stamK);
		}
		mainkoll = ids.Stammdatenkollektiv[0];
		// Index 0 is read directly, so at least one Zustandsdatenkollektiv is required; entries
		// from this first collective win over equal keys found later.
		statuskoll = ids.Zustandsdatenkollektiv[0];
		//create hash collection of all status entries
		statuses = new();
		foreach (var x in statuskoll.InspizierteAbwassertechnischeAnlagens)
		{
			DataElementId di = new StatusDataElementId(x);
			if (!statuses.ContainsKey(di)) statuses.Add(di, x);
		}
		// ToDictionary throws if two master entries give equal keys. A status entry counts as
		// covered only when its StatusDataElementId equals a MainDataElementId here, so both key
		// types have to agree on equality.
		mainDataModel = mainkoll.AbwassertechnischeAnlagen.ToDictionary(x => (DataElementId)new MainDataElementId(x));
		//read status from all collectives and look for data
		foreach (var sk in ids.Zustandsdatenkollektiv)
		{
			// The first status collective was already read above, so it is skipped here.
			if (sk == statuskoll) continue;
			foreach (var at in sk.InspizierteAbwassertechnischeAnlagens)
			{
				DataElementId di = new StatusDataElementId(at);
				//force siplified find - only one object can be with the same name
				if (statuses.ContainsKey(di)) continue;
				statuses.Add(di, at);
			}
		}
		int pipes = 0; int shafts = 0; int pipesFailed = 0; int shaftsFailed = 0;
		foreach (var sa in statuses)
		{
			var stat = sa.Value;
			if (mainDataModel.ContainsKey(sa.Key)) continue;
			//need to create main data
			var ab = new Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen(mainkoll);
			ab.Objektbezeichnung = stat.Objektbezeichnung;
			// The entry joins the master collective before its type is examined, so an
			// unclassified key or a failed create still leaves an entry holding only the
			// Objektbezeichnung.
			mainkoll.AbwassertechnischeAnlagen.Add(ab);
			switch (sa.Key.TypeString)
			{
				case "Kante":
					try
					{
						CreatePipe(ab,stat);
						pipes++;
					}
					catch (Exception ex)
					{
						MyTraceSource.Warning($"Error in pipe create: {ex.Message}");
						pipesFailed++;
					}
					break;
				case "Knoten":
					try
					{
						CreateShaft(ab,stat);
						shafts++;
					}
					catch (Exception ex)
					{
						MyTraceSource.Warning($"Error in shaft create: {ex.Message}");
						shaftsFailed++;
					}
					break;
				default: //what? no classification
					// Unclassified keys skip the counters: they count in the unique total but in
					// neither the created count nor the error count.
					continue;
			}
		}
		sw.Stop();
    MyTraceSource.Information($"Create main data from status data - finished in {sw.ElapsedMilliseconds}");
		MyTraceSource.Information($"Total unique status data: {statuses.Count}");
    MyTraceSource.Information($"Created total{pipes + shafts}: pipes({pipes}), shafts({shafts} . Errors count:{pipesFailed + shaftsFailed}) ");
		if ((pipesFailed + shaftsFailed) > 0)
		{
			System.Windows.Forms.MessageBox.Show($"Some errors occured while creating main data. Check log file for details.");
		}
	}

	class PipeData
	{
		public string StartShaft;
		public string EndShaft;
		public int DiameterYmm;
		public int DiameterXmm;
		public string Material;
		public string Entwaess;

		public PipeData(InspizierteAbwassertechnischeAnlagen mainDataModel)
		{
			var optInsp = mainDataModel.OptischeInspektion;
			// For any other Auswahlelement, as yields null and the next line throws
			// NullReferenceException; CreateMainData catches it and counts a failed pipe.
			var pipe = optInsp.Auswahlelement as Rohrleitung;
			var gdata = pipe.RGrunddaten;
			StartShaft = gdata.KnotenZulauf;
			EndShaft = gdata.KnotenAblauf;
			Material = gdata.Material;
			DiameterXmm = gdata.Profilbreite;
			DiameterYmm = gdata.Profilhoehe;
			Entwaess = gdata.Kanalart;
		}
	}

	/// <summary>
	/// Create main pipe data
	/// </summary>
	/// <param name="ab">empty pipe data</param>
	/// <param name="iab">status data for pipe</param>
  private static void CreatePipe(Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab, InspizierteAbwassertechnischeAnlagen iab)
  {
    ab.Objektart = 1; //pipe
    Kante pipe = new Kante(ab);
    ab.Auswahlelement = pipe;
		pipe.KantenTyp = 0; //default
		// Anlagentyp 1 maps to KantenTyp 0 and 2 maps to 1. For 3, 4 or any other value,
		// Debug.Assert fires in debug builds only, and KantenTyp keeps the default 0.
		switch (iab.Anlagentyp)
		{
			case 1:
				pipe.KantenTyp = 0;
				break;
			case 2:
				pipe.KantenTyp = 1;
				break;
			case 3:
				Debug.Assert(false, $"Anlagentyp 3 is not a pipe.");
				break;
			case 4:
				Debug.Assert(false, $"Anlagentyp 4 is not a pipe.");
				break;
			default:
				Debug.Assert(false, $"Anlagen typ for pipe {iab.Anlagentyp} is not supported.");
				break;
		}

		// PipeData is read after ab already holds Objektart 1 and the new Kante, so if it throws,
		// those values stay set and the rest remains empty.
		PipeData iData = new (iab);
		ab.Entwaesserungsart = iData.Entwaess;

    pipe.KnotenZulauf = iData.StartShaft;
    pipe.KnotenAblauf = iData.EndShaft;
    pipe.Material = iData.Material;
		Profil profil = new(pipe);
    pipe.Profil = profil;
		profil.Profilbreite = iData.DiameterXmm;
		profil.Profilhoehe = iData.DiameterYmm;

    Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage lage = new(ab);
    ab.Lage = lage;
		// The Lage object is attached either way; street and district are copied only when the
		// inspection has a Lage.
		if (iab.Lage != null)
		{
			lage.Strassenname = iab.Lage.Strassenname;
			lage.Ortsteilname = iab.Lage.Ortsteilname;
		}
  }

	/// <summary>
	/// Create main shaft data
	/// </summary>
	/// <param name="ab">empty shaft data</param>
	/// <param name="iab">status data for shaft</param>
  private static void CreateShaft(Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab, InspizierteAbwassertechnischeAnlagen iab)
  {
    ab.Objektart = 2; //Knoten
    Knoten shaft = new Knoten(ab);
    ab.Auswahlelement = shaft;

    Schacht schacht = new Schacht(shaft);
    shaft.Auswahlelement = schacht;
    schacht.SchachtFunktion = 1; // we don't know anything else except access shaft.

    shaft.KnotenTyp = 0; //default...
		// Anlagentyp 3 gives KnotenTyp 0 and 4 gives 2, so an inspected entry with Anlagentyp 4
		// becomes a shaft with KnotenTyp 2. Values 1, 2 and any other assert in debug builds and
		// keep 0.
		switch(iab.Anlagentyp)
		{
			case 1:
        Debug.Assert(false, $"Anlagentyp 1 is not a shaft.");
				break;
			case 2:
				Debug.Assert(false, $"Anlagentyp 2 is not a shaft.");
				break;
			case 3:
				shaft.KnotenTyp = 0;
				break;
			case 4:
				shaft.KnotenTyp = 2;
				break;
			default:
				Debug.Assert(false, $"Anlagen typ for shaft {iab.Anlagentyp} is not supported.");
				break;
		}

    Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage lage = new(ab);
    ab.Lage = lage;
		if (iab.Lage != null) 
		{
			lage.Strassenname = iab.Lage.Strassenname;
			lage.Ortsteilname = iab.Lage.Ortsteilname;
		} 
  }
}
}
