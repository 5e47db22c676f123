/*
 * Forwards database modification events for selected entities to the object linked to each one. A
 * dictionary maps each registered ObjectId to at most one linked object. The database's
 * ObjectModified handler looks up the modified object's id and raises ObjectModified with the
 * entity and its linked object. Unregistered entities are ignored.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace CadPlugin.Inventories.GeometryAssignment
{
    public class CadObjectObserver : IDisposable
    {
        private Document doc { get; set; }
        private Database db { get; set; }
        public event Action<DBObject, object> ObjectModified;

        private Dictionary<ObjectId, object> observers = new Dictionary<ObjectId, object>();
        internal CadObjectObserver(Document doc)
        {
            this.doc = doc;
            db = doc.Database;
            db.ObjectModified += Db_ObjectModified;
        }

        

        /// <summary>
        /// Runs for every modified object in the database; an object linked to an adapter is
        /// passed on to ObjectModified with its adapter.
        /// </summary>
        private void Db_ObjectModified(object sender, ObjectEventArgs e)
        {
            if (observers.TryGetValue(e.DBObject.ObjectId, out var adapter)) ObjectModified?.Invoke(e.DBObject, adapter);
        }
        internal void Add(ObjectId id, object obj)
        {
            // Null ids are never stored. Registering an id that is already present overwrites its
            // linked object.
            if (id.IsNull) return;
           
            if (!observers.ContainsKey(id)) observers.Add(id, null);
            observers[id] = obj;
        }
        internal void Remove(ObjectId id)
        {
            if (observers.ContainsKey(id)) observers.Remove(id);
        }
        /// <summary>
        /// Finds the entry by reference equality of the linked object and removes only the first
        /// match. The key is removed after the loop ends, because changing a Dictionary while
        /// enumerating it throws.
        /// </summary>
        internal void Remove(object obj)
        {
            ObjectId? casociated = null;
            foreach (var item in observers)
                if (item.Value == obj)
                {
                    casociated = item.Key;
                    break;
                }
            if (casociated != null) observers.Remove(casociated.Value);
        }
        /// <summary>
        /// Clears all links and unsubscribes from the database, so the handler no longer runs for
        /// this instance.
        /// </summary>
        public void Dispose()
        {            
            observers.Clear();
            db.ObjectModified -= Db_ObjectModified;
        }
    }
}
