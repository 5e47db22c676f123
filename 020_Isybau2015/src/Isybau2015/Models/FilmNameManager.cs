using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using System;
using System.Collections.Generic;

namespace Isybau2015.Models
{
    /// <summary>
    /// This object is used to determine, what name should the film have, corresponding to the object it is inspecting!
    /// </summary>
    public class FilmNameManager
    {
        /// <summary>
        /// Initializes this object in such way, that after GetFilmName() calls, you are given back the correct name corresponding to the objectName.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="zusName"></param>
        public void Initialize(Identifikation id, string zusName) 
        {
            // All three maps are rebuilt from scratch, so a second call with another kennung
            // discards the previous lookup; if no collective matches, the manager is left empty.
            objectNames.Clear();
            films.Clear();
            filmIds.Clear();
            int i = -1;
            // Only the first Zustandsdatenkollektiv whose Kennung equals zusName is used; later
            // ones with the same Kennung are ignored.
            for (int j = 0; j < id.Datenkollektive.Zustandsdatenkollektiv.Count; j++)
                if (id.Datenkollektive.Zustandsdatenkollektiv[j].Kennung == zusName) 
                {
                    i = j;break;
                }

            if (i == -1 || id.Datenkollektive.Zustandsdatenkollektiv[i].Films == null)
                return;

            foreach (var film in id.Datenkollektive.Zustandsdatenkollektiv[i].Films)
            {
                //filename
                var fn = film.Filmname;

                // Dictionary.Add throws on a duplicate key, so two films with the same Filmname or
                // the same Videoablagereferenz in one collective abort initialization.
                films.Add(fn, film);
                filmIds.Add(film.Videoablagereferenz, fn);

                //two possible objects per film ("Objekt") 
                foreach (var fo in film.Filmobjekts)
                    if (fo.Typ == 1 || fo.Typ == 2)
                    {
                        //define the first "film" ('O' or 'U')
                        (string firstForFilm, string secondForFilm) = objectNames.ContainsKey(fo.Objektbezeichnung) ? objectNames[fo.Objektbezeichnung] : new Tuple<string, string>(null, null);
                        // Only a direction starting with 'U' (after trimming, any case) counts as
                        // the second slot; null, empty or any other letter falls into the 'O'
                        // slot.
                        if (!string.IsNullOrEmpty(fo.Inspektionsrichtung) && fo.Inspektionsrichtung.Trim().ToUpper()[0] == 'U') 
                        {
                            // Each object may own at most one film per direction; a second film
                            // for the same object and direction throws rather than overwriting.
                            if (secondForFilm != null)
                                throw new IsybauException($"Object: {fo.Objektbezeichnung} already has name for \"U\" parameter defined!");
                            secondForFilm = fn;
                        }
                        else 
                        {
                            if (firstForFilm != null)
                                throw new IsybauException($"Object: {fo.Objektbezeichnung} already has name for \"O\" parameter defined!");
                            firstForFilm = fn;
                        }
                        // The tuple is immutable, so a new one replaces the stored pair whenever
                        // either slot is filled.
                        if (objectNames.ContainsKey(fo.Objektbezeichnung))
                            objectNames[fo.Objektbezeichnung] = new Tuple<string, string>(firstForFilm, secondForFilm);
                        else objectNames.Add(fo.Objektbezeichnung, new Tuple<string, string>(firstForFilm, secondForFilm));
                    }
            }
        }

        /// <summary>
        /// Get film name by it's Videoablagereferenz ID.
        /// </summary>
        /// <param name="filmId"></param>
        /// <returns></returns>
        public string GetFilmNameById(string filmId) 
        {
            return filmIds.ContainsKey(filmId) ?
                filmIds[filmId] : 
                "";
        }

        /// <summary>
        /// Get name of a film corresponding to in/outspection mode and given object name.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="ouParameter"></param>
        /// <returns></returns>
        public string GetFilmName(string objectName, char ouParameter) 
        {
            // Unknown object names yield null, while unknown film ids in GetFilmNameById yield an
            // empty string.
            if (!objectNames.ContainsKey(objectName))
                return null;

            switch (ouParameter) 
            {
                // If the object only has a film in the other direction, the slot is null and
                // null is returned.
                case 'O' or 'o':
                    return objectNames[objectName].Item1 == null ? null : films[objectNames[objectName].Item1].Filmname;
                case 'U' or 'u':
                    return objectNames[objectName].Item2 == null ? null : films[objectNames[objectName].Item2].Filmname;
            }

            // Any character other than O/U in either case gives null.
            return null;
        }
        
        /// <summary>
        /// Get name of a film corresponding to an inspection.
        /// </summary>
        /// <param name="iab"></param>
        /// <returns></returns>
        public string GetFilmName(InspizierteAbwassertechnischeAnlagen iab)
        {
            var objectName = iab.Objektbezeichnung;
            // Only a Rohrleitung choice carries an inspection direction; other choices or a
            // missing OptischeInspektion fall back to 'O'.
            var ip = (iab.OptischeInspektion?.Auswahlelement as Rohrleitung)?.Inspektionsrichtung;

            if (string.IsNullOrEmpty(ip)) ip = "O"; //default option
            return GetFilmName(objectName, ip[0]);
        }

        /// <summary>
        /// Maps Objektbezeichnung to (film name for 'O', film name for 'U'); either item may be
        /// null.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> objectNames = new Dictionary<string, Tuple<string, string>>();
        private Dictionary<string, Film> films = new Dictionary<string, Film>();
        /// <summary>
        /// Maps Videoablagereferenz to Filmname.
        /// </summary>
        private Dictionary<string, string> filmIds = new Dictionary<string, string>();
    }
}
