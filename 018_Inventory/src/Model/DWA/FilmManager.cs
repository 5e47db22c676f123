/*
 * Collects inspected objects under film names while loading and turns them into Film records
 * afterwards. AddStatus fills allFilmNames, and FilmManager passes that instance to the pipe
 * loader. GenerateFilms then regroups the entries by their status collective's Kennung and film
 * name, marks matching Kennung entries with Film, and creates one Film per group with one
 * FilmObjekt per object. GenerateFilms leaves allFilmNames intact, so a second call would attach a
 * second set of films.
 */
using Isybau2015;
using System.Collections.Generic;

namespace Inventory.Model.DWA
{
    class FilmManager
    {
        /// <summary>
        /// Keys are film names; each list keeps objects in the order added. The same object added
        /// twice appears twice.
        /// </summary>
        Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>> allFilmNames = new Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>();

        public void AddStatus(string filmName, Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen iab)
        {
            // The first object seen for a name creates its list.
            if (!allFilmNames.ContainsKey(filmName))
                allFilmNames.Add(filmName, new List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>());
            allFilmNames[filmName].Add(iab);

        }

        public void GenerateFilms(Identifikation id)
        {
            // The outer key is the status collective's Kennung and the inner key is the film name.
            // For example, objects from ZUS01 registered under film "A" end up in
            // filmDuplicates["ZUS01"]["A"].
            Dictionary<string, Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>> filmDuplicates = new Dictionary<string, Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>>();

            //sudedu viskas i viena vieta
            foreach (var pair in allFilmNames)
            {
                foreach (var stat in pair.Value)
                {
                    string zUstKennung = stat.Parent.Kennung;
                    if (!filmDuplicates.ContainsKey(zUstKennung))
                        filmDuplicates.Add(zUstKennung, new Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>>());
                    Dictionary<string, List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>> keyValues = filmDuplicates[zUstKennung];
                    if (!keyValues.ContainsKey(pair.Key))
                        keyValues.Add(pair.Key, new List<Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen>());
                    keyValues[pair.Key].Add(stat);
                }
            }
            // For each status collective, every Kennung entry with the same Kennung gets Film true
            // when at least one object was grouped under it, and false otherwise. The direct cast
            // requires that entry's Auswahlelement to be Zustandsdaten.
            foreach (Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektiv zus in id.Datenkollektive.Zustandsdatenkollektiv)
            {
                foreach (var col in id.Datenkollektive.Kennungen.Kollektiv)
                {

                    //matchas su zustandsKennung
                    if (col.Kennung != zus.Kennung)
                    {
                        continue;
                    }

                    ((Isybau2015.Isybau2015.Id.Date.Kenn.Koll.Koll.Zustandsdaten)col.Auswahlelement).Film = filmDuplicates.ContainsKey(col.Kennung);
                }
            }

            foreach (var pair in filmDuplicates)
            {
                // The index restarts for each collective, so films are numbered "123_id_0",
                // "123_id_1", and so on within one collective, and two collectives can both use
                // "123_id_0".
                int dublIndex = 0;
                foreach (var schacht in pair.Value)
                {
                    string numeris = $"123_id_{dublIndex}";
                    Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film film = null;
                    foreach (var inspAnl in schacht.Value)
                    {
                        // The first object of a group creates the Film and attaches it to that
                        // object's Parent collective. Later objects in the group share the same
                        // Kennung and reuse it.
                        if (film == null)
                        {
                            film = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Film(inspAnl.Parent);
                            inspAnl.Parent.Films.Add(film);
                            film.Filmname = schacht.Key;
                            film.Videoablagereferenz = numeris;
                        }
                        // Every object in the group gets the film's reference, so
                        // OptischeInspektion must be non-null for all registered objects.
                        inspAnl.OptischeInspektion.Videoablagereferenz = numeris;
                        Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt filmObj = new Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.Filmes.Films.FilmObjekt(film);
                        film.Filmobjekts.Add(filmObj);
                        filmObj.Objektbezeichnung = inspAnl.Objektbezeichnung;
                        filmObj.Typ = inspAnl.Anlagentyp;
                        // The direction comes from a Rohrleitung sub-element. It falls back to "O"
                        // when the object is not a pipe or its direction is null.
                        filmObj.Inspektionsrichtung = (inspAnl.OptischeInspektion.Auswahlelement as Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung)?.Inspektionsrichtung ?? "O";
                    }
                    dublIndex++;
                }
            }
        }
    }
}
