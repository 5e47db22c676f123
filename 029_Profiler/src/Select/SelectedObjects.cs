/*
 * Holds one global selection that is either a list of Point2D positions or a single ID, never
 * both: setting the ID nulls the list, and adding positions nulls the ID. GetObjects hands out the
 * live list, so later clears show through any reference already taken.
 */
using System.Collections.Generic;
using Format066Holder;

namespace Profiler.Select
{
    public class SelectedObjects
    {

        static SelectedObjects()
        {
            objects = new List<Point2D>();
            
        }

        private static List<Point2D> objects;
        private static ID id;

        /// <summary>
        /// Swaps in a fresh empty list without touching the stored ID.
        /// </summary>
        public static void Dispose()
        {
            objects = new List<Point2D>();
        }

        public static void SetObjects(List<Point2D> positions)
        {
            ClearObjects();
            AddObjects(positions);
        }

        public static void SetObject(ID id)
        {
            SelectedObjects.id = id;
            objects = null;
        }

        public static ID GetId()
        {
            return id;
        }

        public static List<Point2D> GetObjects()
        {
            return objects;
        }

        public static void ClearObjects()
        {
            // Skips when an ID is selected, so the list stays null until AddObject or AddObjects
            // recreates it.
            if(objects != null)
                objects.Clear();
        }

        public static void AddObject(Point2D position)
        {
            if (objects == null)
                objects = new List<Point2D>();
            objects.Add(position);
            id = null;
        }

        public static void AddObjects(List<Point2D> positions)
        {
            if (objects == null)
                objects = new List<Point2D>();
            objects.AddRange(positions);
            id = null;
        }

       
    }
}
