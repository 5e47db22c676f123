/*
 * Stores the start shaft of each input pipe under "StartShafts", in a sub-dictionary named by the
 * pipe id that holds that one shaft, written and read through ShaftNod.
 */
using BrameFen.SewageElements;
using System.Collections;
using System.Linq;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods
{
    internal class StartShaftConnectionNod
    {
        private ShaftNod shaftNod { get; }
        public StartShaftConnectionNod(ShaftNod shaft)
        {
            shaftNod = shaft;
        }
        /// <summary>
        /// Returns null when the pipe has no entry, and creates the "StartShafts" container if it
        /// is missing.
        /// </summary>
        public Shaft Load(Transaction tr, DBDictionary inputPipesDictionary, int pipeId)
        {
            string key = pipeId.ToString();

            DBDictionary dic = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "StartShafts");
            if (dic == null)
                return null;

            DBDictionary endincc = dic.OpenSubDictionary(tr, key);
            if (endincc == null)
                return null;

            ICollection keys = ((IDictionary)endincc).Keys;
            // The first key is taken as the shaft id, since Save leaves exactly one shaft in each
            // pipe's entry.
            int shaftId = int.Parse(keys.Cast<string>().First());

            Shaft shaft = shaftNod.Load(tr, endincc, shaftId);

            return shaft;


        }

        public void Save(Transaction tr, DBDictionary inputPipesDictionary, Shaft shaft, int pipeId)
        {
            string key = pipeId.ToString();

            DBDictionary endShaftDic = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "StartShafts");
            // The pipe's old entry is removed first so that a previous start shaft with another id
            // cannot remain as the first key.
            if (endShaftDic.Contains(key))
                endShaftDic.Remove(key);

            DBDictionary endincc = endShaftDic.OpenOrCreateSubDictionary(tr, key);
            shaftNod.Save(tr, endincc, shaft);
        }
    }
}
