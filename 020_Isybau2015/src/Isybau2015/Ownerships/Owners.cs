/*
 * Keeps one name-to-owner map for Kante objects and one for Knoten objects, so the same name can
 * hold different owners under each kind. AddOwnership fills the maps from loaded records,
 * GetOwnership answers lookups for inventory objects, and GetAllOwnership turns both maps back
 * into records.
 */
using System.Collections.Generic;
using System.Linq;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Interfaces;
using Isybau2015.Ownerships.LoadFiles;

namespace Isybau2015.Ownerships
{
    public class Owners
    {

        Dictionary<string, OwnershipType> Kante { get; set; }
        Dictionary<string, OwnershipType> Knoten { get; set; }

        public Owners()
        {
            Kante = new Dictionary<string, OwnershipType>();
            Knoten = new Dictionary<string, OwnershipType>();
        }
        /// <summary>
        /// Picks the map by Objektart cast to InventoryObjectType. A null object, any other kind or
        /// an unknown name gives null, and names must match exactly, case included.
        /// </summary>
        public OwnershipType? GetOwnership(AbwassertechnischeAnlagen? obj)
        {
            if(obj != null)
            {
                Dictionary<string, OwnershipType> searchPlace = null;

                switch((InventoryObjectType)obj.Objektart)
                { 
                    case InventoryObjectType.Kante:
                        searchPlace = Kante; 
                        break;
                    case InventoryObjectType.Knoten:
                        searchPlace = Knoten;
                        break;
                }

                if (searchPlace != null && searchPlace.ContainsKey(obj.Objektbezeichnung))
                {
                    return searchPlace[obj.Objektbezeichnung];
                }
            }

            return null;
        }

        /// <summary>
        /// Later records win: the same name and kind added twice keeps the second owner and logs
        /// the override. A kind outside the two handled ones is ignored.
        /// </summary>
        public void AddOwnership(Data data)
        {

            Dictionary<string,OwnershipType> searchPlace = null;

            switch (data.ObjType)
            {
                case ObjectType.Kante:
                    searchPlace = Kante;
                    break;
                case ObjectType.Knoten:
                    searchPlace = Knoten;
                    break;
            }

            if (searchPlace != null)
            {
                if(searchPlace.ContainsKey(data.Name))
                    MyLog.MyTraceSource.Information("Overriding owner of:<" + data.Name + "> of type " + (data.ObjType==ObjectType.Kante?"Kante":"Knoten"));

                searchPlace[data.Name] = data.Ownership;
            }

        }

        /// <summary>
        /// Kante records come first, then Knoten. The query is lazy, so it shows the maps as they
        /// are when enumerated, not when this method was called.
        /// </summary>
        public IEnumerable<Data> GetAllOwnership()
        {
            return (Kante.Select(k=>new Data() { Name = k.Key, ObjType = ObjectType.Kante, Ownership = k.Value }))
                .Concat(Knoten.Select(k=>new Data() { Name = k.Key, ObjType = ObjectType.Knoten, Ownership = k.Value }));
        }
    }
}
