/*
 * Holds the positions chosen for one order as a three-level tree: object id, then massnahme name
 * with a group name, then a set of position ids. OrderPositions creates an object on its first
 * AddPositions and forwards every other call to the private Object, which holds Massnahme
 * instances. Lookups of unknown keys return null and removals of unknown keys do nothing. Removals
 * never prune emptied levels, so an object or massnahme stays listed after its contents are
 * cleared.
 */
namespace Isybau2015.Orders.Positions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class OrderPositions
    {

        /// <summary>
        /// Id of order
        /// </summary>
        public int OrderId { get; set; }

        /// <summary>
        /// All object within order
        /// </summary>
        public IEnumerable<string> AllObjectIds { get => objects.Keys; }

        /// <summary>
        /// Container of object, which are within the order,  used for searching
        /// </summary>
        private Dictionary<string, Object> objects = new Dictionary<string, Object>();

        #region Constructor

        public OrderPositions(int orderId)
        {
            OrderId = orderId;
        }

        #endregion

        /// <summary>
        /// Adds massnahme with its group and positions to the object, object is created if needed
        /// </summary>
        public void AddPositions(string objectId, string massnahmeName, string groupName, params string[] positionIds)
        {
            // A null objectId makes ContainsKey throw ArgumentNullException. Only
            // GetMassnahmeGroup and RemoveAllPositionsForMassnahme check for null first.
            if (!objects.ContainsKey(objectId))
                objects.Add(objectId, new Object(objectId));

            objects[objectId].AddPositions(massnahmeName, groupName, positionIds);
        }

        /// <summary>
        /// Adds new massnahme to the object with the positions of an existing massnahme
        /// </summary>
        public void AddPositionsFromExistingMassnahme(string objectId, string newMassnahme, string sourceMassnahme)
        {
            // An unknown object is ignored. For a known object, a missing source massnahme throws
            // KeyNotFoundException, and an existing target name throws ArgumentException from
            // Dictionary.Add.
            if (objects.ContainsKey(objectId))
                objects[objectId].AddPositionsFromMassnahme(newMassnahme, sourceMassnahme);
        }

        /// <summary>
        /// Returns the object's own massnahme key collection, or null for an unknown object.
        /// SaveOrderPositions relies on every id from AllObjectIds giving a non-null result here.
        /// </summary>
        public IEnumerable<string> GetObjectMassnahmes(string objectId)
        {
            if (!objects.ContainsKey(objectId))
                return null;

            return objects[objectId].AllMassnahmeNames;
        }

        /// <summary>
        /// Returns the massnahme's own position set, not a copy, so later changes show through it.
        /// Modifying that massnahme while enumerating the result throws.
        /// </summary>
        public IEnumerable<string> GetMassnahmePositions(string objectId, string massnahme)
        {
            if (!objects.ContainsKey(objectId))
                return null;

            var obj = objects[objectId];
            if (!obj.IsMassnahmeAdded(massnahme))
                return null;

            return obj.GetMassnahmePositions(massnahme);
        }

        /// <summary>
        /// Returns null for a null or unknown object or an unknown massnahme; otherwise returns the
        /// group passed by the last AddPositions for that massnahme.
        /// </summary>
        public string GetMassnahmeGroup(string objectId, string massnahme)
        {
            if (objectId == null)
                return null;

            if (!objects.ContainsKey(objectId))
                return null;

            return objects[objectId].GetMassnahmeGroup(massnahme);
        }

        public void RemovePositions(string objectId, string massnahmeName, params string[] positionId)
        {
            if (objects.ContainsKey(objectId))
            {
                var obj = objects[objectId];
                obj.RemovePositions(massnahmeName, positionId);
            }
        }

        public void RemoveAllPositionsForMassnahme(string objectId, string massnahme)
        {
            if (objectId == null)
                return;

            if (objects.ContainsKey(objectId))
                objects[objectId].RemoveAllPositions(massnahme);
        }

        /// <summary>
        /// Unknown names are skipped by Dictionary.Remove, and the object stays in the order even
        /// when no massnahme is left.
        /// </summary>
        public void RemoveMassnahmes(string objectId, params string[] massnahmes)
        {
            if (objects.ContainsKey(objectId))
                objects[objectId].RemoveMassnahmes(massnahmes);
        }

        public void RemoveAllMassnahmes(string objectId)
        {
            if (objects.ContainsKey(objectId))
                objects[objectId].RemoveAllMassnahmes();
        }

        /// <summary>
        /// Stores information about object id and its positions and massnahmes
        /// </summary>
        private class Object
        {
            public string ObjectId { get; private set; }
            public IEnumerable<string> AllMassnahmeNames { get => Massnahmes.Keys; }

            private Dictionary<string, Massnahme> Massnahmes { get; set; } = new Dictionary<string, Massnahme>();

            public Object(string id)
            {
                ObjectId = id;
            }

            /// <summary>
            /// Add massname and its positions to object, used to create object from existring data
            /// </summary>
            /// <param name="massnahme"></param>
            /// <param name="groupName"></param>
            /// <param name="positions"></param>
            public void AddPositions(string massnahme, string groupName, params string[] positions)
            {
                // Creates the massnahme on first use. Massnahme.AddPositions then overwrites the
                // group on every call, so the latest groupName wins.
                Massnahme m = null;
                if (!Massnahmes.ContainsKey(massnahme))
                    Massnahmes.Add(massnahme, new Massnahme(massnahme));

                m = Massnahmes[massnahme];

                m.AddPositions(groupName, positions);
            }

            /// <summary>
            /// Add new massnahme and add all the positions from source massnahme
            /// The positions are copied into the new massnahme
            /// </summary>
            /// <param name="newMassnahme"></param>
            /// <param name="oldMassnahme"></param>
            public void AddPositionsFromMassnahme(string newMassnahme, string oldMassnahme)
            {
                Massnahme oldM = Massnahmes[oldMassnahme];

                Massnahmes.Add(newMassnahme, new Massnahme(newMassnahme, oldM));
            }

            public bool IsMassnahmeAdded(string massnahme)
            {
                return Massnahmes.ContainsKey(massnahme);
            }

            public bool IsPositionAdded(string massnahme, string position)
            {
                if (!Massnahmes.ContainsKey(massnahme))
                    return false;

                var m = Massnahmes[massnahme];
                return m.IsPositionAdded(position);
            }

            public string GetMassnahmeGroup(string massnahme)
            {
                string ret = Massnahmes.ContainsKey(massnahme) ? Massnahmes[massnahme].GroupName : null;

                return ret;
            }

            public IEnumerable<string> GetMassnahmePositions(string massnahme)
            {
                if (!Massnahmes.ContainsKey(massnahme))
                    return null;

                return Massnahmes[massnahme].AllPositions;

            }


            /// <summary>
            /// Removes position referenceces
            /// Functions doesnt remove massnahmes even if the position container is empty
            /// </summary>
            /// <param name="massnahme"></param>
            /// <param name="position"></param>
            public void RemovePositions(string massnahme, params string[] position)
            {
                if (Massnahmes.ContainsKey(massnahme))
                    Massnahmes[massnahme].RemovePositions(position);

            }
            public void RemoveAllPositions(string massnahme)
            {
                if (Massnahmes.ContainsKey(massnahme))
                    Massnahmes[massnahme].RemoveAllPositions();
            }



            public void RemoveMassnahmes(params string[] massnahmes)
            {
                foreach (var m in massnahmes)
                    Massnahmes.Remove(m);
            }

            public void RemoveAllMassnahmes()
            {
                Massnahmes.Clear();
            }
        }

        #region Mnahmes
        /// <summary>
        /// A group name plus a set of position ids; adding an id that is already present has no
        /// effect.
        /// </summary>
        private class Massnahme
        {
            public IEnumerable<string> AllPositions { get => this.Positions; }
            public string Name { get; private set; }

            /// <summary>
            /// Group used for grouping massnahmes into m1 m2 m3
            /// </summary>
            public string GroupName { get; set; } 
            private HashSet<string> Positions { get; set; } = new HashSet<string>();

            public Massnahme(string name)
            {
                Name = name;
            }

            /// <summary>
            /// Used by AddPositionsFromMassnahme. The positions go into a fresh set, so later edits
            /// to either massnahme leave the other unchanged; the group is copied as well.
            /// </summary>
            public Massnahme(string name, Massnahme source)
                : this(name)
            {
                foreach (var p in source.Positions)
                    Positions.Add(p);

                this.GroupName = source.GroupName;
            }

            /// <summary>
            /// Example: AddPositions("m1", "A", "B") followed by AddPositions("m2", "B") leaves
            /// group m2 with positions A and B. An empty position list still replaces the group.
            /// </summary>
            public void AddPositions(string groupName, params string[] position)
            {
                this.GroupName = groupName;
                foreach (var p in position)
                    this.Positions.Add(p);
            }

            public bool IsPositionAdded(string position)
            {
                return Positions.Contains(position);
            }

            /// <summary>
            /// Ids not in the set are ignored.
            /// </summary>
            public void RemovePositions(params string[] position)
            {
                foreach (var p in position)
                    Positions.Remove(p);

            }

            public void RemoveAllPositions()
            {
                Positions.Clear();
            }
        }
        #endregion
    }
}
