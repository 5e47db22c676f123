/*
 * Packs a network id and a terrain name into one "id;terrain" string and reads such a string back.
 */
using BrameFen.Networks;
using BrameFen.SewageElements;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.LSection
{
    public class LsDataConverter
    {
        public static string ConvertToString(SewageNetwork network, string terrain)
        {
            return $"{network.Id};{terrain}";
        }

        /// <summary>
        /// "12;Ground" gives id 12 and "Ground". Fields after the second are ignored. The id is
        /// already written when an empty terrain name makes the method return false.
        /// </summary>
        public static bool TryParse(string s, ref short id, ref string terrainName)
        {
            string[] data = s.Split(';');
            if (data.Length < 2) return false;
            short newId;
            if (!short.TryParse(data[0], out newId)) return false;
            id = newId;
            terrainName = data[1];
            if (string.IsNullOrEmpty(terrainName)) return false;
            return true;
        }
    }
}
