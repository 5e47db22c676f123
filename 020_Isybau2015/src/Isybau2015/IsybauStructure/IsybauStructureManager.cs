/*
 * Keeps one merged Identifikation built from loaded ISYBAU data and regroups its condition data
 * into date-ordered collectives. LoadFile either adopts the first Identifikation it gets,
 * stripping groups that were not requested, or appends incoming master objects and condition
 * collectives to the one already held. It then rebuilds condition collectives through
 * refreshZustandsData and getGroupsOfZustandsdaten, passes the whole set to DuplicatesHandler and
 * raises StructureChanged. CreateShaftStatuses adds generated shaft inspections and regroups the
 * same way. The static helpers read collective names and group flags from any Identifikation.
 */
namespace Isybau2015.IsybauStructure;

using global::Isybau2015.Identifikations;
using global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using global::Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

public class IsybauStructureManager : IDisposable {
	public event Action StructureChanged;
	public event Action SanierungOrderChanged;

	/// <summary>
	/// Stays null until the first LoadFile and is set back to null by Dispose, so the next load
	/// adopts its data as a whole.
	/// </summary>
	public Identifikation Identifikation { get; protected set; }
	private HashSet<string> stammPipeNames = [];
	private HashSet<string> stammShaftNames = [];
	private readonly List<IsybauFile> _files = [];

	public IEnumerable<IsybauFile> Files => _files;

	/// <summary>
	/// Nothing in this class sets this back to false; InvokeSanierungChanged sets it after the
	/// handlers have run, so handlers still see the previous value.
	/// </summary>
	public bool OrderDataChanged { get; set; }

	public IsybauStructureManager() {
		Identifikation = null;
	}

	public void InvokeSanierungChanged() {
		this.SanierungOrderChanged?.Invoke();
		this.OrderDataChanged = true;
	}

	/// <summary>
	/// True when any registered file has exactly this FullFileName, compared as an ordinal string.
	/// </summary>
	public bool IsFileLoaded(string fileName) => _files.Where(x => x.FullFileName == fileName).ToArray().Length == 0 ? false : true;
	
	/// <summary>
	/// Passes a non-null id, so no XML is read, but a file entry named "CAD" is still registered.
	/// </summary>
	public void LoadStammData(Identifikation id) {
		var groups = new IsybauFileDataGroups();
		groups.StammDataExists = true;
		groups.LoadStammData = true;

		LoadFile("CAD", id, groups);
	}
	public void LoadFile(string fileName, Identifikation id, IsybauFileDataGroups groups) {

		// The cursor saved here is restored only at the end of the method.
		var current = Cursor.Current;
		Cursor.Current = Cursors.WaitCursor;

		if (id == null) id = IsybauLoader.LoadFromXMLFile(fileName);

		var file = new IsybauFile(fileName);
		// Each name is registered once; loading the same name again still merges its data.
		if (!IsFileLoaded(fileName)) _files.Add(file);

		// On the first load id itself becomes the held Identifikation, so later in this method id
		// and this.Identifikation are the same object.
		if (this.Identifikation == null) {
			setInitialIdentifikation(id, groups);
		} else {

			var tempKante = new Dictionary<string, AbwassertechnischeAnlagen[]>();
			var tempKnoten = new Dictionary<string, AbwassertechnischeAnlagen[]>();

			GetAllExistingAbwasserObject(this.Identifikation, ref tempKante, ref tempKnoten);

			// adding {id} to existing Identifikation

			// Stammdatenkollektive
			if (groups.LoadStammData) {

				System.Diagnostics.Debug.WriteLine("Start appending Identifikation to current Identifikation.");
				int count = 0;

				// With no master collective yet, the incoming collectives are moved over whole;
				// otherwise every object in them is reparented into the first existing collective,
				// so the held structure keeps a single master collective.
				if (this.Identifikation.Datenkollektive.Stammdatenkollektiv.Count == 0) {

					foreach (var stammkol in id.Datenkollektive.Stammdatenkollektiv) {

						stammkol.Parent = this.Identifikation.Datenkollektive;
						this.Identifikation.Datenkollektive.Stammdatenkollektiv.Add(stammkol);
					}

				} else {

					foreach (var stammkol in id.Datenkollektive.Stammdatenkollektiv) {

						foreach (var abwasserAnlaege in stammkol.AbwassertechnischeAnlagen) {

							abwasserAnlaege.Parent = this.Identifikation.Datenkollektive.Stammdatenkollektiv[0];
							this.Identifikation.Datenkollektive.Stammdatenkollektiv[0].AbwassertechnischeAnlagen.Add(abwasserAnlaege);

							count++;
						}

					}

				}

				System.Diagnostics.Debug.WriteLine("End appending Identifikation to current Identifikation. Added objects: {0}", count);


			}
		}

		// Zustandsdatenkollektive
		if (groups.LoadZusData) {

			System.Diagnostics.Debug.WriteLine("Start calculating zustands.");

			// Skipped when id was just adopted, because its condition collectives are already in
			// place and adding them again would list each one twice.
			if (id != this.Identifikation) {
			
				foreach (var zuskol in id.Datenkollektive.Zustandsdatenkollektiv) {

					zuskol.Parent = this.Identifikation.Datenkollektive;
					this.Identifikation.Datenkollektive.Zustandsdatenkollektiv.Add(zuskol);
				}
			
			}
			
			refreshZustandsData();

			System.Diagnostics.Debug.WriteLine("End calculating zustands.");


		}

		// duplicates should be removed on the whole set
		DuplicatesHandler.RemoveDuplicatedMainElements(this.Identifikation);

		this.StructureChanged?.Invoke();
		Cursor.Current = current;
	}

	/// <summary>
	/// Throws IsybauException if an Identifikation is already held. For each data group that was
	/// not requested, it clears the collectives and removes the matching Kennungen entries:
	/// Kollektivart 1 for master data and 2 for condition data. Removal happens in a second pass so
	/// the collection is not changed while it is being enumerated.
	/// </summary>
	private void setInitialIdentifikation(Identifikation id, IsybauFileDataGroups groups) {

		if (Identifikation != null)
			throw new IsybauException("Identifikation has already been set!");

		Identifikation = id;

		if (!groups.LoadStammData) {

			Identifikation.Datenkollektive.Stammdatenkollektiv.Clear();

			List<Isybau2015.Id.Date.Kenn.Kollektiv> list = [];

			foreach (var item in Identifikation.Datenkollektive.Kennungen.Kollektiv) if (item.Kollektivart == 1) list.Add(item);

			foreach (var item in list) Identifikation.Datenkollektive.Kennungen.Kollektiv.Remove(item);

		}

		if (!groups.LoadZusData) {

			Identifikation.Datenkollektive.Zustandsdatenkollektiv.Clear();

			List<Isybau2015.Id.Date.Kenn.Kollektiv> list = [];

			foreach (var item in Identifikation.Datenkollektive.Kennungen.Kollektiv) if (item.Kollektivart == 2) list.Add(item);

			foreach (var item in list) Identifikation.Datenkollektive.Kennungen.Kollektiv.Remove(item);

		}

	}

	/// <summary>
	/// Indexes master objects by Objektbezeichnung into the dictionaries passed in: an edge goes
	/// into a 4-slot array at KantenTyp, a node into a 3-slot array at KnotenTyp. Only the first
	/// object per name and slot is kept; for two edges "H1" with KantenTyp 1, the second is
	/// ignored. A type value outside the array bounds throws IndexOutOfRangeException.
	/// </summary>
	public static void GetAllExistingAbwasserObject(Identifikation id, ref Dictionary<string, AbwassertechnischeAnlagen[]> tempKante, ref Dictionary<string, AbwassertechnischeAnlagen[]> tempKnoten) {

		System.Diagnostics.Debug.WriteLine("Start processing current Identifikation.");

		var count = 0;
		foreach (var stamp in id.Datenkollektive.Stammdatenkollektiv) {

			foreach (var anlagen in stamp.AbwassertechnischeAnlagen) {

				var kante = anlagen.Auswahlelement as Kante;
				var knoten = anlagen.Auswahlelement as Knoten;


				if (kante != null) {

					if (!tempKante.ContainsKey(anlagen.Objektbezeichnung)) tempKante.Add(anlagen.Objektbezeichnung, new AbwassertechnischeAnlagen[4]);

					if (tempKante[anlagen.Objektbezeichnung][kante.KantenTyp] == null) tempKante[anlagen.Objektbezeichnung][kante.KantenTyp] = anlagen;

				} else if (knoten != null) {

					if (!tempKnoten.ContainsKey(anlagen.Objektbezeichnung)) tempKnoten.Add(anlagen.Objektbezeichnung, new AbwassertechnischeAnlagen[3]);

					if (tempKnoten[anlagen.Objektbezeichnung][knoten.KnotenTyp] == null) tempKnoten[anlagen.Objektbezeichnung][knoten.KnotenTyp] = anlagen;


				}
				count++;

			}

		}
	
		System.Diagnostics.Debug.WriteLine("End processing current Identifikation. Total objects (Kante + Knoten): {0}", count);

	}

	/// <summary>
	/// Returns early when no condition collective exists. It first maps each inspection that has a
	/// Videoablagereferenz to the first film with the same reference in its own collective, because
	/// the collectives holding those films are about to be cleared. Only inspections returned by
	/// getGroupsOfZustandsdaten are re-added, so those without an optical inspection or with an
	/// Anlagentyp other than 1 to 3 do not survive this rebuild.
	/// </summary>
	protected void refreshZustandsData() {

		if (Identifikation == null || Identifikation.Datenkollektive == null || Identifikation.Datenkollektive.Zustandsdatenkollektiv.Count == 0) return;

		var current = Cursor.Current;
		Cursor.Current = Cursors.WaitCursor;

		var groupedZustandsdatenkollektive = getGroupsOfZustandsdaten();

		var filmLinker = new Dictionary<InspizierteAbwassertechnischeAnlagen, Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film>();

		foreach (var zus in Identifikation.Datenkollektive.Zustandsdatenkollektiv) {

			foreach (var ins in zus.InspizierteAbwassertechnischeAnlagens) {

				if (ins.OptischeInspektion == null || string.IsNullOrEmpty(ins.OptischeInspektion.Videoablagereferenz)) continue;

				foreach (var film in zus.Films) {

					if (film.Videoablagereferenz == ins.OptischeInspektion.Videoablagereferenz) {

						filmLinker.Add(ins, film);
						break;
					}

				}
			}

		}

		Identifikation.Datenkollektive.Zustandsdatenkollektiv.Clear();

		// ToList materializes the kept entries before Clear; the lazy Where alone would read the
		// already emptied list.
		var temp = Identifikation.Datenkollektive.Kennungen.Kollektiv.Where(x => x.Kollektivart != 2).ToList();
		Identifikation.Datenkollektive.Kennungen.Kollektiv.Clear();
		Identifikation.Datenkollektive.Kennungen.Kollektiv.AddRange(temp);

		var count = 1;

		foreach (var group in groupedZustandsdatenkollektive) {

			// Numbers the groups in order, with at least two digits: 1 gives "ZUS01", 12 gives
			// "ZUS12", 100 gives "ZUS100".
			var zusName = $"ZUS{count:00}";

			var kollektiv = new Isybau2015.Id.Date.Kenn.Kollektiv(Identifikation.Datenkollektive.Kennungen);
			kollektiv.Kennung = zusName;
			kollektiv.Kollektivart = 2;

			var optExist = false;
			var dicExist = false;

			foreach (var item in group) {

				if (item.OptischeInspektion != null) optExist = true;
				if (item.Dichtheitspruefungen != null) dicExist = true;
				// Stops scanning once both flags are known.
				if (optExist & dicExist) break;


			}

			// creating Zustandsdaten
			var data = new Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten(kollektiv);
			data.Inspektion = optExist;
			data.Dichtheit = dicExist;

			Identifikation.Datenkollektive.Kennungen.Kollektiv.Add(kollektiv);


			// creating new Zustandsdatenkollektiv
			var zus = new Identifikations.Datenkollektives.Zustandsdatenkollektiv(Identifikation.Datenkollektive);
			zus.Kennung = zusName;
			
			// Keyed by Videoablagereferenz, so each new collective gets one film per reference
			// even when several of its inspections share it.
			var filmSet = new Dictionary<string, Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film>();
			
			foreach (var ins in group) {

				ins.Parent = zus;
				zus.InspizierteAbwassertechnischeAnlagens.Add(ins);

				if (filmLinker.ContainsKey(ins)) {
										
					if (!filmSet.ContainsKey(ins.OptischeInspektion.Videoablagereferenz)) filmSet.Add(ins.OptischeInspektion.Videoablagereferenz, filmLinker[ins]);

					filmLinker.Remove(ins);

				}

			}

			foreach (var item in filmSet) zus.Films.Add(item.Value);
						
			Identifikation.Datenkollektive.Zustandsdatenkollektiv.Add(zus);

			count++;

		}

		Cursor.Current = current;
	}

	/// <summary>
	/// Collects inspections that have an optical inspection and Anlagentyp 1 to 3, per
	/// Objektbezeichnung in first-seen order, sorted by Inspektionsdatum. Each outer round builds
	/// one group: for every object, its pipe sublist (Anlagentyp 1 and 2) and its shaft sublist
	/// (Anlagentyp 3) each give their earliest inspection plus any that follow with the same date.
	/// For object A with pipe dates d1, d1, d2 and a shaft date d3, round one takes both d1 pipes
	/// and the d3 shaft, and round two takes d2. A group therefore holds each object's next date,
	/// not one calendar date.
	/// </summary>
	protected List<List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>> getGroupsOfZustandsdaten() {

		var fullist = new List<string>();
		var ordered = new Dictionary<string, List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>();

		foreach (var zus in Identifikation.Datenkollektive.Zustandsdatenkollektiv) {
			foreach (var item in zus.InspizierteAbwassertechnischeAnlagens) {

				if (item.OptischeInspektion == null) continue;				

				if (item.Anlagentyp != 1 && item.Anlagentyp != 2 && item.Anlagentyp != 3) continue;

				if (!ordered.ContainsKey(item.Objektbezeichnung)) {

					fullist.Add(item.Objektbezeichnung);
					ordered.Add(item.Objektbezeichnung, new List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>());
				}

				ordered[item.Objektbezeichnung].Add(item);
			}
		}

		foreach (var item in ordered) item.Value.Sort((x, y) => x.OptischeInspektion.Inspektionsdatum.CompareTo(y.OptischeInspektion.Inspektionsdatum));

		var result = new List<List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>();

		
		var hasOne = true;

		do {

			List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen> root = new();

			hasOne = false;
			foreach (var item in fullist) {

				List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen> current;

				// Null marks an object with no entries left.
				if (ordered[item] == null) continue;

				current = ordered[item];
				var entries = ordered[item];

				var dualList = new List<Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>[2];

				// Both sublists are rebuilt each round from the entries still left, which stay
				// sorted by date.
				dualList[0] = current.Where(x => x.Anlagentyp <=2).ToList();
				dualList[1] = current.Where(x => x.Anlagentyp > 2).ToList();

				var count = 0;
				do {

					current = dualList[count++];
					if (current == null || current.Count == 0) continue;

					var first = current[0];
					root.Add(first);
					current.RemoveAt(0);
					entries.Remove(first);

					while (current.Count > 0) {

						var next = current[0];

						if (next.OptischeInspektion.Inspektionsdatum == first.OptischeInspektion.Inspektionsdatum) {
							root.Add(next);
							current.RemoveAt(0);
							entries.Remove(next);

						} else {
							break;

						}
					}

					// hasOne keeps the loop running while any pipe or shaft sublist still holds a
					// later date; the object is set to null only when none of its entries are
					// left.
					if (entries.Count == 0) ordered[item] = null; else hasOne = true;

				} while (count < 2);

			}

			if (root.Count > 0) result.Add(root);


		} while (hasOne);

		return result;
	}

	/// <summary>
	/// Needs a held Identifikation. Creates an empty condition collective if there is none, adds
	/// one shaft inspection per item to the first collective, then regroups everything through
	/// refreshZustandsData.
	/// </summary>
	public void CreateShaftStatuses(IEnumerable<ShaftStatusData> data) {

		var id = Identifikation;

		if (id.Datenkollektive.Zustandsdatenkollektiv.Count == 0) id.Datenkollektive.Zustandsdatenkollektiv.Add(new Identifikations.Datenkollektives.Zustandsdatenkollektiv(id.Datenkollektive));

		var zus = id.Datenkollektive.Zustandsdatenkollektiv[0];

		foreach (var item in data) {

			var status = createSingleShaftStatus(zus, item);
			zus.InspizierteAbwassertechnischeAnlagens.Add(status);
		}

		refreshZustandsData();
	}

	/// <summary>
	/// Only notifies listeners, and only when at least one object is passed.
	/// </summary>
	public void AddMainObjects(params AbwassertechnischeAnlagen[] ab) {

		if (ab.Length > 0) this.StructureChanged?.Invoke();


	}


	/// <summary>
	/// Builds an inspection with Anlagentyp 3 for the given shaft, copying its name and street and
	/// district fields, so data.Shaft and its Lage must be set. It holds one optical inspection on
	/// the given date with a node that carries a single condition entry with the photo file name
	/// and comment.
	/// </summary>
	private InspizierteAbwassertechnischeAnlagen createSingleShaftStatus(Identifikations.Datenkollektives.Zustandsdatenkollektiv zus, ShaftStatusData data) {
		var status = new InspizierteAbwassertechnischeAnlagen(zus);
		status.Objektbezeichnung = data.Shaft.Objektbezeichnung;
		status.Anlagentyp = 3;

		var lage = new Lage(status);
		status.Lage = lage;
		lage.Strassenname = data.Shaft.Lage.Strassenname;
		lage.Strassenschluessel = data.Shaft.Lage.Strassenschluessel;
		lage.Ortsteilname = data.Shaft.Lage.Ortsteilname;
		lage.Ortsteilschluessel = data.Shaft.Lage.Ortsteilschluessel;

		var inspection = new Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion(status);
		status.OptischeInspektion = inspection;
		inspection.Inspektionsdatum = data.DateTime;
		inspection.Inspektionsverfahren = 2;


		var knoten = new Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten(inspection);
		inspection.SetAuswahlelement(knoten);

		var zustand = new Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand(knoten);
		knoten.KZustands.Add(zustand);
		zustand.Fotodatei = data.PhotoFileName;
		zustand.Kommentar = data.Comment;

		return status;
	}

	/// <summary>
	/// Returns null rather than an empty list when there is no id, no Datenkollektive or no master
	/// collective; otherwise one Kennung per collective, with duplicates kept.
	/// </summary>
	public static IEnumerable<string> GetAllStammNames(Identifikation id) {

		if (id == null || id.Datenkollektive == null || id.Datenkollektive.Stammdatenkollektiv.Count == 0) return null;

		else {

			var list = new List<string>();

			foreach (var item in id.Datenkollektive.Stammdatenkollektiv) list.Add(item.Kennung);

			return list.Count > 0 ? list : null;
		}
	}

	public static IEnumerable<string> GetAllZustandsNames(Identifikation id) {

		if (id == null || id.Datenkollektive == null || id.Datenkollektive.Zustandsdatenkollektiv.Count == 0) return null;

		else {

			var list = new List<string>();

			foreach (var item in id.Datenkollektive.Zustandsdatenkollektiv) list.Add(item.Kennung);

			return list.Count > 0 ? list : null;

		}
	}
	/// <summary>
	/// Sets only the two Exists flags from whether the name lists are non-null.
	/// </summary>
	public static IsybauFileDataGroups GetAllGroupsData(Identifikation id) {

		var stamp = GetAllStammNames(id);
		var zus = GetAllZustandsNames(id);

		var result = new IsybauFileDataGroups();

		result.StammDataExists = stamp != null;
		result.ZusDataExists = zus != null;

		return result;

	}
	/// <summary>
	/// Drops all event subscribers and held state.
	/// </summary>
	public void Dispose() {
		this.StructureChanged = null;
		this.SanierungOrderChanged = null;

		this.stammPipeNames.Clear();
		this.stammShaftNames.Clear();
		this._files.Clear();
		this.Identifikation = null;
	}


}
